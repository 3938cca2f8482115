/*
 * Shows countdown text and holds the move flag that every movement script checks before acting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class countdown : MonoBehaviour
{
    private Text countdownText;
    public bool move = false;

    private void Start() {
        // ChangeNumber must not be called before this lookup has run.
        countdownText = GetComponent<Text>();
    }

    public void ChangeNumber(string num)
    {
        countdownText.text = num;
    }

    /// <summary>
    /// Once set, move is never reset here, so play stays enabled until a scene reload creates a
    /// fresh countdown.
    /// </summary>
    public void StartGame()
    {
        move = true;
    }
}
