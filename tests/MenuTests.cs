/*
 * Drives the game through scripted input and checks the main menu, settings, level selection,
 * weapon store, saved progress and the ad reward. HostRun.Play runs a semicolon-separated script
 * of clicks, keys, slides, waits and "show" commands in one run and returns its output, where each
 * "show" writes a block starting "state: ". Isolated keeps a host open, so a test can type more
 * commands and read statics, instances and PlayerPrefs through Get and Call as dynamic values.
 * Runs can start from prefs entries written as tab-separated type, key and value.
 */
using System.IO;
using Xunit;

/// <summary>
/// The menus, saved progress and the ad reward.
/// </summary>
public class MenuTests
{
    [Fact]
    public void MainMenuButtonsAndEscapeByState()
    {
        // Escape goes from the shop back to the map and from the settings page back to the menu.
        // The final show after ExitBtn writes no state block, so the output ends with the quit
        // line and splits into exactly five pieces.
        HostRun r = HostRun.Play("click ShopBtn; show; key escape; show; key escape; click SettingBtn; show; key escape; key escape; show; click ExitBtn; show");
        // Index 0 holds whatever came before the first "state: ", so shows[1] is the first show.
        string[] shows = r.Out.Split("state: ");
        Assert.StartsWith("GAME_SHOP", shows[1]);
        Assert.Contains("ShopTitle: COIN SHOP", shows[1]);
        Assert.StartsWith("GAME_MAP", shows[2]);
        Assert.StartsWith("GAME_SETTING", shows[3]);
        Assert.Contains("MusicToggle SoundToggle SensitivitySlider", shows[3]);
        Assert.StartsWith("GAME_MENU", shows[4]);
        Assert.EndsWith("the game has quit\n", r.Out);
        Assert.Equal(5, shows.Length);
    }

    [Fact]
    public void SettingsToggleSaveAndSlide()
    {
        using (Isolated h = new Isolated())
        {
            // The IntelligentSlider value 0.3 is expected to display as 31, in the colour markup
            // of the label.
            string shown = h.Type("click SettingBtn; click MusicToggle; click SoundToggle; slide SensitivitySlider 0.75; slide IntelligentSlider 0.3; show");
            dynamic menu = h.Get("UIMenuBase", "_instance");
            Assert.Equal("off", (string)menu.MusicToggle.spriteName);
            Assert.Equal("off", (string)menu.SoundToggle.spriteName);
            Assert.False((bool)h.Get("Data", "YinyueKai"));
            Assert.False((bool)h.Get("Data", "ShenyinKai"));
            // The default of 1 makes this fail if the "ismusic" key was never written, not only if
            // it holds 1.
            Assert.Equal(0, (int)h.Call("PlayerPrefs", "GetInt", "ismusic", 1));
            Assert.Contains("Adjust Sensitivity:     0.75", shown);
            Assert.Contains("Terrorist Intelligent:          [00ff00]31[-]", shown);
            // A second click on MusicToggle flips both the sprite and Data.YinyueKai back on.
            h.Type("wait 1; click MusicToggle; wait 0.5");
            Assert.Equal("on", (string)menu.MusicToggle.spriteName);
            Assert.True((bool)h.Get("Data", "YinyueKai"));
        }
    }

    [Fact]
    public void LevelSelectTakesOnlyUnlockedLevelsAndHoldsTheEnemyCount()
    {
        // With CurrentLevel 3 saved, the click on the locked Level5 does not take, and the level
        // that starts shows the Begin1 brief.
        HostRun r = HostRun.Play("click PlayBtn; click Level5; click PlayBtn; wait 1; show", HostRun.Prefs("i\tCurrentLevel\t3"));
        Assert.Contains("Begin1: KILL 1 ENEMIES.", r.Out);
        // NextBtn on map 2 shows the range "Level 11 -- 20". PreBtn goes back before Level3 is
        // picked, whose brief asks for a kill with the M4A1.
        r = HostRun.Play("click PlayBtn; click Map2Btn; click NextBtn; show; click PreBtn; click Level3; click PlayBtn; wait 1; show", HostRun.Prefs("i\tCurrentLevel\t3"));
        Assert.Contains("ModeDescText: Level 11 -- 20", r.Out);
        Assert.Contains("SHOOT 1 WITH M4A1 GUN.", r.Out);
        using (Isolated h = new Isolated())
        {
            // CurrentLevel 2 leaves Level2 open and Level3 locked, so Locks[1] is hidden, Locks[2]
            // is shown and the cursor stays on Levels[1] after the Level3 click.
            h.Call("PlayerPrefs", "SetInt", "CurrentLevel", 2);
            h.Type("click PlayBtn; click Level2; click Level3");
            dynamic page = h.Get("UIMenuBase", "_instance").SelectLevelUI.GetComponent(h.T("LevelSelectControl"));
            Assert.False((bool)page.Locks[1].activeSelf);
            Assert.True((bool)page.Locks[2].activeSelf);
            Assert.Equal(page.Levels[1].transform.localPosition, page.SelectCursor.transform.localPosition);
            // One TReduce shows 2. The hundred TAdd clicks that follow stop at 100, and that value
            // is saved as GCountCustomMode.
            Assert.Contains("EnemyCountText: 2", h.Type("click TReduce; show"));
            for (int i = 0; i < 100; i++) h.Type("click TAdd");
            Assert.Contains("EnemyCountText: 100", h.Type("show"));
            Assert.Equal(100, (int)h.Call("PlayerPrefs", "GetInt", "GCountCustomMode", 0));
            // Substring(7, 9) skips the seven characters of "state: " and takes the nine-character
            // state name.
            Assert.Equal("GAME_MENU", h.Type("click BackBtn; show").Substring(7, 9));
        }
    }

