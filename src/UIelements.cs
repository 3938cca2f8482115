/*
 * Button handlers for the menus and result screens, each playing the "button" sound before
 * switching scenes or quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIelements : MonoBehaviour
{
    /// <summary>
    /// Not read by any script.
    /// </summary>
    public int firstJoust;

    public void Restart()
    {
        FindObjectOfType<AudioManager>().Play("button");
        SceneManager.LoadScene(4);   
    }

    public void RestartGame()
    {
        FindObjectOfType<AudioManager>().Play("button");
        // The scene load takes effect after this frame, so the persistent winLose found here still
        // has its progress reset to round one with no accumulated time.
        SceneManager.LoadScene(0);
        FindObjectOfType<winLose>().levelDif = 0;
        FindObjectOfType<winLose>().finalTime = 0;
    }

    public void Quit()
    {
        FindObjectOfType<AudioManager>().Play("button");
        Application.Quit();
    }

    public void Starting()
    {
        FindObjectOfType<AudioManager>().Play("button");
        // Loads the scene that follows the current one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);  
    }

    public void Next()
    {
        FindObjectOfType<AudioManager>().Play("button");
        // After three wins levelDif reaches 3 and Next goes to the score scene (5). Otherwise it
        // returns to the round scene (2).
        if(FindObjectOfType<winLose>().levelDif != 3)
        {
            SceneManager.LoadScene(2);
        }
        else
        {
            SceneManager.LoadScene(5);
        }
    }
}
