/*
 * Drives the game through Host.Play with typed lines and checks the printed screens and the stored
 * prefs. The constructor clears the static state that outlives a scene, before each test. Play
 * returns each screen as its items split on " | ": screen 0 is the first scene, and screen n is
 * the one after the nth line. Prefs left by one Play call, or set between calls, carry into the
 * next call.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests of this one class run one at a time, each from clean state.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before each one; objects and
    /// coroutines need no clearing, because Play's first frame drops them when it loads the scene.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AdManager.reviveVideoWatched = false;
        Application.quit = false;
    }

    // Plays the typed lines through the host; each printed screen comes back as what it shows.
    static string[][] Play(string lines, string scene = "Menu")
    {
        var output = new StringWriter();
        Host.Play(new StringReader(lines), output, scene);
        return output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(screen => screen.Split(" | ")).ToArray();
    }

    static string[] Locks(string[] screen) => screen.Where(item => item.StartsWith("Lock")).ToArray();

    [Fact]
    public void OpeningTheMenuStoresDefaultsAndShowsTheLocks()
    {
        // An empty script yields only the opening screen.
        var menu = Play("")[0];
        Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("LevelLock", -1), PlayerPrefs.GetInt("Coins", -1)));
        Assert.Contains("txtCoins: 0", menu);
        // Lock0 is laid out inactive, so a fresh menu shows Lock1 to Lock9.
        Assert.Equal(Enumerable.Range(1, 9).Select(i => "Lock" + i), Locks(menu));
        Assert.Contains("moreGamesPointer", menu);

        PlayerPrefs.SetInt("LevelLock", 3);
        PlayerPrefs.SetInt("moreGamesStatus", 1);
        menu = Play("")[0];
        // Range(4, 6) gives Lock4 to Lock9, so with LevelLock 3 the locks up to 3 are expected to
        // be hidden.
        Assert.Equal(Enumerable.Range(4, 6).Select(i => "Lock" + i), Locks(menu));
        Assert.DoesNotContain("moreGamesPointer", menu);
    }

    [Fact]
    public void PlayStartsLevelZeroTheFirstTimeThenOpensTheLevelDialog()
    {
        // Screen 1 already shows GamePlay's briefing, because Step keeps running frames while a
        // load is queued.
        Assert.Contains("Instructions: You just have knife find the enemy and kill him.", Play("BtnPlay\n")[1]);
        Assert.Equal(1, GameData.getFirstTimeStatus());
        var screen = Play("BtnPlay\n")[1];
        Assert.Contains("LevelDialog", screen);
        Assert.DoesNotContain("MenuDialog", screen);
    }

    [Fact]
    public void ChoosingALevelSpendsFuelOnAnOpenLevelOnly()
    {
        PlayerPrefs.SetInt("LevelLock", 2);
        var screens = Play("BtnLevel 3\nBtnLevel 2\n");
        // Item 0 of each screen holds scene and fuel: the locked level leaves both unchanged, and
        // the open one costs one fuel.
        Assert.Equal("Menu Fuel 10", screens[1][0]);
        Assert.Equal("GamePlay Fuel 9", screens[2][0]);
        Assert.Contains("Level2", screens[2]);

        // FirstTime is set, so BtnPlay is expected to open the level dialog rather than start
        // level 0.
        PlayerPrefs.SetInt("FirstTime", 1);
        PlayerPrefs.SetInt("Fuel", 0);
        screens = Play("BtnPlay\nBtnLevel 0\nBtnLBack\n");
        Assert.Contains("RefillDialog", screens[2]);
        Assert.Contains("MenuDialog", screens[3]);
        Assert.DoesNotContain("LevelDialog", screens[3]);
    }

    [Fact]
    public void SettingsHideTheirPointerAndStoreTheSound()
    {
        var screens = Play("BtnSettings\nBtnBack\nSoundOn\n");
        Assert.Contains("SettingsDialog", screens[1]);
        Assert.DoesNotContain("settingPointer", screens[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("settingStatus"));
        Assert.Contains("MenuDialog", screens[2]);
        Assert.DoesNotContain("SettingsDialog", screens[2]);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Play("SoundOff\n");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void RatingGivesFiftyCoinsTheFirstTimeOnly()
    {
        // Screen 2 follows the second rating, which is expected to add nothing.
        Assert.Contains("txtCoins: 50", Play("onRateUsYes\nonRateUsYes\n")[2]);
        Assert.StartsWith("market://details?id=", Application.openedURL);
        Play("BtnRateUs\n");
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.openedURL);
    }

    [Fact]
    public void MoreGamesHidesItsPointer()
    {
        Assert.DoesNotContain("moreGamesPointer", Play("moreGames\n")[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("moreGamesStatus"));
    }

    [Fact]
    public void RefillingFromTheMenu()
    {
        PlayerPrefs.SetInt("Fuel", 0);
        // Screens 1 to 5 follow the five lines; the last line is blank and only runs a frame, so
        // screen 5 is checked one frame after RefillEngery.
        var screens = Play("BtnLevel 0\nRefillBack\nBtnLevel 0\nRefillEngery\n\n");
        Assert.DoesNotContain("RefillDialog", screens[2]);
        Assert.Contains("RefillDialog", screens[3]);
        Assert.Equal("Menu Fuel 10", screens[5][0]);
        Assert.DoesNotContain("RefillDialog", screens[5]);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        // Quit stops the loop before BtnPlay is read, leaving the opening screen and the one after
        // Quit.
        Assert.Equal(2, Play("Quit\nBtnPlay\n").Length);
    }

    [Fact]
    public void StartingALevelShowsItsBriefingUntilDone()
    {
        PlayerPrefs.SetInt("Level", 3);
        var screens = Play("BtnDone\n", "GamePlay");
        Assert.Equal(new[] { "Level3" }, screens[0].Where(item => item.StartsWith("Level")));
        Assert.Contains("Instructions: Now you have a machine gun switch you weapon and kill the enemies.", screens[0]);
        // The scene name sits inside item 0, "GamePlay Fuel 10", so this checks only for the
        // GamePlay object.
        Assert.DoesNotContain("GamePlay", screens[0]);
        Assert.Contains("GamePlay", screens[1]);
        var game = Object.FindObjectOfType<GameManager>();
        Assert.Equal(game.InstPoints[3].position, game.PlayerHealth.transform.position);
        // Only Level3 is active, so only its two markers can be found; both are expected to be
        // enabled.
        Assert.Equal(2, Object.FindObjectsOfType<MapMarker>().Count(marker => marker.enabled));
    }

    [Fact]
    public void HealthBarFollowsHitPoints()
    {
        // Taking 50 from 100 hit points leaves a fill of 0.5; screen 2 follows the hit.
        Assert.Contains("HealthBar: 0.5", Play("BtnDone\nhit 50\n", "GamePlay")[2]);
    }

    [Fact]
    public void KillingEveryEnemyCompletesTheLevelAfterASecond()
    {
        // Each level has two enemies, so two kills empty the registry; screen 2 follows the second
        // kill, and screen 3 follows the ten frames of "wait 1".
        var screens = Play("kill\nkill\nwait 1\n", "GamePlay");
        Assert.DoesNotContain("LCDialog", screens[2]);
        Assert.Contains("LCDialog", screens[3]);
    }

    [Fact]
    public void LevelLockOnlyRisesAndNotPastSix()
    {
        // Each tuple holds the level played, LevelLock before, and LevelLock expected after:
        // winning level 2 with lock 1 stores 3, a higher lock stays, and level 6 stays at 6.
        foreach (var (level, levelLock, stored) in new[] { (2, 1, 3), (2, 5, 5), (6, 6, 6) })
        {
            PlayerPrefs.SetInt("Level", level);
            PlayerPrefs.SetInt("LevelLock", levelLock);
            Play("kill\nkill\nwait 1\n", "GamePlay");
            Assert.Equal(stored, PlayerPrefs.GetInt("LevelLock"));
        }
    }

    [Fact]
    public void LosingAllHitPointsEndsTheGameAfterASecond()
    {
        // "wait" counts frames, so it ends even though the time scale is expected to drop to 0.
        var screens = Play("hit 100\nwait 1\n", "GamePlay");
        Assert.DoesNotContain("GODialog", screens[1]);
        Assert.Contains("GODialog", screens[2]);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseAndResume()
    {
        var screens = Play("BtnDone\nBtnPause\nBtnResume\n", "GamePlay");
        Assert.Contains("PauseDialog", screens[2]);
        Assert.DoesNotContain("GamePlay", screens[2]);
        Assert.DoesNotContain("PauseDialog", screens[3]);
        Assert.Contains("GamePlay", screens[3]);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void BackToTheMenu()
    {
        // Screen 3 follows BtnMenu, and its first item begins with the scene name.
        Assert.StartsWith("Menu ", Play("hit 100\nwait 1\nBtnMenu\n", "GamePlay")[3][0]);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartCostsOneFuel()
    {
        var screen = Play("BtnDone\nBtnRestart\n", "GamePlay")[2];
        Assert.Equal("GamePlay Fuel 9", screen[0]);
        Assert.Contains("MissionDetails", screen);
        PlayerPrefs.SetInt("Fuel", 0);
        // With no fuel, a restart is expected to open the refill dialog; screen 1 follows it.
        Assert.Contains("RefillDialog", Play("BtnRestart\n", "GamePlay")[1]);
    }

    [Fact]
    public void NextLevelCostsOneFuel()
    {
        // Level defaults to 0, so the next level shown is Level1.
        var screen = Play("BtnNext\n", "GamePlay")[1];
        Assert.Equal("GamePlay Fuel 9", screen[0]);
        Assert.Contains("Level1", screen);
        PlayerPrefs.SetInt("Fuel", 0);
        Assert.Contains("RefillDialog", Play("BtnNext\n", "GamePlay")[1]);
    }

    [Fact]
    public void RefillingInTheGame()
    {
        PlayerPrefs.SetInt("Fuel", 0);
        var screens = Play("BtnNext\nBtnBack\nBtnNext\nBtnRefill\n", "GamePlay");
        Assert.DoesNotContain("RefillDialog", screens[2]);
        Assert.Contains("RefillDialog", screens[3]);
        Assert.Equal("GamePlay Fuel 10", screens[4][0]);
        Assert.DoesNotContain("RefillDialog", screens[4]);
    }

    [Fact]
    public void DraggingOnTheAimPadAims()
    {
        // The first two touches land on the aim pad (x 640 to 1280), so screen 2 is expected to
        // show the drag from (1000, 300) to (1040, 320). The last two land on the move pad, and
        // the aim pad, left with no finger, is expected to give zero.
        var screens = Play("touch 1000 300\ntouch 1040 320\ntouch 100 300\ntouch 140 320\n", "GamePlay");
        Assert.Equal("aimdir (40, 20)", screens[2].Last());
        Assert.Equal("aimdir (0, 0)", screens[4].Last());
    }
}
