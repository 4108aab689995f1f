/*
 * Plays the game end to end under xUnit. Each test starts from a freshly loaded scene with cleared
 * PlayerPrefs, normal time scale, and ads that report as supported and finished. It then drives
 * the game with text commands sent to Host.Do and checks the plane's position, DoozyUI elements,
 * Text labels, saved prefs and captured console output. The helpers below bundle command runs,
 * reloading, and element and label lookups. The tests share static engine, prefs and console
 * state, so the constructor resets all of it before each test.
 */
using System;
using System.IO;
using System.Linq;
using DoozyUI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the scene that example/ builds, afresh, and plays it with the host's commands.
public class GameTests
{
    /// <summary>
    /// A new writer is made for each test, because xUnit builds a fresh instance per test, so
    /// output searches only see the current test's messages.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Unloading comes first and Host.Load last, so the scene loads with empty prefs, time
        // scale 1 and console capture already in place.
        Engine.Unload();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Advertisement.isSupported = true;
        Advertisement.result = ShowResult.Finished;
        Console.SetOut(output);
        Host.Load();
    }

    /// <summary>
    /// Runs the commands in the given order, one Host.Do call each.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Host.Do(command);
    }

    /// <summary>
    /// Unlike the constructor, this keeps PlayerPrefs, so tests use it to check what the game reads
    /// back on load.
    /// </summary>
    static void Reload()
    {
        Engine.Unload();
        Host.Load();
    }

    static Vector3 Plane => Host.player.transform.position;

    /// <summary>
    /// Reads the first element registered under the name and category; activeInHierarchy makes an
    /// element under an inactive parent count as hidden.
    /// </summary>
    static bool Shown(string element, string category = "Uncategorized") => UIManager.GetUiElements(element, category)[0].gameObject.activeInHierarchy;

    /// <summary>
    /// First throws when no Text has that name, which fails the test.
    /// </summary>
    static string Label(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;

    static void FlyToCrash()
    {
        // Steps in 0.1 s waits until the player object is deactivated, capped at 200 steps (20 s)
        // so a run that never crashes still ends.
        for (int i = 0; i < 200 && Host.player.gameObject.activeSelf; i++)
            Do("wait 0.1");
    }

    static void RoundEnds(AdMobManager ads, int count)
    {
        // Calls OpenEndGame directly to count round ends without flying whole runs.
        for (int i = 0; i < count; i++)
            ads.OpenEndGame();
    }

    [Fact]
    public void MenuShowsTheBestScoreTheCoinsAndFirstRunDefaults()
    {
        Assert.True(Shown("StartPanel"));
        Assert.False(Shown("GamePlay"));
        // Plane 0 is unlocked on the very first load even though prefs were just cleared.
        Assert.Equal(1, PlayerPrefs.GetInt("PlaneOpened_0"));
        Assert.Equal("0 m", Label("Best"));
        Assert.True(Host.OnScreen("tutorial"));
        // These values are read at load, hence the Reload before checking the labels.
        PlayerPrefs.SetInt("BestScore", 120);
        PlayerPrefs.SetInt("Money", 30);
        Reload();
        Assert.Equal("120 m", Label("Best"));
        Assert.Equal("30", Label("Money"));
    }

    [Fact]
    public void PlaneFliesForwardAtItsHeightAndClimbsOverTheHill()
    {
        Do("play");
        float highest = 0;
        // 100 waits of 0.02 s make 2 s of flight; the height must stay between 4.99 and 6 on every
        // step.
        for (int i = 0; i < 100; i++)
        {
            Do("wait 0.02");
            Assert.InRange(Plane.y, 4.99f, 6);
            highest = Math.Max(highest, Plane.y);
        }
        // Reaching z 49–52 after 2 s means roughly 25 units per second; the score label is z
        // rounded to whole metres.
        Assert.InRange(Plane.z, 49, 52);
        Assert.True(highest > 5.3f);
        Assert.Equal(Mathf.RoundToInt(Plane.z) + " m", Label("Score"));
    }

    [Fact]
    public void TapsAlternateTheSteering()
    {
        Do("play", "tap", "wait 1");
        Assert.True(Plane.x < -3);
        Assert.InRange(Host.player.transform.eulerAngles.z, 25, 30);
        var x = Plane.x;
        Do("tap", "wait 1");
        Assert.True(Plane.x > x + 3);
        Assert.InRange(Host.player.transform.eulerAngles.z, -30, -25);
    }

    [Fact]
    public void ScenesAppearAheadByStageAndPassedOnesGo()
    {
        Do("play", "wait 8");
        // Collects the z of every spawned clone with the given prefab name.
        float[] Scenes(string kind) => Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == kind + "(Clone)").Select(t => t.position.z).ToArray();
        // Stage 1 ends at 4 scenes of 25: scenes made after the plane passed 100 have rocks.
        Assert.All(Scenes("Meadow"), z => Assert.InRange(z, Plane.z - 25, 200));
        Assert.All(Scenes("Rocks"), z => Assert.InRange(z, 225, Plane.z + 125));
        Assert.True(Scenes("Rocks").Max() >= Plane.z + 75);
    }

    [Fact]
    public void EachCoinFlownThroughAddsOne()
    {
        // Money starts at 0 after the cleared prefs, so 2 means two coins in 1.2 s.
        Do("play", "wait 1.2");
        Assert.Equal(2, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void ObstacleEndsTheRunAndTheEndScreenShowsTheNewBest()
    {
        // A best of 100 is set so the later score above 200 replaces it.
        PlayerPrefs.SetInt("BestScore", 100);
        Do("play");
        FlyToCrash();
        Assert.NotNull(GameObject.Find("FX_Explosion_Rubble(Clone)"));
        Assert.True(Shown("SecondChance"));
        Assert.Equal("05", Label("Countdown"));
        // Five seconds runs the "05" countdown out, which moves on to the end screen.
        Do("wait 5");
        Assert.True(Shown("EndGame"));
        Assert.False(Shown("SecondChance"));
        int score = UIManager.GetUiElements("GamePlay")[0].GetComponent<ScoreController>().GetScore();
        Assert.True(score > 200);
        Assert.Equal("Score: " + score + " m", Label("End Score"));
        Assert.Equal(score + " m", Label("End Best"));
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));
    }

    [Fact]
    public void SecondChanceRevivesAheadOnceARun()
    {
        Do("play");
        FlyToCrash();
        var crash = Plane;
        Do("revive");
        // Revival puts the plane 8 units ahead of the crash at height 10, compared to 3 decimal
        // places.
        Assert.Equal(crash.z + 8, Plane.z, 3);
        Assert.Equal(10, Plane.y, 3);
        Assert.True(Shown("321") && Shown("GamePlay") && !Shown("SecondChance"));
        // During the 3 s "321" countdown the plane holds still; it is still at the revive spot at
        // 2.9 s, and the element is gone by 3.1 s.
        Do("wait 2.9");
        Assert.Equal(crash.z + 8, Plane.z, 3);
        Do("wait 0.2");
        Assert.False(Shown("321"));
        // The second crash goes straight to the end screen, so a run gets only one second chance.
        FlyToCrash();
        Assert.True(Plane.z > crash.z + 10);
        Assert.True(Shown("EndGame") && !Shown("SecondChance"));
    }

    [Fact]
    public void RestartFliesFromTheStartAndHomeWaitsAtTheMenu()
    {
        Do("play");
        FlyToCrash();
        Do("wait 5", "restart");
        Assert.True(Shown("GamePlay") && !Shown("EndGame"));
        Assert.Null(GameObject.Find("FX_Explosion_Rubble(Clone)"));
        Assert.Equal(new Vector3(0, 5, 0.5f), Plane);
        Assert.All(Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Meadow(Clone)"), t => Assert.True(t.position.z <= 50));
        FlyToCrash();
        Do("wait 5", "home", "wait 1");
        Assert.True(Shown("StartPanel") && !Shown("EndGame"));
        Assert.Equal(new Vector3(0, 5, 0), Plane);
    }

    [Fact]
    public void ShopBuysWithCoinsOrAnAdAndSelectsPlanes()
    {
        // Plane 2 costs exactly the 100 coins given; plane 6 is marked owned beforehand.
        PlayerPrefs.SetInt("Money", 100);
        PlayerPrefs.SetInt("PlaneOpened_6", 1);
        Do("shop", "buy 2");
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        Assert.True(Host.OnScreen("select 2") && !Host.OnScreen("buy 2"));
        Assert.True(Host.player.Planes[2].activeSelf && !Host.player.Planes[0].activeSelf);
        Do("select 0");
        Assert.True(Host.player.Planes[0].activeSelf && !Host.player.Planes[2].activeSelf);
        Do("swipe -100 0");
        Assert.True(Shown("Page2", "PlaneShop") && !Shown("Page1", "PlaneShop"));
        Assert.True(Host.OnScreen("select 6") && !Host.OnScreen("buy 6"));
        // Money is 0 here, so plane 7 is obtained without coins.
        Do("buy 7");
        Assert.True(Host.OnScreen("select 7"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlaneOpened_7"));
        Do("swipe 100 0");
        Assert.True(Shown("Page1", "PlaneShop") && !Shown("Page2", "PlaneShop"));
    }

    [Fact]
    public void GiftGivesFortyCoinsOnce()
    {
        Do("gift");
        Assert.Equal(40, PlayerPrefs.GetInt("Money"));
        Do("shop", "close");
        Assert.False(Host.OnScreen("gift"));
    }

    [Fact]
    public void FifteenthRoundEndAfterNinetySecondsShowsAnAd()
    {
        // 91 s passes the 90 s mark; 14 round ends show no ad, and the restart from the end screen
        // is the fifteenth.
        Do("wait 91");
        RoundEnds(Object.FindObjectOfType<AdMobManager>(), 14);
        Assert.DoesNotContain("AdStart", output.ToString());
        // The restart command acts from the end screen, so that screen is shown first.
        UIManager.ShowUiElement("EndGame");
        Do("restart");
        Assert.Contains("The ad was successfully shown.", output.ToString());
        Assert.Contains("AdStart RegularFinishAds", output.ToString());
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void OnlyAPaidPurchaseRemovesTheNoAdsButtonAndTheAds()
    {
        // The button alone changes nothing; only GetNoAds, the completed purchase, saves NoAds.
        Do("noads");
        Assert.False(PlayerPrefs.HasKey("NoAds"));
        Assert.True(Host.OnScreen("noads"));
        Object.FindObjectOfType<IAPGetNoAds>().GetNoAds();
        Do("shop", "close", "wait 91");
        Assert.False(Host.OnScreen("noads"));
        // Even past 90 s and at fifteen round ends, no ad starts once NoAds is saved.
        RoundEnds(Object.FindObjectOfType<AdMobManager>(), 15);
        Assert.DoesNotContain("AdStart", output.ToString());
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Do("rate");
        Assert.Contains("Opening https://", output.ToString());
    }

    [Fact]
    public void MusicButtonTurnsTheSoundOffAndOn()
    {
        // Each press toggles the volume between 0 and 1.
        Do("music");
        Assert.Equal(0, AudioListener.volume);
        Do("music");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void TutorialStartsAndGotItHidesItsButtonForGood()
    {
        Do("tutorial");
        Assert.True(Shown("Tutorial") && Shown("GamePlay") && !Shown("StartPanel"));
        Do("gotit", "wait 1");
        Assert.False(Shown("Tutorial"));
        Assert.True(Plane.z > 20);
        // After Got It, the tutorial button stays hidden on later loads.
        Reload();
        Assert.False(Host.OnScreen("tutorial"));
    }

    [Fact]
    public void BackPausesTheFlightButIsUndoneOnTheEndScreen()
    {
        Do("play", "back");
        // While paused, the plane does not move for a full second.
        var z = Plane.z;
        Do("wait 1");
        Assert.True(Shown("Pause"));
        Assert.Equal(z, Plane.z);
        Do("back", "wait 1");
        Assert.True(Plane.z > z + 20);
        FlyToCrash();
        // Pressing back on the end screen must not pause the game or leave the time scale at 0.
        Do("wait 5", "back");
        Assert.False(UIManager.Instance.gamePaused || Shown("Pause"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EnemyAttacksAsThePlanePasses()
    {
        Do("play", "wait 1");
        // Sorted nearest first: after 1 s only the first enemy has started attacking.
        var enemies = Object.FindObjectsOfType<Attacker>().OrderBy(a => a.transform.position.z).ToArray();
        Assert.True(enemies[0].GetComponent<Animator>().GetBool("Attack"));
        Assert.False(enemies[1].GetComponent<Animator>().GetBool("Attack"));
    }

    [Fact]
    public void PlanesCostTheirPriceTooFewCoinsBuyNothingAndOneMarkerShows()
    {
        // 99 coins is one short of plane 2's price, and too few for plane 6.
        PlayerPrefs.SetInt("Money", 99);
        Do("shop", "buy 2", "swipe -100 0", "buy 6");
        Assert.Equal(0, PlayerPrefs.GetInt("PlaneOpened_2") + PlayerPrefs.GetInt("PlaneOpened_6"));
        PlayerPrefs.SetInt("Money", 250);
        Do("buy 6");
        // Plane 6 costs 250, since exactly 250 coins go to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        Assert.Single(UIManager.GetUiElements("PlaneChoosed", "PlaneShop"), e => e.gameObject.activeSelf);
    }

    [Fact]
    public void SkippedAdGivesNoRewardAndClearsTheHandlers()
    {
        // A skipped ad must give neither the gift nor plane 1. If their callbacks stayed attached,
        // the finished ad for plane 3 would also pay them out.
        Advertisement.result = ShowResult.Skipped;
        Do("gift", "shop", "buy 1");
        Advertisement.result = ShowResult.Finished;
        Do("buy 3");
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlaneOpened_1"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlaneOpened_3"));
    }

    [Fact]
    public void WithNoAdReadyTheCrashGoesStraightToTheEndScreen()
    {
        // With ads unsupported, the second-chance panel is skipped.
        Advertisement.isSupported = false;
        Do("play");
        FlyToCrash();
        Assert.True(Shown("EndGame") && !Shown("SecondChance"));
    }

    [Fact]
    public void VerticalOrDiagonalSwipesLeaveTheShopPage()
    {
        // One swipe is mostly vertical and the other an even diagonal; neither turns the page.
        Do("shop", "swipe -30 50", "swipe -50 50");
        Assert.True(Shown("Page1", "PlaneShop") && !Shown("Page2", "PlaneShop"));
    }

    [Fact]
    public void NegativeMoneyIsCorrectedOnLoad()
    {
        // The label shows 0 for a saved negative balance.
        PlayerPrefs.SetInt("Money", -5);
        Reload();
        Assert.Equal("0", Label("Money"));
    }
}
