/*
 * Drives the menu scenes through the GameTest host. Each test loads a scene with Engine.Load, then
 * advances time, toggles the network or clicks through Do commands. It then checks the loaded
 * scene, active objects, UI text, PlayerPrefs or lines in the captured log. Saved progress is
 * seeded with PlayerPrefs.SetInt before the scene is loaded. Restart checks that values outlive a
 * run, and frame stepping catches each loading percentage.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SplashWithNetworkLoadsMainMenuAfterOneAndAHalfSeconds()
    {
        Engine.Load("Splash");
        // At 1.4 seconds the splash must still be up; the further 0.2 seconds crosses the 1.5
        // second mark, so the scene changes only then.
        Do("wait 1.4");
        Assert.Equal("Splash", Scene);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Do("wait 0.2");
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void SplashWithoutNetworkAlertsThenReloadsOnceWhenItIsBack()
    {
        Engine.Load("Splash");
        Do("net off", "wait 5");
        Assert.Equal("Splash", Scene);
        Assert.True(Active("Alert"));
        Do("net on", "wait 0.2");
        // Two loads of Splash mean the first one plus exactly one reload once the network returns.
        Assert.Equal(2, Count("Scene Splash loaded"));
        Assert.False(Active("Alert"));
        Do("wait 2");
        Assert.Equal("Main Menu", Scene);
        // Rechecked after the wait so that any extra reload while moving to Main Menu would raise
        // the count.
        Assert.Equal(2, Count("Scene Splash loaded"));
    }

    [Theory]
    [InlineData("background")]
    [InlineData("click Quit")]
    public void SplashQuitsInTheBackgroundAndOnItsQuitButton(string command)
    {
        Engine.Load("Splash");
        Do("wait 0.1", command);
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void MenuAlertShowsWhileTheNetworkIsOffAndQuits()
    {
        Engine.Load("Main Menu");
        Do("wait 0.1");
        Assert.False(Active("AlertCanvas"));
        Do("net off", "wait 0.1");
        Assert.True(Active("AlertCanvas"));
        Do("net on", "wait 0.1");
        Assert.False(Active("AlertCanvas"));
        // The alert's Quit button is reached only after the network drops again, so the alert is
        // showing when it is clicked.
        Do("net off", "wait 0.1", "click Quit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void MenuOpensWithTheFbBannerAtTopAndLogsItsScreen()
    {
        Engine.Load("Main Menu");
        Do("wait 0.1");
        Assert.Contains("FB banner at top", Log);
        Assert.Contains("Analytics screen: Menu", Log);
    }

    [Fact]
    public void MenuPlayShowsTheLoadAndOpensLevelSelectionWithAlternatingInterstitials()
    {
        Engine.Load("Main Menu");
        Do("wait 0.1", "click Play");
        Assert.Contains("AudioSource Menu plays", Log);
        Assert.True(Active("Loading"));
        Assert.Contains("FB interstitial shown", Log);
        Do("wait 1.5");
        Assert.EndsWith("%", Text("LoadingText"));
        Do("wait 0.1");
        Assert.Equal("LevelSelection", Scene);
        // The 3 second wait lets the load back to Main Menu finish. The second Play then shows the
        // AdMob interstitial where the first showed FB, which is how the alternation is checked.
        Do("click Back", "wait 3", "click Play");
        Assert.Contains("AdMob interstitial shown", Log);
    }

    [Theory]
    [InlineData("MoreGames", "OpenURL https://play.google.com/store/apps/developer?id=ExampleStudio")]
    [InlineData("RateUs", "OpenURL https://play.google.com/store/apps/details?id=com.example.game")]
    public void MenuStoreButtonsPlayTheSoundAndOpenTheStore(string button, string url)
    {
        Engine.Load("Main Menu");
        Do("wait 0.1", "click " + button);
        Assert.Contains("AudioSource Menu plays", Log);
        Assert.Contains(url, Log);
    }

    [Theory]
    [InlineData("Main Menu", "CashText")]
    [InlineData("LevelSelection", "CashText")]
    [InlineData("GamePlay", "Earnings")]
    public void FreeCashAddsThreeHundredAndIsKeptForTheNextRun(string scene, string text)
    {
        Engine.Load(scene);
        Do("wait 0.1", "click FreeCash", "click FreeCash");
        // Two clicks at 300 each give 600 on the empty PlayerPrefs from boot. After Restart one
        // more click must give 900, which holds only if the 600 was saved.
        Assert.Equal("600", Text(text));
        Restart();
        Engine.Load(scene);
        Do("wait 0.1", "click FreeCash");
        Assert.Equal("900", Text(text));
    }

    /// <summary>UnlockedLevel N opens buttons 0 to N and no more, within the ten buttons.</summary>
    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    [InlineData(10)]
    public void LevelSelectionOpensTheUnlockedLevels(int unlocked)
    {
        PlayerPrefs.SetInt("UnlockedLevel", unlocked);
        Engine.Load("LevelSelection");
        Do("wait 0.1");
        // Button names run Level1 to Level10 for indices 0 to 9. With unlocked 3, Level1 to Level4
        // are interactable; with 10, all ten are.
        for (int i = 0; i < 10; i++)
        {
            Transform button = Find("Level" + (i + 1)).transform;
            Assert.Equal(i <= unlocked, button.GetComponent<Button>().interactable);
            // The Image on the button's child at index 1 is enabled exactly for the buttons that
            // are not interactable.
            Assert.Equal(i > unlocked, button.GetChild(1).GetComponent<Image>().enabled);
        }
        // Only UnlockedLevel 0 yields a description on load; for 3 and 10 it stays empty.
        Assert.Equal(unlocked == 0 ? "Defend your friend before he gets hurt." : "", Text("Description"));
        Assert.Contains("Analytics screen: Level_Selection", Log);
    }

    [Fact]
    public void ChoosingALevelSavesItAndShowsItsTaskAndPlay()
    {
        PlayerPrefs.SetInt("UnlockedLevel", 2);
        Engine.Load("LevelSelection");
        // Level4 is past UnlockedLevel 2, so this click must leave Play hidden and write no
        // CurentLevel key.
        Do("wait 0.1", "click Level4");
        Assert.False(Active("Play"));
        Assert.False(PlayerPrefs.HasKey("CurentLevel"));
        Do("click Level3");
        // Level3 saves index 2, one less than the number in the button's name.
        Assert.Equal(2, PlayerPrefs.GetInt("CurentLevel"));
        Assert.Equal("Put the kick-me signs on two students.", Text("Description"));
        Assert.True(Active("Play"));
    }

    [Fact]
    public void LevelSelectionPlayOpensGamePlayAtTheChosenLevel()
    {
        PlayerPrefs.SetInt("UnlockedLevel", 2);
        Engine.Load("LevelSelection");
        Do("wait 0.1", "click Level2", "click Play");
        Assert.True(Active("Loading"));
        Do("wait 0.2");
        Assert.Equal("GamePlay", Scene);
        Assert.True(Active("Level2"));
    }

    [Fact]
    public void LevelSelectionBackLoadsMainMenu()
    {
        Engine.Load("LevelSelection");
        Do("wait 0.1", "click Back");
        Assert.True(Active("Loading"));
        Do("wait 0.2");
        Assert.Equal("Main Menu", Scene);
    }

    /// <summary>Progress rises to 0.9 before the scene comes in, and 0.9 reads 100%.</summary>
    [Theory]
    [InlineData("Main Menu", "Play", 1.5f)]
    [InlineData("LevelSelection", "Play", 0)]
    public void LoadingTextMapsTheLoadsProgressToPercent(string scene, string button, float delay)
    {
        PlayerPrefs.SetInt("CurentLevel", 0);
        Engine.Load(scene);
        // The Main Menu row waits 1.5 seconds because, as the Play test shows, a percentage is on
        // the loading text by then. LevelSelection needs no delay.
        Do("wait 0.1", "click Level1", "click " + button, "wait " + delay);
        Text loadingText = Find("LoadingText").GetComponent<Text>();
        List<string> shown = new List<string> { loadingText.text };
        // Steps one frame at a time until the scene changes, recording the text after each frame
        // so that no value shown is skipped.
        while (Scene == scene)
        {
            Engine.Frame();
            shown.Add(loadingText.text);
        }
        // Distinct keeps the first-seen order, so this also checks that the values rise. If
        // progress is divided by 0.9, then 0.3 reads 33% and 0.6 reads 67%.
        Assert.Equal(new[] { "0%", "33%", "67%", "100%" }, shown.Distinct());
    }
}
