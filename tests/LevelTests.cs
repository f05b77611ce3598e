/*
 * Plays level mode either as a separate host process through HostRun or inside an Isolated load
 * context. In process runs, the printed output is split on "state: " and each show block is
 * checked in turn. In the load context, the test sets game statics, calls game methods and
 * broadcasts ad SDK messages by reflection. The tests cover shots and payouts, the briefing and
 * the clock, aiming, the grenade, shop buys, enemy fire and defence, the revive, pause, objectives
 * with level unlocking, and HUD, sound and joystick feedback. HostRun.Play and Isolated both set
 * the random seed to 7 for each run.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// Level mode: a level from its briefing to the game-over screen, and the rules it rests on.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Level 2 is shown twice before okBtn closes its briefing, 2 seconds apart, so a test can
    /// check that the clock does not move during the briefing.
    /// </summary>
    const string StartLevel2 = "click PlayBtn; click Level2; click PlayBtn; wait 1; show; wait 2; show; click okBtn";

    [Fact]
    public void ShootingTheSoldierWinsLevelOneAndOpensTheNext()
    {
        string prefs = HostRun.NewPrefs();
        // The run reloads at 1.5 s, then fires one 0.3 s burst. The four shows fall after the
        // reload, right after the shot, 2 s later, and on level 2's briefing after NextBtn.
        HostRun r = HostRun.Play(HostRun.StartLevel1 + "; wait 1.5; click ReloadBtn; wait 2; show; press FireBtn; wait 0.3; release FireBtn; show; wait 2; show; click NextBtn; wait 1; show", prefs);
        string[] shows = r.Out.Split("state: ");
        Assert.Contains("GunClipText: 15/19", shows[1]);
        // One shot brings the clip from 15 to 14 and pays a 26-coin headshot reward. A 2026 total
        // after that payout means the level began with 2000 coins.
        Assert.Contains("EMsgText: Headshot! +26 coins", shows[2]);
        Assert.Contains("GunClipText: 14/19", shows[2]);
        Assert.Contains("Win: MISSION COMPLETE", shows[3]);
        Assert.Contains("GetCoinText: 26", shows[3]);
        Assert.Contains("coins: 2026", shows[3]);
        Assert.Contains("Begin2_1: KILL 4 ENEMIES.", shows[4]);
        Assert.Contains("Begin2_2: IN 180 SEC COMPLETE THE TASK.", shows[4]);
        // Winning level 1 stores CurrentLevel 2 in this run's own prefs file.
        Assert.Contains("i\tCurrentLevel\t2", File.ReadAllText(prefs));
        Assert.DoesNotContain("Exception", r.Err);
    }

    [Fact]
    public void TheBriefingHoldsTimeAndOkStartsTheClock()
    {
        // The briefing shows both read 03:00. The clock starts only at okBtn, so 5.1 s later it
        // reads 02:55, which is 180 minus 5 seconds.
        HostRun r = HostRun.Play(StartLevel2 + "; wait 5.1; show", HostRun.Unlocked());
        string[] shows = r.Out.Split("state: ");
        Assert.Contains("TimeText: 03:00", shows[1]);
        Assert.Contains("TimeText: 03:00", shows[2]);
        Assert.Contains("TimeText: 02:55", shows[3]);
        using (Isolated h = new Isolated(HostRun.Unlocked()))
        {
            // SendMessage delivers ApplyDamage straight to the first enemy, with no shot fired.
            // The task labels are then expected to read 1/4 and 2/180.
            h.Type(StartLevel2 + "; wait 2.1");
            ((dynamic)((object[])h.Call("GameObject", "FindGameObjectsWithTag", "Gangsters"))[0]).SendMessage("ApplyDamage", false);
            Assert.Contains("label: 1/4\n  label: 2/180", h.Type("show"));
        }
    }

    [Fact]
    public void TurningTheViewMakesTheShotMissAndSquattingSwapsTheButton()
    {
        // The drag turns the view before firing, so the shot uses a bullet (14/19) but kills no
        // one (0/1). Clicking StandBtn then brings SquatBtn back.
        HostRun r = HostRun.Play(HostRun.StartLevel1 + "; wait 1.5; drag 500 240 200 0; press FireBtn; wait 0.3; release FireBtn; wait 1; click StandBtn; show");
        Assert.Contains("KillCountText: 0/1", r.Out);
        Assert.Contains("GunClipText: 14/19", r.Out);
        // The spaces around the name match it as a whole word in the printed button list.
        Assert.Contains(" SquatBtn ", r.Out);
        Assert.DoesNotContain(" StandBtn ", r.Out);
    }

    [Fact]
    public void ABodyShotPaysLessThanAHeadshot()
    {
        // Clicking StandBtn first changes where the same burst lands. The reward is 20 coins
        // instead of the 26 paid for the headshot.
        HostRun r = HostRun.Play(HostRun.StartLevel1 + "; wait 1.5; click StandBtn; wait 0.5; press FireBtn; wait 0.3; release FireBtn; show");
        Assert.Contains("EMsgText: +20 coins", r.Out);
        Assert.Contains("coins: 2020", r.Out);
    }

    [Fact]
    public void TheGrenadeIsBoughtThrownAndItsBlastKills()
    {
        // After the first GrenadeBtn click the clip shows 0 and SwitchBtn appears. After the
        // second click the coins have fallen from 2000 to 1900. The fire burst that follows is
        // expected to win the level within 3 s.
        HostRun r = HostRun.Play(HostRun.StartLevel1 + "; wait 1.5; click GrenadeBtn; wait 1.5; show; click GrenadeBtn; show; press FireBtn; wait 0.3; release FireBtn; wait 3; show");
        string[] shows = r.Out.Split("state: ");
        Assert.Contains(" SwitchBtn ", shows[1]);
        Assert.Contains("GunClipText: 0", shows[1]);
        Assert.Contains("GunClipText: 0", shows[2]);
        Assert.Contains("GrenadeCountText: 500", shows[2]);
        Assert.Contains("coins: 1900", shows[2]);
        Assert.Contains("Win: MISSION COMPLETE", shows[3]);
    }

    [Fact]
    public void ClipsAndMedkitsAreBoughtAndHealingStopsAtFull()
    {
        using (Isolated h = new Isolated())
        {
            h.Type(HostRun.StartLevel1 + "; wait 1.5");
            // At 75 life, one medkit heals to 100/100 and leaves 4. A second click at full life
            // leaves the count at 4.
            h.Set("Player", "CurLifeValue", 75);
            Assert.Contains("BloodVauleText: 100/100", h.Type("click MedicalBtn; show"));
            Assert.Equal(4, (int)h.Get("Data", "YaoXiangShu"));
            Assert.Contains("MedicalCountText: 4", h.Type("click MedicalBtn; show"));
            h.Set("Data", "YaoXiangShu", 0);
            // With no medkits left the click buys them instead, bringing the count to 5 and
            // leaving 1500 coins. ClipBtn then raises the reserve from 19 to 24.
            Assert.Contains("MedicalCountText: 5", h.Type("click MedicalBtn; show"));
            Assert.Equal(1500, (int)h.Get("Data", "JinBiShu"));
            Assert.Contains("GunClipText: 15/24", h.Type("click ClipBtn; show"));
            h.Call("Data", "BaoCunJinbiShu", 250);
            dynamic ui = h.Get("UIGameIn", "instance");
            // After BaoCunJinbiShu(250), the first ClickBuy(5, 100) returns 2 and the second
            // returns 0, and the coin count ends at 50.
            Assert.Equal(2, (int)ui.ClickBuy(5, 100));
            Assert.Equal(0, (int)ui.ClickBuy(5, 100));
            Assert.Equal(50, (int)h.Get("Data", "JinBiShu"));
        }
    }

    [Fact]
    public void EnemiesShootBackAndDamageIsScaledByDefence()
    {
        HostRun r = HostRun.Play(StartLevel2 + "; wait 6; show", HostRun.Unlocked());
        // Six seconds after okBtn on level 2, the third show must no longer read full life, so an
        // enemy has hit the player.
        Assert.DoesNotContain("life: 100", r.Out.Split("state: ")[3]);
        using (Isolated h = new Isolated())
        {
            h.Type(HostRun.StartLevel1);
            dynamic player = h.Player();
            // The same call raises defence further between the two hits. The 15-point hit costs 7
            // life (100 to 93), and the 10-point hit costs 3 (93 to 90).
            h.Call("Data", "BaoCunFangYuLi", 10000);
            player.ApplyDamage(15f);
            Assert.Equal(93, (int)h.Get("Player", "CurLifeValue"));
            h.Call("Data", "BaoCunFangYuLi", 100000);
            player.ApplyDamage(10f);
            Assert.Equal(90, (int)h.Get("Player", "CurLifeValue"));
            dynamic soldier = ((object[])h.Call("GameObject", "FindGameObjectsWithTag", "Gangsters"))[0];
            // A 6 by 3 by 0.5 box at z 8 sits in front of the soldier, which is placed at z 12. A
            // soldier set to Fighting is expected to switch to Chase within 0.2 s, stay in Chase,
            // and move toward smaller z.
            dynamic wall = Activator.CreateInstance(h.T("GameObject"), "Wall");
            wall.transform.position = (dynamic)Activator.CreateInstance(h.T("Vector3"), 0f, 1.5f, 8f);
            wall.AddComponent(h.T("BoxCollider")).size = (dynamic)Activator.CreateInstance(h.T("Vector3"), 6f, 3f, 0.5f);
            soldier.transform.position = (dynamic)Activator.CreateInstance(h.T("Vector3"), 0f, 0f, 12f);
            dynamic enemy = soldier.GetComponent(h.T("Enemy"));
            // "Enemy+EnemyState" is the reflection name for EnemyState nested inside Enemy.
            enemy.gState = (dynamic)Enum.Parse(h.T("Enemy+EnemyState"), "Fighting");
            h.Type("wait 0.2");
            Assert.Equal("Chase", enemy.gState.ToString());
            h.Type("wait 0.01");
            Assert.Equal("Chase", enemy.gState.ToString());
            Assert.True((float)soldier.transform.position.z < 12f);
        }
    }

    [Fact]
    public void DeathOffersOneReviveThenTheLostScreen()
    {
        using (Isolated h = new Isolated())
        {
            h.Type(HostRun.StartLevel1);
            h.Player().ApplyDamage(1000f);
            Assert.Contains("ReviveBtn CloseBtn", h.Type("show"));
            // The broadcast stands in for the ad SDK reporting a watched video, and it restores
            // life to 100. A second death no longer offers the revive and goes straight to MISSION
            // FAILED.
            h.Broadcast("ReviveVideoBack", true);
            Assert.Contains("life: 100", h.Type("wait 1; show"));
            h.Player().ApplyDamage(1000f);
            string after = h.Type("wait 1; show");
            Assert.DoesNotContain("ReviveBtn", after);
            Assert.Contains("Fail: MISSION FAILED", after);
            Assert.Contains("RestartBtn", after);
        }
        // CloseBtn turns down the revive offer, and the lost screen follows.
        HostRun r = HostRun.Play(StartLevel2 + "; wait 30; click CloseBtn; wait 1; show", HostRun.Unlocked());
        Assert.Contains("Fail: MISSION FAILED", r.Out);
        // Running past level 2's 180 s limit ends the game. Only the text after the first
        // GAME_OVER is searched for the revive button.
        r = HostRun.Play(StartLevel2 + "; wait 185; show", HostRun.Unlocked());
        Assert.DoesNotContain("ReviveBtn", r.Out.Split("state: GAME_OVER")[1]);
    }

    [Fact]
    public void PauseStopsPlayUntilResumeAndMenuLeaves()
    {
        HostRun r = HostRun.Play(HostRun.StartLevel1 + "; click PauseBtn; show; click Resume; show; click PauseBtn; click Menu; show");
        string[] shows = r.Out.Split("state: ");
        // StartsWith works here because each block opens with the state name that followed "state:
        // ".
        Assert.StartsWith("GAME_PAUSE", shows[1]);
        Assert.Contains("Resume Menu", shows[1]);
        Assert.StartsWith("GAME_PLAY", shows[2]);
        Assert.StartsWith("GAME_MAP", shows[3]);
    }

    [Fact]
    public void ObjectivesAndTheUnlockedLevel()
    {
        using (Isolated h = new Isolated())
        {
            h.Type(HostRun.StartLevel1);
            dynamic ui = h.Get("UIGameIn", "instance");
            dynamic level = h.Get("UIMenuBase", "_instance").gameLevelDates[0];
            // Requiring a headshot and a grenade kill in level 1's data means that isGameOver
            // stays false until JiShaShu, HeadShotCount and GunKillNums[5] are all set. It turns
            // false again when JiShaShu goes back to 0.
            level.HitHeadNums = 1;
            level.GranadeNums = 1;
            h.Set("Data", "JiShaShu", 1);
            Assert.False((bool)ui.isGameOver());
            h.Set("Data", "HeadShotCount", 1);
            Assert.False((bool)ui.isGameOver());
            h.Get("Data", "GunKillNums")[5] = 1;
            Assert.True((bool)ui.isGameOver());
            h.Set("Data", "JiShaShu", 0);
            Assert.False((bool)ui.isGameOver());
            // With CurrentLevel at 3, finishing selected level 2 leaves it at 3. Restarting with
            // level 3 selected and finishing again raises it to 4.
            h.Call("PlayerPrefs", "SetInt", "CurrentLevel", 3);
            h.Set("UIMenuBase", "CurrentSelectLevel", 2);
            h.Broadcast("showGameOver", true);
            h.Type("wait 1");
            Assert.Equal(3, (int)h.Call("PlayerPrefs", "GetInt", "CurrentLevel", 1));
            h.Set("UIMenuBase", "CurrentSelectLevel", 3);
            h.Type("click RestartBtn; wait 1");
            h.Broadcast("showGameOver", true);
            h.Type("wait 1");
            Assert.Equal(4, (int)h.Call("PlayerPrefs", "GetInt", "CurrentLevel", 1));
        }
    }

    /// <summary>
    /// Returns true if any AudioSource in the scene is playing a clip with this name. Sources
    /// without a clip are skipped.
    /// </summary>
    static bool Playing(Isolated h, string clip)
    {
        foreach (dynamic a in (System.Array)h.T("Object").GetMethod("FindObjectsOfType").MakeGenericMethod(h.T("AudioSource")).Invoke(null, null))
            if (a.clip != null && a.clip.name == clip && a.isPlaying) return true;
        return false;
    }

    [Fact]
    public void ScopeReloadHudMessagesAndSounds()
    {
        using (Isolated h = new Isolated())
        {
            h.Type("wait 0.5");
            // Menu music plays before a level is entered and has stopped 1.5 s into level 1.
            Assert.True(Playing(h, "menu_bgm"));
            h.Type(HostRun.StartLevel1 + "; wait 1.5");
            Assert.False(Playing(h, "menu_bgm"));
            h.Type("click StandBtn");
            Assert.True(Playing(h, "button"));
            h.Type("click SquatBtn; click SlightBtn");
            Assert.True(Playing(h, "switch"));
            Assert.Contains("CameraFovSlider[slider 0.50]", h.Type("wait 0.5; show"));
            // The slider starts at 0.50, and moving it to 0.9 sets the main camera's fov to 38.3,
            // checked to 3 decimals.
            h.Type("slide CameraFovSlider 0.9");
            Assert.Equal(38.3f, (float)h.Get("Camera", "main").fov, 3);
            // After the view is turned, holding d for 0.3 s is expected to play footstep0.
            h.Type("click SlightBtn; wait 0.5; drag 500 240 200 0; hold d; wait 0.3");
            Assert.True(Playing(h, "footstep0"));
            // After this drag, the joystick background's pixelInset.x is 90 and the background is
            // hidden.
            h.Type("letgo d; drag 150 120 30 0");
            dynamic stick = ((dynamic)h.Call("GameObject", "Find", "Joystick")).GetComponent(h.T("JoystickEvent"));
            Assert.Equal(90f, (float)stick.JoystickBgImg.pixelInset.x);
            Assert.False((bool)stick.JoystickBgImg.gameObject.activeSelf);
            // With QiangZiDan[0] set to 1, holding fire plays AK47_shoot. The clip reads 15/18
            // after the release and the 2 s wait.
            h.Get("Data", "QiangZiDan")[0] = 1;
            h.Type("press FireBtn; wait 0.1");
            Assert.True(Playing(h, "AK47_shoot"));
            Assert.Contains("GunClipText: 15/18", h.Type("wait 1.5; release FireBtn; wait 2; show"));
            // At 20 life with no coins and no medkits, the low-life overlay shows, and both buys
            // fail with the not-enough-coins message.
            h.Set("Player", "CurLifeValue", 20);
            h.Call("Data", "BaoCunJinbiShu", 0);
            h.Set("Data", "YaoXiangShu", 0);
            string hud = h.Type("click MedicalBtn; click ClipBtn; show");
            dynamic ui = h.Get("UIGameIn", "instance");
            Assert.True((bool)ui.bloodEndless.activeSelf);
            Assert.Contains("MessageText: There is not enough coins.Price:100", hud);
            Assert.False((bool)ui.showSigns[0].activeSelf);
            // A drag from 310 240 brings up showSigns[0]. A later drag at 150 120 leaves the
            // joystick background hidden again.
            h.Type("drag 310 240 400 0");
            Assert.True((bool)ui.showSigns[0].activeSelf);
            h.Type("drag 150 120 400 0");
            Assert.False((bool)stick.JoystickBgImg.gameObject.activeSelf);
            // With QiangZiDan[0] back at 0, it is expected to stay at 0 through two bursts, the
            // second fired after SlightBtn.
            h.Get("Data", "QiangZiDan")[0] = 0;
            h.Type("press FireBtn; wait 0.1; release FireBtn; click SlightBtn; wait 0.1; press FireBtn; wait 0.1; release FireBtn");
            Assert.Equal(0, (int)h.Get("Data", "QiangZiDan")[0]);
        }
    }
}
