/*
 * Builds the result screen from what winLose stored at the end of a round: an animator trigger,
 * the splash text and one of two buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class executeAnimation : MonoBehaviour
{
    public Animator sprites;
    public Text screnText;
    public GameObject[] buttons = new GameObject[2];
    private winLose scene;

    // Start is called before the first frame update
    void Start()
    {
        scene = FindObjectOfType<winLose>();
        sprites.SetTrigger(scene.animationState);
        screnText.text = scene.text;
        // EndScren stores 0 on a win and 1 on a loss, which selects the button to show.
        buttons[scene.button].SetActive(true);
    }
}
