/*
 * Helpers that show a black overlay and load the scene numbered miniGameIndex.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class transition : MonoBehaviour
{
    public int miniGameIndex;
    public GameObject blackScreen;

    public void FadeToBlack()
    {
        blackScreen.SetActive(true);
    }

    public void ChangeScene()
    {
        SceneManager.LoadScene(miniGameIndex);
    } 
}
