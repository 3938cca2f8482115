/*
 * Drives the game through Game.Command, as an input script would, and checks the lines the stubs
 * write to the console, the active scene's build index and the fields of objects found by type.
 * The constructor sends the console to a StringWriter and starts a run with seed 1, so Lines holds
 * everything since that run began. ToJoust and Win bring play to a given moment, and PlayWhile
 * polls until a condition stops holding. Tests often set fields or positions directly to force an
 * outcome.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test plays a new game through the example's own scene layouts, as its input script would.
public class Jobs
{
    private readonly StringWriter output = new StringWriter();

    public Jobs()
    {
        // The console is redirected before Start, so the scene 0 load and the first frame are
        // captured too.
        Console.SetOut(output);
        Game.Start(1);
    }

    /// <summary>
    /// Output ends with a newline, so the last element is empty: Lines[^2] is the last line
    /// written, and TakeLast(3).Take(2) gives the last two.
    /// </summary>
    private string[] Lines => output.ToString().Split(Environment.NewLine);
    private int Scene => SceneManager.GetActiveScene().buildIndex;

    private int Count(string line) => Lines.Count(l => l == line);

    private static T Find<T>() where T : UnityEngine.Object => GameObject.FindObjectOfType<T>();

    private void Play(params string[] lines)
    {
        foreach(string line in lines)
        {
            Game.Command(line);
        }
    }

    // From the menu to the joust's countdown.
    private void ToJoust() => Play("click Starting", "click Starting", "wait 2.1");

    // Past the countdown, a thrust with the enemy shield far from the lance.
    private void Win()
    {
        // This wait passes GO at 3 s. Boxes overlap in x only when their centres are under (2 +
        // 0.4) / 2 = 1.2 apart, and the shield is placed 15.4 from the lance.
        Play("wait 3.1");
        Find<enemyAIShield>().transform.position = new Vector3(7.4f, 4.5f);
        Find<MovementArrow>().transform.position = new Vector3(-8, -3);
        Play("wait 0.1 UpArrow", "wait 0.4");
    }

    // Polls while the condition holds, for at most 30 seconds of play.
    private void PlayWhile(Func<bool> condition, Action eachPoll = null)
    {
        // 300 polls of 0.1 s cap the loop at 30 s without failing, so each caller asserts
        // afterwards; eachPoll runs before every wait.
        for(int i = 0; i < 300 && condition(); i++)
        {
            eachPoll?.Invoke();
            Play("wait 0.1");
        }
    }

    [Fact]
    public void J1_StartAndMenu()
    {
        Assert.Equal(0, Scene);
        // Each Starting click loads the next index; the theme plays once, and the button sound
        // plays on each click.
        Play("click Starting");
        Assert.Equal(1, Scene);
        Play("click Starting");
        Assert.Equal(2, Scene);
        Assert.Equal(1, Count("sound theme"));
        Assert.Equal(2, Count("sound button"));
    }

    [Fact]
    public void J2_RoundIntro()
    {
        Play("click Starting", "click Starting", "wait 1.1");
        Assert.Contains("text ROUND 1", Lines);
        Assert.Contains("shown blackScreen", Lines);
        Assert.Equal(2, Scene);
        Play("wait 1");
        Assert.Equal(4, Scene);
        Win();
        Play("click Next");
        Assert.Contains("text ROUND 2", Lines);
    }

    [Fact]
    public void J3_Countdown()
    {
        // ToJoust ends with the round intro's 2 s event loading the joust, leaving only a few
        // frames of its countdown played.
        ToJoust();
        // Keys held through the countdown change nothing: both actors keep their start positions,
        // and timePassed stays 0 until GO.
        Play("wait 2.9 A RightArrow UpArrow");
        Assert.Equal(new Vector3(-5.5f, -4.502f), Find<MovementAD>().transform.position);
        Assert.Equal(new Vector3(6.5f, -3), Find<MovementArrow>().transform.position);
        Assert.Equal(0, Find<MovementArrow>().timePassed);
        Play("wait 0.2");
        Assert.Equal(new[] { "text 3", "text 2", "text 1", "text GO" }, Lines.SkipWhile(l => l != "scene 4").Where(l => l.StartsWith("text ")));
    }

    [Fact]
    public void J4_PlayerControls()
    {
        ToJoust();
        Play("wait 3.1");
        Transform shield = Find<MovementAD>().transform;
        Transform lance = Find<MovementArrow>().transform;
        Play("wait 0.1 D");
        Assert.Equal(-3.5f, shield.position.x, 2);
        Play("wait 0.1 A D");
        Assert.Equal(-1.5f, shield.position.x, 2);
        Play("wait 0.1 A");
        Assert.Equal(-3.5f, shield.position.x, 2);
        Play("wait 1 D");
        Assert.Equal(new Vector3(7.4f, -4.5f), shield.position);
        Play("wait 0.1 LeftArrow");
        Assert.Equal(4.5f, lance.position.x, 2);
        Play("wait 1 RightArrow");
        Assert.Equal(8.64f, lance.position.x, 2);
        Play("wait 0.05 UpArrow", "wait 0.05 LeftArrow");
        Assert.Equal(8.64f, lance.position.x, 2);
        Assert.True(lance.position.y > -3);
    }

    [Fact]
    public void J5_Enemy()
    {
        // Set before the joust loads, this tiny track value lets the guard follow the lance within
        // each one-second wait.
        Find<winLose>().difficulty[0].trackFrequency = 0.015f;
        ToJoust();
        Play("wait 3.1");
        Transform guard = Find<enemyAIShield>().transform;
        Transform lance = Find<MovementArrow>().transform;
        lance.position = new Vector3(-6, -3);
        Play("wait 1");
        Assert.InRange(guard.position.x, -7, -5);
        lance.position = new Vector3(6, -3);
        Play("wait 1");
        Assert.InRange(guard.position.x, 5, 7);

        enemyAISpear spear = Find<enemyAISpear>();
        // With no attack chance, the spear stays at y 3 for 40 s while moving in x; the highest
        // chance then brings an attack.
        spear.attackChance = 0;
        Play("wait 20");
        float spot = spear.transform.position.x;
        Play("wait 20");
        Assert.Equal(3, spear.transform.position.y);
        Assert.NotEqual(spot, spear.transform.position.x);
        spear.attackChance = 10;
        PlayWhile(() => spear.transform.position.y >= 3);
        Assert.True(spear.transform.position.y < 3);
    }

    [Fact]
    public void J6_Blocking()
    {
        ToJoust();
        Play("wait 3.1");
        enemyAIShield guard = Find<enemyAIShield>();
        guard.sideSpeed = 0;
        // The guard is fixed straight above the lance at x 0, so the thrust is blocked and the
        // lance is pushed back, then free to thrust again.
        guard.transform.position = new Vector3(0, 4.5f);
        MovementArrow lance = Find<MovementArrow>();
        lance.transform.position = new Vector3(0, -3);
        Play("wait 0.1 UpArrow", "wait 0.2");
        Assert.Equal(1, Count("sound shieldHit"));
        Assert.True(lance.frontSpeed < 0);
        Play("wait 0.5");
        Assert.Equal(-3, lance.transform.position.y);
        Play("wait 0.1 UpArrow");
        Assert.True(lance.transform.position.y > -3);

        enemyAISpear spear = Find<enemyAISpear>();
        Transform shield = Find<MovementAD>().transform;
        spear.attackChance = 10;
        // Keeping the player's shield under the spear's x blocks its attack, so the round goes on
        // with no enemyHit.
        PlayWhile(() => spear.frontSpeed > 0, () => shield.position = new Vector3(spear.transform.position.x, -4.5f));
        Assert.Equal(3, Count("sound shieldHit"));
        Assert.Equal(0, Count("sound enemyHit"));
        Assert.Equal(4, Scene);
    }

    [Fact]
    public void J7_WinRound()
    {
        ToJoust();
        Win();
        Assert.Equal(3, Scene);
        // The hit is heard in the joust frame, before the load at that frame's end writes scene 3.
        Assert.Equal(new[] { "sound enemyHit", "scene 3", "trigger win", "text YOU WON", "shown Next" }, Lines.SkipWhile(l => l != "sound enemyHit").Take(5));
        Assert.Equal(1, Find<winLose>().levelDif);
        Assert.InRange(Find<winLose>().finalTime, 0.3f, 0.6f);
    }

    [Fact]
    public void J8_LoseAndRetry()
    {
        ToJoust();
        Play("wait 3.1");
        enemyAISpear spear = Find<enemyAISpear>();
        Transform shield = Find<MovementAD>().transform;
        spear.attackChance = 10;
        // The shield is kept on the side away from the spear, so its attack lands and the loop
        // ends with the scene change.
        PlayWhile(() => Scene == 4, () => shield.position = new Vector3(spear.transform.position.x > 0 ? -7.5f : 7.4f, -4.5f));
        Play("wait 0.1");
        Assert.Equal(new[] { "sound enemyHit", "scene 3", "trigger lose", "text YOU LOST", "shown Restart" }, Lines.SkipWhile(l => l != "sound enemyHit").Take(5));
        Assert.Equal(0, Find<winLose>().finalTime);
        Play("click Restart");
        Assert.Equal(4, Scene);
        // A retry replays the first difficulty's attack 3; the three button sounds are the two
        // Starting clicks and Restart.
        Assert.Equal(3, Find<enemyAISpear>().attackChance);
        Assert.Equal(3, Count("sound button"));
    }

    [Fact]
    public void J9_NextRoundAndDifficulty()
    {
        ToJoust();
        Win();
        Play("click Next", "wait 2.1");
        Assert.Equal(5, Find<enemyAISpear>().attackChance);
        Assert.Equal(1, Find<enemyAIShield>().checkSpeed);
        Win();
        Play("click Next", "wait 2.1");
        Assert.Equal(7, Find<enemyAISpear>().attackChance);
        Assert.Equal(0.5f, Find<enemyAIShield>().checkSpeed);
        Win();
        Play("click Next");
        Assert.Equal(5, Scene);
        // Three Next clicks after wins reach Score; with the two Starting clicks, that makes five
        // button sounds.
        Assert.Equal(5, Count("sound button"));
    }

    [Fact]
    public void J10_Score()
    {
        winLose state = Find<winLose>();
        ToJoust();
        // levelDif 2 makes this win the third, as in J9, so Next opens Score.
        state.levelDif = 2;
        Win();
        Play("click Next");
        // For example, finalTime 0.45 gives 991; a first score is also the high score.
        float score = 1000 - 20 * state.finalTime;
        Assert.Contains($"text SCORE: {score:0}", Lines);
        Assert.Contains($"text HIGHSCORE: {score:0}", Lines);

        Play("click RestartGame");
        ToJoust();
        state.levelDif = 2;
        Win();
        // finalTime 60 gives 100, below the first score, so the high score stays; PlayerPrefs
        // keeps it because only Engine.Begin clears it.
        state.finalTime = 60;
        Play("click Next");
        Assert.Equal(new[] { "text SCORE: 100", $"text HIGHSCORE: {score:0}" }, Lines.TakeLast(3).Take(2));
        Assert.Equal(score, PlayerPrefs.GetFloat("HighScore", 0));
    }

    [Fact]
    public void J11_NewGame()
    {
        ToJoust();
        Win();
        winLose state = Find<winLose>();
        state.levelDif = 3;
        Play("click Next", "click RestartGame");
        Assert.Equal(0, Scene);
        Assert.Equal(0, state.levelDif);
        Assert.Equal(0, state.finalTime);
        Play("click Starting", "click Starting");
        // The counts cover both games: one theme in all, and six button sounds for Starting twice,
        // Next, RestartGame and Starting twice.
        Assert.Equal(2, Count("text ROUND 1"));
        Assert.Equal(1, Count("sound theme"));
        Assert.Equal(6, Count("sound button"));
        Assert.Same(state, Find<winLose>());
    }

    [Fact]
    public void J12_Quit()
    {
        Console.SetIn(new StringReader("click Quit\nclick Starting\n"));
        // Main restarts the run and stops once Quit sets Engine.quit, so the second line is never
        // read.
        Game.Main();
        Assert.Equal(new[] { "sound button", "quit" }, Lines.SkipWhile(l => l != "sound button").Take(2));
        Assert.DoesNotContain("scene 1", Lines);
    }

    [Fact]
    public void J13_Sounds()
    {
        AudioManager audio = Find<AudioManager>();
        // Each sound's own source carries its clip and settings, and the four sources are
        // distinct.
        Assert.All(audio.sounds, s => Assert.Equal((s.clip, s.volume, s.pitch, s.loop), (s.source.clip, s.source.volume, s.source.pitch, s.source.loop)));
        Assert.Equal(4, audio.sounds.Select(s => s.source).Distinct().Count());
        audio.Play("shieldHit");
        // An unknown name writes nothing, so the last line is still the shieldHit sound.
        audio.Play("unknown");
        Assert.Equal("sound shieldHit", Lines[^2]);
    }
}
