/*
 * Drives the game end to end through Program.Command, as typed commands would, and checks scene
 * objects, PlayerPrefs and the captured console output. Each test class derives from Play, whose
 * constructor redirects standard output to a buffer and launches the game afresh, so every test
 * starts on 0_MainMenu with empty prefs. Helpers look objects up by name, inactive ones included,
 * and read their text, fill, position and active state. Timings are in frames of 0.02 seconds, so
 * "wait 1" runs 50 frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Opsive.ThirdPersonController.Input;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test launches the game on 0_MainMenu as the start does, and plays it through the start's commands.</summary>
public abstract class Play
{
    /// <summary>
    /// Collects everything written to the console, including Program.Command's replies and the
    /// engine's reports such as URLs, vibrations and scene loads.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        // Redirected before Launch, so the first "Scene loaded" line is captured too.
        Console.SetOut(output);
        Launch();
    }

    /// <summary>A new run of the app, whose statics would start empty.</summary>
    protected static void Launch()
    {
        // Engine.Launch resets the engine's statics but not this one, so it is cleared here first.
        TsAdsManager.FirstTimeFlag = false;
        Program.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    /// <summary>From the main menu through level selection into the level, before its first frame.</summary>
    protected static void StartLevel(int level, int unlocked = 1)
    {
        // The unlocked count is the larger of the two, so StartLevel(2, unlocked: 3) stores 3 and
        // level 2 can still be chosen.
        PlayerPrefs.SetInt("Level", Math.Max(level, unlocked));
        // One frame runs the menu's Start and the waits give each scene switch its frames; after
        // Play, four frames are enough for the async load, rising a quarter a frame, to finish,
        // leaving the level built and awake but not yet started.
        Do("wait 0.02", "tap MainMenu btnPlay", "wait 0.04", "tap Levels btnLevel " + level, "tap Levels btnPlay", "wait 0.08");
    }

    protected string Output => output.ToString();

    /// <summary>
    /// Trailing newlines are trimmed first, so this is the last line actually written.
    /// </summary>
    protected string LastLine => Output.TrimEnd().Split('\n').Last();

    protected int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;

    protected void Clear() => output.GetStringBuilder().Clear();

    /// <summary>
    /// Reaches inactive objects too, and throws if none has the name.
    /// </summary>
    protected static GameObject Object(string name) => Engine.Objects.First(o => o.name == name);

    protected static bool Active(string name) => Object(name).activeSelf;

    /// <summary>
    /// Matches the name followed by digits only, so "Lock" finds Lock1 to Lock12, and counts an
    /// object as active by its own flag, not its parents'.
    /// </summary>
    protected static IEnumerable<string> ActiveOnes(string name) =>
        Engine.Objects.Where(o => Regex.IsMatch(o.name, "^" + name + "\\d+$") && o.activeSelf).Select(o => o.name);

    protected static T Get<T>(string name) => Object(name).GetComponent<T>();

    protected static string Text(string name) => Get<tk2dTextMesh>(name).text;

    protected static float Fill(string name) => Get<Image>(name).fillAmount;

    protected static Vector3 Position(string name) => Object(name).transform.position;
}

public class MenuTests : Play
{
    [Fact]
    public void EscapeShowsTheExitDialog_WhichBlocksPlayAndRateUntilNo_RateOpensTheStore_YesQuits_PlayOpensSelection()
    {
        // With the dialog up, Play and Rate must do nothing: the test expects scene 0 still loaded
        // and no URL opened after two more frames.
        Do("wait 0.02", "key Escape", "wait 0.02", "tap MainMenu btnPlay", "tap MainMenu btnRate", "wait 0.04");
        Assert.True(Active("Dialog"));
        Assert.Equal(0, Application.loadedLevel);
        Assert.DoesNotContain("Open URL", Output);
        Do("tap MainMenu btnNo", "tap MainMenu btnRate");
        Assert.False(Active("Dialog"));
        Assert.Equal("Open URL: market://details?id=com.example.game", LastLine);
        Do("tap MainMenu btnYes");
        Assert.True(Engine.HasQuit);
        // HasQuit only stops Main's reading loop; tests call Command directly, so the game keeps
        // running here.
        Do("tap MainMenu btnPlay", "wait 0.02");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Effects_MoveTheirLegsInTheirTimes_SwingBetweenTheirEnds_AndKeepBlinking()
    {
        // Least values start at or above, and most values at or below, every reading expected, so
        // the frames alone decide them.
        float arrowLeast = 1, arrowMost = 0, buttonLeast = 5, buttonMost = -5, alpha = 1;
        int hidden = 0;
        // 500 frames of 0.02 seconds are 10 seconds of game time.
        for (int frame = 1; frame <= 500; frame++)
        {
            Do("wait 0.02");
            float scale = Object("Arrow").transform.localScale.x, turn = Object("PlayButton").transform.eulerAngles.z;
            (arrowLeast, arrowMost) = (Math.Min(arrowLeast, scale), Math.Max(arrowMost, scale));
            (buttonLeast, buttonMost) = (Math.Min(buttonLeast, turn), Math.Max(buttonMost, turn));
            // A blink is counted each time the title's alpha goes from 1 one frame to 0 the next.
            if (alpha == 1 && Get<tk2dSprite>("Title").color.a == 0) hidden++;
            alpha = Get<tk2dSprite>("Title").color.a;
            if (frame == 150) Assert.Equal(-100, Position("Cloud").x, 2f);
            if (frame == 150) Assert.Equal(3, Position("Runner").z, 0.1f);
            if (frame == 250) Assert.Equal(5, Position("Runner").z, 0.1f);
            if (frame == 300) Assert.Equal(0, Position("Cloud").x, 2f);
        }
        Assert.Equal(0, Position("Runner").z, 0.1f);
        Assert.Equal(0.98f, arrowLeast, 0.001f);
        Assert.Equal(1, arrowMost, 0.001f);
        Assert.Equal(-5, buttonLeast, 0.01f);
        Assert.Equal(5, buttonMost, 0.01f);
        Assert.True(hidden > 1);
    }

    [Fact]
    public void BackgroundSound_OneSurvivesSceneLoads_AndTheReloadedMenusCopyDestroysItself()
    {
        var first = Object("BgSoundController");
        Do("wait 0.02", "tap MainMenu btnPlay", "wait 0.04", "tap Levels btnBack", "wait 0.04");
        Assert.Equal(0, Application.loadedLevel);
        // Assert.Single fails on any second copy, and Assert.Same proves the survivor is the one
        // made at launch.
        Assert.Same(first, Assert.Single(Engine.Objects, o => o.name == "BgSoundController"));
    }
}

public class SelectionTests : Play
{
    [Fact]
    public void FirstRunOpensLevel1Only_ChoosingOutlinesOne_LockedPlayDoesNothing_PlayLoadsTheLevelWithAFillingBar()
    {
        Do("wait 0.02", "tap MainMenu btnPlay", "wait 0.04", "tap Levels btnLevel 3", "tap Levels btnLevel 2");
        // Range(2, 11) gives Lock2 to Lock12: only level 1 is open on a first run, yet choosing
        // locked level 3 and then 2 still moves the outline.
        Assert.Equal(Enumerable.Range(2, 11).Select(i => "Lock" + i), ActiveOnes("Lock"));
        Assert.Equal(new[] { "Outline2" }, ActiveOnes("Outline"));
        // Play on the locked level 2 must load nothing, even after ten frames.
        Do("tap Levels btnPlay", "wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Active("LoadingMenu"));
        Do("tap Levels btnLevel 1", "tap Levels btnPlay", "wait 0.04");
        Assert.True(Active("LoadingMenu"));
        // While loading, every object carrying a tk2dButton must have it disabled.
        Assert.All(Engine.Objects.Where(o => o.GetComponent<tk2dButton>() != null), o => Assert.False(o.GetComponent<tk2dButton>().enabled));
        // The bar's width follows the async load's progress, which the engine raises by a quarter
        // a frame, so it reads 0.25 after two frames and 0.5 after three, and the level is loaded
        // by the fifth.
        Assert.Equal(0.25f, Get<tk2dClippedSprite>("Filling").ClipRect.width);
        Do("wait 0.02");
        Assert.Equal(0.5f, Get<tk2dClippedSprite>("Filling").ClipRect.width);
        Do("wait 0.04");
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(new[] { "LPlay1" }, ActiveOnes("LPlay"));
    }

    [Fact]
    public void BackAndEscape_ReturnToTheMainMenu()
    {
        Do("wait 0.02", "tap MainMenu btnPlay", "wait 0.04", "tap Levels btnBack", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        Do("tap MainMenu btnPlay", "wait 0.04", "key Escape", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
    }
}

public class LevelTests : Play
{
    [Fact]
    public void ALevel_PlacesItsPoints_ShowsItsLPlayOnly_CountsDownFromItsLimit_AndShowsTheStoredBoost()
    {
        Do("pref Boost 0.5");
        StartLevel(5);
        Do("wait 0.02");
        Assert.Equal(new Vector3(258.42f, -27.45f, 137.09f), Position("Superhero"));
        Assert.Equal(new Vector3(331, -20.72f, 185), Position("Completion_Point"));
        Assert.Equal(new[] { "LPlay5" }, ActiveOnes("LPlay"));
        Assert.Equal("01:34", Text("Timer"));
        Assert.Equal("0.5", Text("Power_Boost"));
        Do("wait 2");
        Assert.Equal("01:32", Text("Timer"));
    }

    [Fact]
    public void Pause_ShowsItsPopup_StopsTheTimer_FreezesTimeAfterHalfASecond_AndResumeRunsItAgain_EvenBeforeThat()
    {
        StartLevel(1);
        // 1.1 seconds in, the level-1 timer shows 01:08; the test expects time still running 0.4
        // seconds after the pause and stopped 0.2 seconds later.
        Do("wait 1.1", "tap GamePlay btnPause", "wait 0.4");
        Assert.True(Active("PausePopup"));
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("01:08", Text("Timer"));
        // After resume, 1.5 seconds of running time takes the timer one second lower, to 01:07.
        Do("tap GamePlay btnResume", "wait 1.5");
        Assert.False(Active("PausePopup"));
        Assert.Equal("01:07", Text("Timer"));
        // Resuming within the first half second must still leave time running a second later.
        Do("tap GamePlay btnPause", "wait 0.2", "tap GamePlay btnResume", "wait 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimeUp_ShowsItsPopupAndAnAdOnce_AndALaterWinShowsNothing()
    {
        StartLevel(1);
        // 68.9 seconds is just short of level 1's 69-second limit and 69.1 past it, the same limit
        // the replay's "01:09" shows.
        Do("wait 68.9");
        Assert.False(Active("TimeUpPopup"));
        Do("wait 0.2");
        Assert.True(Active("TimeUpPopup"));
        Do("wait 2", "enter Superhero Completion_Point", "wait 0.1");
        Assert.Equal(1, Count("Unity ad shown"));
        Assert.False(Active("WinPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Win_ShowsItsPopup_UnlocksTheNextLevel_AndChartboostOnce_AndNextLevelOpensIt()
    {
        StartLevel(1);
        // The second enter checks that a repeated trigger does not count a second win.
        Do("wait 1", "enter Superhero Completion_Point", "enter Superhero Completion_Point", "wait 1");
        Assert.True(Active("WinPopup"));
        Assert.False(Active("LastWinPopup"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1, Count("Chartboost interstitial shown"));
        Do("tap GamePlay btnNextLevel", "wait 0.06");
        Assert.Equal(new[] { "LPlay2" }, ActiveOnes("LPlay"));
        Assert.Equal("01:29", Text("Timer"));
    }

    [Fact]
    public void Win_UnlocksOnlyFromTheHighestUnlockedLevel_AndLevel12HasTheLastPopup()
    {
        StartLevel(2, unlocked: 3);
        Do("wait 0.02", "enter Superhero Completion_Point");
        Assert.True(Active("WinPopup"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Launch();
        StartLevel(12);
        Do("wait 0.02", "enter Superhero Completion_Point");
        Assert.True(Active("LastWinPopup"));
        Assert.False(Active("WinPopup"));
        Assert.Equal(12, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Mud_ShowsFire_DrainsHealth_AndAtZeroFailsOnceWithAVibration_AfterWhichAWinShowsNothing()
    {
        StartLevel(1);
        Do("wait 0.02", "touch Superhero Ground", "wait 1");
        Assert.True(Active("Fire"));
        // One second is 50 frames, so the test expects 0.0015 of health lost per frame on mud.
        Assert.Equal(1 - 50 * 0.0015f, Fill("HealthFilling"), 0.0001f);
        // The 14 seconds in all exceed the roughly 667 frames, about 13.3 seconds, that a full bar
        // lasts at that rate.
        Do("wait 13", "enter Superhero Completion_Point", "wait 1");
        Assert.Equal(0, Fill("HealthFilling"));
        Assert.True(Active("FailPopup"));
        Assert.Equal(1, Count("Vibrate"));
        Assert.False(Active("WinPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Boost_TakenAddsTheStoredBoostOnce_TheShieldDrainsInsteadOfHealth_AndOnceEmptyEndsTheBoost()
    {
        Do("pref Boost 0.05");
        StartLevel(1);
        // Setting take_power stands for the pickup; the shield bar should then hold the stored
        // 0.05.
        Do("wait 0.02", "set GameManager take_power True", "wait 0.1");
        Assert.Equal(0.05f, Fill("ShieldFilling"));
        // Activated by hand, so the test can see the boost's end turn the shield off again.
        Object("Shield").SetActive(true);
        Do("set GameManager boost_isdone True", "touch Superhero Ground", "wait 0.2");
        Assert.Equal(1, Fill("HealthFilling"));
        // 0.2 seconds is 10 frames and 0.025 of shield gone, 0.0025 a frame; the next 15 frames
        // would take 0.0375, more than is left, so the shield empties and health starts to drain.
        Assert.Equal(0.025f, Fill("ShieldFilling"), 0.0001f);
        Do("wait 0.3");
        Assert.Equal(0, Fill("ShieldFilling"));
        Assert.False(Active("Shield"));
        Assert.False(GameManager.Instance.boost_isdone);
        Assert.True(Fill("HealthFilling") < 1);
    }

    [Fact]
    public void Replay_ReloadsTheLevelWithControlsOn_AndMenuShowsTheBannerAndInterstitialAndOpensTheMainMenu()
    {
        StartLevel(1);
        // Turned off here so the replay's switching it back on can be seen.
        UnityInput.controls = false;
        Do("wait 5", "tap GamePlay btnReplay", "wait 0.04");
        Assert.True(UnityInput.controls);
        Assert.Equal(2, Application.loadedLevel);
        // After the reload the level-1 timer starts again from 01:09.
        Assert.Equal("01:09", Text("Timer"));
        Clear();
        Do("tap GamePlay btnMenu", "wait 0.02");
        Assert.Equal(0, Application.loadedLevel);
        Assert.StartsWith("AdMob banner shown at Bottom\nAdMob interstitial shown\nScene loaded: 0_MainMenu", Output);
    }

    [Fact]
    public void EnemyHealthBar_FollowsHealthOverMaximum_AndStaysPutAtZero()
    {
        StartLevel(1);
        Do("set Enemy CurrentHealth 25", "wait 0.02");
        Assert.Equal(0.25f, Fill("BarFilling"));
        Do("set Enemy CurrentHealth 0", "wait 0.02");
        // At zero the bar keeps its last fill rather than dropping to 0.
        Assert.Equal(0.25f, Fill("BarFilling"));
    }

    [Fact]
    public void Platforms_ShuttleTheirDistanceAfterTheirDelay_AndCarryARiderUntilTheContactEnds()
    {
        StartLevel(1);
        Do("set Platform2 movement z_move_long", "wait 1.9");
        Assert.Equal(new Vector3(0, 0, 0), Position("Platform"));
        Assert.Equal(new Vector3(0, 0, 0), Position("Platform1"));
        Assert.Equal(new Vector3(0, 0, 0), Position("Platform2"));
        Do("wait 8.9");
        Assert.Equal(8.8f, Position("Platform").x, 0.2f);
        Assert.Equal(-22, Position("Platform1").x, 0.2f);
        Assert.Equal(22, Position("Platform2").z, 0.2f);
        Do("touch Superhero Platform", "wait 1");
        Assert.Same(Object("Platform").transform, Object("Superhero").transform.parent);
        // Riding makes the platform the hero's parent; the parent setter keeps the world position,
        // so leaving changes no x.
        Assert.Equal(256, Position("Superhero").x, 0.2f);
        Do("leave Superhero Platform", "wait 1");
        Assert.Null(Object("Superhero").transform.parent);
        Assert.Equal(256, Position("Superhero").x, 0.2f);
        Do("wait 10");
        Assert.Equal(11.2f, Position("Platform").x, 0.2f);
        Assert.Equal(0, Position("Platform1").x, 0.2f);
        Assert.Equal(0, Position("Platform2").z, 0.2f);
    }
}

public class AdTests : Play
{
    [Fact]
    public void TheBannerGoesTopOrBottomByBannerPosition_AndHidesInALevel()
    {
        Do("wait 0.02");
        Assert.Contains("AdMob banner shown at Bottom", Output);
        Launch();
        // Set before the first frame, so the new value is in place when the banner appears.
        Do("set TsAdsManager BannerPosition Top", "wait 0.02");
        Assert.Equal("AdMob banner shown at Top", LastLine);
        StartLevel(1);
        Do("wait 0.02");
        Assert.Equal("AdMob banner hidden", LastLine);
    }

    [Fact]
    public void ShowUnityAd_FallsBackToTheAdMobInterstitial_WhenNoUnityAdIsReady()
    {
        // With an empty Unity ID the test expects no Unity ad to be ready.
        Get<TsAdsManager>("TsAdsManager").PSUnityID = "";
        Do("wait 0.02");
        TsAdsManager.ShowUnityAd();
        Assert.Equal("AdMob interstitial shown", LastLine);
        Assert.DoesNotContain("Unity ad shown", Output);
    }

    [Fact]
    public void StoreLinks_OpenTheGooglePackageAndEachAccountsPage_AndNothingWhileTheExitDialogIsEnabled()
    {
        // Expected store page per account; some page names differ from the account's enum name, as
        // BrataLio's does.
        var pages = new Dictionary<string, string>
        {
            ["JalvaNex"] = "JalvaNex", ["DorralorStudio"] = "Dorralor Studio", ["BrameFen"] = "BrameFen", ["TalriZa"] = "TalriZa",
            ["BrataLio"] = "Top 3D Gamers", ["SelvaLin"] = "SelvaLin", ["RenbeBex"] = "RenbeBex"
        };
        foreach (var (account, page) in pages)
        {
            // A fresh launch per account, with GameAccount set before the first frame.
            Launch();
            Do("set TsAdsManager GameAccount " + account, "wait 0.02");
            TsAdsManager.LoadMoreFun();
            Assert.Equal("Open URL: market://search?q=pub:" + page, LastLine);
        }
        TsAdsManager.RateUs();
        Assert.Equal("Open URL: market://details?id=com.example.game", LastLine);
        Clear();
        // With the exit dialog flag set, neither link may open a URL.
        Do("set GameManager b_ExitDialogEnable True");
        TsAdsManager.RateUs();
        TsAdsManager.LoadMoreFun();
        Assert.DoesNotContain("Open URL", Output);
    }
}
