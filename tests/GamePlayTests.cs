/*
 * Plays the GamePlay scene level by level and checks its flow: the start-up objects and brief, the
 * countdown, delayed win and fail panels, cash and unlock rules, pause, skip, extra time and the
 * action button's per-level interactions. Play stores the level in the "CurentLevel" pref before
 * loading. Tests then move simulated time forward with "wait" commands and assert on active
 * objects, texts, prefs and log lines. Delayed outcomes are pinned by checking at 1.9 s and again
 * 0.1 s later, which places each delay at about two seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : GameTest
{
    /// <summary>Opens GamePlay at the level and runs its Starts; each level's countdown is 60 + 10 * level.</summary>
    void Play(int level)
    {
        // The pref is written before Load because the scene picks its level from it. StartPending
        // then runs the Starts at once, so the first assertions see the initial state without a
        // frame passing.
        PlayerPrefs.SetInt("CurentLevel", level);
        Engine.Load("GamePlay");
        Engine.StartPending();
    }

    [Theory]
    [InlineData(0, "TimeLine1", true, false, true)]
    [InlineData(1, "Level2Start", false, false, true)]
    [InlineData(2, "Level3SecurityCameras", false, true, true)]
    [InlineData(3, "Level4Starting", false, true, true)]
    [InlineData(4, "Level5Starting", false, true, true)]
    [InlineData(5, "Level6Start", false, false, true)]
    [InlineData(6, "Level7Starting", false, true, true)]
    [InlineData(7, "Level8Starting", true, false, false)]
    [InlineData(8, "Level9Starting", true, false, false)]
    [InlineData(9, null, true, false, false)]
    public void LevelStartsWithItsObjectCutsceneBriefAndButtons(int level, string cutscene, bool combat, bool crouchHint, bool crouch)
    {
        Play(level);
        // Before any frame the timer shows raw seconds; level 3 gives 60 + 30 = "90".
        Assert.Equal((60 + 10 * level).ToString(), Text("timertxt"));
        // Level objects are numbered from 1, so level 0 activates "Level1".
        Assert.True(Active("Level" + (level + 1)));
        Assert.NotEmpty(Text("MissionBrief"));
        Assert.True(Active("MissionBrief"));
        Assert.Equal(combat, Active("CombatBtns"));
        Assert.Equal(crouchHint, Active("CrouchHint"));
        Assert.Equal(crouch, Active("CrouchBtn"));
        Assert.Equal(level != 0, Active("WalkingStudents"));
        Assert.Contains("FB banner hidden", Log);
        Assert.Contains("Analytics screen: Current Level : " + level, Log);
        Do("wait 0.5");
        if (cutscene != null)
        {
            Assert.True(Active(cutscene));
            Assert.Contains("PlayableDirector " + cutscene + " plays " + cutscene, Log);
            // Once the cutscene runs, the timer switches to m:ss. Level 3 gives 90 / 60 = 1 and 30
            // % 60 = 30, so "1:30"; the 60 adds nothing to the seconds, so only level * 10 is
            // taken modulo 60.
            Assert.Equal((60 + 10 * level) / 60 + ":" + (level * 10 % 60).ToString("00"), Text("timertxt"));
        }
        else
        {
            Assert.False(Active("skipBtn"));
            // Level 9 has no cutscene: the skip button stays hidden and the orbit camera enable
            // line appears twice.
            Assert.Equal(2, Count("OrbitCamera PlayerCam enabled"));
        }
    }

    [Fact]
    public void CountdownRunsAfterTheCutsceneTurnsRedAndFailsOnceAtZero()
    {
        Play(0);
        Do("wait 3");
        // After 3 s the timer still reads 1:00, so the countdown waits for the opening cutscene to
        // end.
        Assert.Equal("1:00", Text("timertxt"));
        Do("wait 10");
        Assert.Equal("0:50", Text("timertxt"));
        Do("wait 39.5");
        // At this point 10.5 s remain and the colour is unchanged. After one more second 9.5 s
        // remain and the text is red, so red starts somewhere between those two values.
        Assert.Equal(default(Color), Find("timertxt").GetComponent<Text>().color);
        Do("wait 1");
        Assert.Equal(Color.red, Find("timertxt").GetComponent<Text>().color);
        while (!Active("FailedPanel"))
            Engine.Frame();
        Assert.Equal("0:00", Text("timertxt"));
        // Failing slows time to 0.001 and mutes audio, the same state that pausing sets.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("FB interstitial shown", Log);
        Do("wait 100");
        // Even after a long wait the failure is logged once, so reaching zero fails the level only
        // once.
        Assert.Equal(1, Count("Analytics screen: Failed Level : 0"));
    }

    [Theory]
    [InlineData("send GameManager LevelUpAfterTime")]
    [InlineData("send GameManager FinalGuards")]
    public void LevelCompletesTwoSecondsLaterAndTheCountdownStops(string command)
    {
        Play(0);
        // The first FinalGuards alone opens no win panel within 3 s. The command under test, which
        // is a second FinalGuards in one row, opens it exactly 2 s later.
        Do("wait 4", "send GameManager FinalGuards", "wait 3");
        Assert.False(Active("WinPanel"));
        Do(command, "wait 1.9");
        Assert.False(Active("WinPanel"));
        Do("wait 0.1");
        Assert.True(Active("WinPanel"));
        Assert.Contains("Analytics screen: Completed Level : 0", Log);
        Assert.Contains("FB interstitial shown", Log);
        string timer = Text("timertxt");
        Do("wait 5");
        // The timer text is unchanged five seconds after winning, so completing the level stops
        // the countdown.
        Assert.Equal(timer, Text("timertxt"));
    }

    /// <summary>Cash starts at 600, then grows by 300; only the highest unlocked level unlocks the next; level 9 has no Next.</summary>
    [Theory]
    [InlineData(2, 2, -1, 600, 3)]
    [InlineData(1, 2, 600, 900, 2)]
    [InlineData(9, 9, 900, 1200, 10)]
    public void LevelCompleteRules(int level, int unlocked, int cash, int cashAfter, int unlockedAfter)
    {
        PlayerPrefs.SetInt("UnlockedLevel", unlocked);
        // A negative cash value leaves the Cash key unset, which the first row uses to model a
        // first completion.
        if (cash >= 0)
            PlayerPrefs.SetInt("Cash", cash);
        Play(level);
        Do("send GameManager LevelCompletefunction");
        Assert.Equal(cashAfter, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.Equal(level != 9, Active("Next"));
    }

    [Theory]
    [InlineData(3, 4)]
    [InlineData(9, 9)]
    public void NextLoadsTheNextLevelAfterTheLoadingPanel(int level, int next)
    {
        Play(level);
        Do("send GameManager LevelCompletefunction", "send GameManager Next", "wait 2.4");
        Assert.True(Active("Loading"));
        // At 2.4 s the loading panel is up, but the scene has been loaded only once; the second
        // load lands by 2.6 s.
        Assert.Equal(1, Count("Scene GamePlay loaded"));
        Do("wait 0.2");
        // Level 9 has no next level, so "next" keeps it at 9 and reloads the same level.
        Assert.Equal(next, PlayerPrefs.GetInt("CurentLevel"));
        Assert.Equal(2, Count("Scene GamePlay loaded"));
        Assert.True(Active("Level" + (next + 1)));
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        Play(2);
        Do("wait 4", "click Pause");
        Assert.True(Active("PausePanel"));
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("FB interstitial shown", Log);
        Do("click Resume");
        Assert.False(Active("PausePanel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);
        // Restart reloads the same level, with Level3 active again, after about 2.6 s.
        Do("click Pause", "click Restart", "wait 2.6");
        Assert.Equal(2, Count("Scene GamePlay loaded"));
        Assert.True(Active("Level3"));
        Do("wait 0.1", "click Pause", "click Menu", "wait 2.6");
        Assert.Equal("Main Menu", Scene);
        // Pause muted the audio, yet going to the menu restores volume to 1.
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void LevelFailedAfterTimeOpensTheFailedPanelTwoSecondsLater()
    {
        Play(1);
        Do("send GameManager LevelFailedAfterTime", "wait 1.9");
        Assert.False(Active("FailedPanel"));
        Do("wait 0.1");
        Assert.True(Active("FailedPanel"));
    }

    [Theory]
    [InlineData("on", 5, 5, 2)]
    [InlineData("off", 4, 4, 1)]
    public void SkipYesMovesOnOnlyWithTheNetwork(string net, int level, int unlocked, int loads)
    {
        PlayerPrefs.SetInt("UnlockedLevel", 4);
        Play(4);
        Do("wait 0.1", "click Skip");
        Assert.True(Active("SkipPanel"));
        Do("net " + net, "click SkipYes", "wait 0.1");
        Assert.Equal(level, PlayerPrefs.GetInt("CurentLevel"));
        Assert.Equal(unlocked, PlayerPrefs.GetInt("UnlockedLevel"));
        // With the network on, SkipYes raises both prefs from 4 to 5 and reloads the scene. With
        // it off, nothing moves and there is no reload. The interstitial is shown in both cases.
        Assert.Equal(loads, Count("Scene GamePlay loaded"));
        Assert.True(Active("Level" + (level + 1)));
        Assert.Contains("FB interstitial shown", Log);
    }

    [Fact]
    public void ExtraTimeYesAddsThirtySecondsAndTheCountdownFailsAgainLater()
    {
        Play(0);
        // At 64 s the 60-second countdown has already failed once, which is the first of the
        // counted failure lines.
        Do("wait 64", "send GameManager ExtraTimeFunction");
        Assert.True(Active("ExtraTimePanel"));
        Do("click Yes");
        Assert.False(Active("ExtraTimePanel"));
        Do("wait 29");
        Assert.Equal(1, Count("Analytics screen: Failed Level : 0"));
        Do("wait 1.1");
        // The Yes answer added 30 s: the level has not failed again after 29 s, and it has failed
        // by 30.1 s.
        Assert.Equal(2, Count("Analytics screen: Failed Level : 0"));
        Do("send GameManager ExtraTimeFunction");
        Assert.False(Active("ExtraTimePanel"));
        // A second offer of extra time shows no panel and fails the level straight away, so extra
        // time is granted only once.
        Assert.Equal(3, Count("Analytics screen: Failed Level : 0"));
    }

    [Fact]
    public void ExtraTimeNoFailsTheLevel()
    {
        Play(0);
        Do("send GameManager ExtraTimeFunction", "click No");
        Assert.False(Active("ExtraTimePanel"));
        Assert.True(Active("FailedPanel"));
    }

    [Fact]
    public void ActionButtonPicksUpTheTrayAndPutsItDown()
    {
        Play(1);
        Do("wait 4", "touch Tray");
        Assert.True(Active("ActionBtn"));
        Do("leave Tray");
        // The action button is shown only while the player is touching the tray's trigger.
        Assert.False(Active("ActionBtn"));
        Do("touch Tray", "click ActionBtn");
        Assert.False(Active("ActionBtn"));
        Assert.True(Active("HandTray"));
        Assert.Contains("Animator Player: Carrying = True", Log);
        Assert.True(Active("Target"));
        Assert.False(Active("Tray"));
        // Picking up the tray also switches off its map marker, so it no longer appears on the
        // map.
        Assert.False(Find("Tray").GetComponent<MapMarker>().isActive);
        Do("touch TrayDrop", "click ActionBtn");
        Assert.False(Active("HandTray"));
        Assert.True(Active("PlacedTray"));
        Assert.False(Find("TrayDrop").transform.GetChild(1).gameObject.activeInHierarchy);
        // Disabling the drop point's collider and its second child prevents a second drop.
        Assert.False(Find("TrayDrop").GetComponent<BoxCollider>().enabled);
        Assert.True(Active("Level2Cheff"));
        // Placing the tray brings in the chef and the combat buttons.
        Assert.True(Active("CombatBtns"));
    }

    [Fact]
    public void ActionButtonPutsTheFirstKickMeSignThenCompletesOnTheSecond()
    {
        Play(2);
        Do("wait 4", "touch KickMe", "click ActionBtn");
        Assert.True(Active("Sign"));
        // The first KickMe adds a second child under KickMes and activates it. A second KickMe
        // action then completes the level after the usual 2 s.
        Assert.Equal(2, Find("KickMes").transform.childCount);
        Assert.True(Find("KickMes").transform.GetChild(1).gameObject.activeInHierarchy);
        Do("touch KickMe", "click ActionBtn", "wait 1.9");
        Assert.False(Active("WinPanel"));
        Do("wait 0.1");
        Assert.True(Active("WinPanel"));
    }

    /// <summary>Standing up plays the level's caught cutscene; crouching plays none.</summary>
    [Theory]
    [InlineData(3, "Paper", "HandPaper", "Level4TeacherCaught", false)]
    [InlineData(4, "Bag", "HandBag", "Level5StudentCaught", false)]
    [InlineData(6, "Ball", "HandBall", "Level7Caught", false)]
    [InlineData(6, "Ball", "HandBall", "Level7Caught", true)]
    public void ActionButtonPicksUpAPropAndIsCaughtUnlessCrouching(int level, string item, string hand, string caught, bool crouching)
    {
        Play(level);
        Do("wait 4");
        if (crouching)
            Do("click CrouchBtn");
        Do("touch " + item, "click ActionBtn");
        Assert.True(Active(hand));
        Assert.True(Active("Target"));
        Assert.False(Active(item));
        Assert.Contains("Animator Player: trigger Handpick", Log);
        // The caught cutscene plays only when the player is standing; crouching before the pickup
        // avoids it.
        Assert.Equal(!crouching, Active(caught));
    }

    [Fact]
    public void ActionButtonPuncturesTheTeachersCar()
    {
        Play(5);
        Do("wait 4", "touch TeacherCar", "click ActionBtn");
        Assert.True(Active("level6Ending"));
        Assert.True(Active("Puncture"));
        // The car's collider is turned off, so the puncture cannot be triggered again.
        Assert.False(Find("TeacherCar").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void ActionButtonOnTheCameraRaySoundsTheAlarmAndFailsTwoSecondsLater()
    {
        Play(2);
        Do("wait 4", "touch CameraRay", "click ActionBtn");
        // Using the camera ray sounds the alarm, and the level fails 2 s later.
        Assert.True(Active("Alarm"));
        Do("wait 1.9");
        Assert.False(Active("FailedPanel"));
        Do("wait 0.1");
        Assert.True(Active("FailedPanel"));
    }

    [Fact]
    public void SkipButtonJumpsToTheCutscenesEndAndTheCountdownRunsAgain()
    {
        Play(0);
        Do("wait 0.5", "send ActionBtn PlayThisTimeline TimeLine1");
        Assert.Contains("PlayableDirector TimeLine1 plays ActionTimeline", Log);
        Do("click skipBtn", "wait 0.1");
        Assert.True(Active("TimeLine1"));
        Do("wait 0.15");
        // Skipping ends the cutscene between 0.1 s and 0.25 s after the click.
        Assert.False(Active("TimeLine1"));
        Do("wait 1");
        // The timer has moved below 1:00, so the countdown is running again after the skip.
        Assert.Equal("0:58", Text("timertxt"));
    }

    [Fact]
    public void PlayCutSceneShowsTheEndingTwoSecondsLater()
    {
        Play(0);
        Do("wait 4", "send GameManager Play_CutScene", "wait 1.9");
        Assert.False(Active("Level1Ending"));
        Do("wait 0.1");
        // The level's ending appears exactly two seconds after Play_CutScene.
        Assert.True(Active("Level1Ending"));
    }

    [Fact]
    public void SetPlayerPositionRotationAndTimerStopAndStart()
    {
        Play(4);
        Do("wait 4", "send GameManager SetPlayerPositionRotation Spawn");
        // The player is moved to the Spawn object's position, which is expected at (400, 0, 0)
        // here.
        Assert.Equal(new Vector3(400, 0, 0), Find("Player").transform.position);
        Do("send GameManager Timer_Stop");
        string timer = Text("timertxt");
        Do("wait 2");
        // Timer_Stop freezes the text, and Timer_Start makes it change again within 2 s.
        Assert.Equal(timer, Text("timertxt"));
        Do("send GameManager Timer_Start", "wait 2");
        Assert.NotEqual(timer, Text("timertxt"));
    }
}
