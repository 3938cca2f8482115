/*
 * Keeps game progress across scenes. It records each round's outcome and timing, then sets up each
 * scene as it loads: enemy difficulty for the joust, the round label, and the final and high
 * scores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// One difficulty entry per round, indexed by levelDif.
/// </summary>
[Serializable]
public class difficulty
{
    public int attackFrequency;
    public float trackFrequency;
}

public class winLose : MonoBehaviour
{
    public string animationState;
    public string text;
    public int button; 
    public int joustResultIndex;
    public int levelDif = 0;
    public float finalTime;
    public float timeOnLevel;
    public float finalScore;

    public static winLose instance;
    public difficulty[] difficulty;

    /// <summary>
    /// A win (buttonIndex 0) adds the round's time to finalTime and advances levelDif. A loss only
    /// zeroes timeOnLevel, so the round is replayed at the same difficulty.
    /// </summary>
    public void EndScren(string state, string splashText, int buttonIndex)
    {
        // This needs a MovementArrow in the scene; its timePassed is the round's time.
        timeOnLevel = FindObjectOfType<MovementArrow>().timePassed;

        animationState = state;
        text = splashText;
        button = buttonIndex;
        
        if(button == 0)
        {
            finalTime += timeOnLevel;
            levelDif++;
        }
        else
        {
            timeOnLevel = 0;
        }

        SceneManager.LoadScene(joustResultIndex);
    }

    void OnLevelWasLoaded(int level) 
    {
        // Scene 4 is the joust. The enemies take their attack chance and tracking delay from the
        // entry for the current round.
        if(level == 4)
        {
            FindObjectOfType<enemyAISpear>().attackChance = difficulty[levelDif].attackFrequency;
            FindObjectOfType<enemyAIShield>().checkSpeed = difficulty[levelDif].trackFrequency;
        }
        if(level == 2)
        {
            FindObjectOfType<Text>().text = "ROUND " + (levelDif + 1).ToString();
        }
        if(level == 5)
        {
            // Each second of play costs 20 points: 30 seconds scores 400, while 50 or more scores
            // 0 and is raised to the floor of 100.
            finalScore = 1000 - (finalTime * 20);

            if(finalScore < 100)
            {
                finalScore = 100;
            }

            // The best score is stored in PlayerPrefs, so it persists between sessions.
            if(finalScore > PlayerPrefs.GetFloat("HighScore", 0))
            {
                PlayerPrefs.SetFloat("HighScore", finalScore);
            }

            GameObject.Find("score").GetComponent<Text>().text = "SCORE: " + finalScore.ToString("0");
            GameObject.Find("highscore").GetComponent<Text>().text = "HIGHSCORE: " + PlayerPrefs.GetFloat("HighScore", 0).ToString("0");
        }

    }

    private void Awake()
    {
        // Same single persistent instance pattern as AudioManager, so the progress fields survive
        // every scene change.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }


}