    [Fact]
    public void TheStoreUnlocksWithCoinsAndEquipsTheSelectedWeapon()
    {
        // Without seeded coins the W2 unlock is refused with the shown message.
        Assert.Contains("MessageText: There is not enough coins.", HostRun.Play("click PlayBtn; click WeaponsBtn; click WeaponW2; click UnlockBtn; show").Out);
        using (Isolated h = new Isolated(HostRun.Prefs("i\tcoinCount\t10000")))
        {
            // 10000 coins less the 5000 unlock price leaves the 5000 checked in the third show.
            // After unlocking, the bullet button reads SELECT, and clicking it turns it to
            // SELECTED.
            string store = h.Type("click PlayBtn; click WeaponsBtn; click WeaponW2; show; click UnlockBtn; show; click BuyBullet; show");
            string[] shows = store.Split("state: ");
            Assert.Contains("UnlockPriceText: 5000", shows[1]);
            Assert.Contains("Magazines2: 20/X", shows[2]);
            Assert.Contains("BulletPriceText: SELECT\n", shows[2]);
            Assert.Contains("BulletPriceText: SELECTED", shows[3]);
            Assert.Contains("coins: 5000", shows[3]);
            // Index 1 of the 3D preview guns is the one shown after selecting W2.
            dynamic store3d = h.Get("Show3dGunsCtrl", "instance");
            Assert.True((bool)store3d.guns[1].activeSelf);
            Assert.False((bool)store3d.guns[0].activeSelf);
            Assert.Equal(3, (int)h.Get("Data", "SheSuPinJi")[1]);
            h.Type("click WeaponW1; click BackBtn; click Level1; click PlayBtn; wait 1");
            Assert.Equal(1, (int)h.Get("Data", "ShiYongQiang"));
        }
    }

    [Fact]
    public void ASecondRunStartsWithWhatTheFirstSaved()
    {
        // Both runs share this prefs file, so the second run starts from what the first one wrote.
        string prefs = HostRun.NewPrefs();
        HostRun.Play(HostRun.StartLevel1 + "; wait 1.5; press FireBtn; wait 0.3; release FireBtn; wait 2; click ShopBtn; click SettingsBtn; click SoundToggle; slide SensitivitySlider 0.9; click BackBtn; click Level1; click PlayBtn; wait 1", prefs);
        HostRun r = HostRun.Play("show; click PlayBtn; click Level2; click PlayBtn; wait 1; show", prefs);
        string[] shows = r.Out.Split("state: ");
        // 2026 is 26 above the 2000 coins that a fresh profile holds, as the ad test's 2000 + 150
        // = 2150 shows.
        Assert.Contains("coins: 2026", shows[1]);
        Assert.Contains("Begin2_1: KILL 4 ENEMIES.", shows[2]);
        Assert.Contains("GunClipText: 14/19", shows[2]);
        // The file is read directly to check the saved sound flag and the slider value in their
        // tab-separated form.
        string saved = File.ReadAllText(prefs);
        Assert.Contains("i\tissound\t0", saved);
        Assert.Contains("f\tsensitivityValue\t0.9", saved);
    }

    [Fact]
    public void TheAdRewardAddsCoinsAndSaysSo()
    {
        using (Isolated h = new Isolated())
        {
            // The amount is passed as a string. "150" added to the default 2000 gives 2150, and
            // the message is shown after a short wait.
            h.Get("GameController", "instance").AddPointsByAds("150");
            Assert.Contains("MessageText: Get 150 coins", h.Type("wait 0.1; show"));
            Assert.Equal(2150, (int)h.Call("PlayerPrefs", "GetInt", "coinCount", 0));
        }
    }
}
