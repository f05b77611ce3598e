// The host's scene, continued: the UI panels, buttons, labels and sliders by the names the scripts use, wired as the scene wires them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    static GameObject Panel(string name, Transform parent, bool active = true)
    {
        // Active unless asked otherwise.
        GameObject p = Obj(name, parent);
        if (!active) p.SetActive(false);
        return p;
    }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel l = Obj(name, parent).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    static UISprite Sprite(string name, Transform parent, string sprite = "")
    {
        UISprite s = Obj(name, parent).AddComponent<UISprite>();
        s.spriteName = sprite;
        return s;
    }

    static GameObject Btn(string name, Transform parent, Action onClick)
    {
        // Built on a sprite, so callers can take a button's UISprite.
        GameObject b = Sprite(name, parent).gameObject;
        b.AddComponent<UIButton>();
        // The action replaces any earlier one for this object; Program runs it after OnClick, and
        // with null a click only sends OnClick.
        if (onClick != null) Clicks[b] = onClick;
        return b;
    }

    static GameObject[] Btns(Transform parent, Action<string> handler, params string[] names)
    {
        GameObject[] list = new GameObject[names.Length];
        // n is copied inside the loop so each lambda passes its own button's name: clicking
        // ShopBtn on the main menu calls MenuBtn("ShopBtn").
        for (int i = 0; i < names.Length; i++) { string n = names[i]; list[i] = Btn(n, parent, () => handler(n)); }
        return list;
    }

    static UISlider Slider(string name, Transform parent, float value, Action onChange)
    {
        UISlider s = Obj(name, parent).AddComponent<UISlider>();
        s.sliderValue = value;
        // This is what the slide command runs after setting the value; Show lists only sliders
        // that have one.
        if (onChange != null) Clicks[s.gameObject] = onChange;
        return s;
    }

    /// <summary>
    /// The main menu is called directly; the other three broadcast the button's name on their own
    /// Messenger channel.
    /// </summary>
    static void MenuBtn(string n) { UIMainMenu.instance.MainMenuBtnClick(n); }
    static void StoreBtn(string n) { Messenger<string>.Broadcast("ResponseStoreBtn", n); }
    static void WeaponBtn(string n) { Messenger<string>.Broadcast("ResponseWeaponsBtn", n); }
    static void OverBtn(string n) { Messenger<string>.Broadcast("ResponseGameOverBtn", n); }

    static void BuildUI()
    {
        Transform root = Obj("UIRoot").transform;
        GameObject uiCam = Obj("UICamera", root);
        Camera uiCamera = uiCam.AddComponent<Camera>();
        uiCamera.orthographic = true;
        // An orthographic size of half the screen height makes the view one screen height tall,
        // one unit per pixel vertically.
        uiCamera.orthographicSize = Screen.height / 2f;
        uiCam.AddComponent<UICamera>();

        // Main menu.
        UIMainMenu mainMenu = Obj("MainMenu", root).AddComponent<UIMainMenu>();
        mainMenu.MainMenuUI = Panel("MainMenuUI", root);
        Label("Title", mainMenu.MainMenuUI.transform, "SNIPER");
        Btns(mainMenu.MainMenuUI.transform, MenuBtn, "PlayBtn", "ShopBtn", "SettingBtn", "ExitBtn");
        mainMenu.TutorialPanel = Panel("TutorialPanel", root, false);

        // Menu base: top bar, level page holder, weapon store, settings, coin shop.
        UIMenuBase mb = Obj("MenuBase", root).AddComponent<UIMenuBase>();
        mb.MenuBaseUI = Panel("MenuBaseUI", root, false);
        Transform bar = mb.MenuBaseUI.transform;
        mb.CoinsCount = Label("CoinsCount", bar);
        // BackBtn's sprite isn't kept; the other four tabs' sprites go to the menu base.
        GameObject[] top = Btns(bar, StoreBtn, "BackBtn", "MapBtn", "CoinsBtn", "SettingsBtn", "WeaponsBtn");
        mb.mapbt = top[1].GetComponent<UISprite>(); mb.coinsbt = top[2].GetComponent<UISprite>();
        mb.settingbt = top[3].GetComponent<UISprite>(); mb.weaponsbt = top[4].GetComponent<UISprite>();
        mb.SelectLevelUI = Panel("SelectLevelUI", bar, false);
        mb.LevelShow = Obj("LevelShow", mb.SelectLevelUI.transform).transform;
        mb.CustomSetShow = Obj("CustomSetShow", mb.SelectLevelUI.transform);
        mb.SelectWeaponUI = Panel("SelectWeaponUI", bar, false);
        mb.ShopUI = Panel("ShopUI", bar, false);
        Label("ShopTitle", mb.ShopUI.transform, "COIN SHOP");
        mb.SettingUI = Panel("SettingUI", bar, false);
        Transform set = mb.SettingUI.transform;
        // These lambdas look up UIMenuBase._instance when clicked, not now.
        mb.MusicToggle = Btn("MusicToggle", set, () => UIMenuBase._instance.MusicToggleClick()).GetComponent<UISprite>();
        mb.SoundToggle = Btn("SoundToggle", set, () => UIMenuBase._instance.SoundToggleClick()).GetComponent<UISprite>();
        // Sensitivity starts at 0.5, the intelligence slider at 0.
        mb.SensitivitySlider = Slider("SensitivitySlider", set, 0.5f, () => UIMenuBase._instance.OnSensitivity());
        mb.SensitivityVauleText = Label("SensitivityVauleText", set);
        mb.IntelligentSlider = Slider("IntelligentSlider", set, 0f, () => UIMenuBase._instance.OnIntelligent());
        mb.IntelligentText = Label("IntelligentText", set);
        mb.MapSkybox = new Material();

        // Level select: map tabs, pages, modes, the custom enemy count, the level grid.
        UIMapSelect ms = Obj("MapSelect", root).AddComponent<UIMapSelect>();
        ms.mapsel = ms.gameObject.AddComponent<MapSelect>();
        ms.MapUI = Panel("MapUI", root, false);
        ms.LevelUI = Panel("LevelUI", root, false);
        Transform lu = ms.LevelUI.transform;
        GameObject[] maps = Btns(lu, StoreBtn, "Map1Btn", "Map2Btn", "Map3Btn", "Map4Btn");
        mb.MapPositions = Array.ConvertAll(maps, m => m.GetComponent<UISprite>());
        // Map tabs go at x = 100, 250, 400, 550 on y = 400.
        for (int i = 0; i < 4; i++) maps[i].transform.localPosition = new Vector3(100 + 150 * i, 400, 0);
        mb.MapSelectedIcon = Obj("MapSelectedIcon", lu);
        GameObject[] pages = Btns(lu, StoreBtn, "PreBtn", "NextBtn", "PlayBtn", "TAdd", "TReduce");
        mb.PreButton = pages[0].GetComponent<UISprite>(); mb.NextButton = pages[1].GetComponent<UISprite>();
        Action<string> mapBtn = n => UIMapSelect._instance.MapUIBtnClick(n);
        Btns(lu, mapBtn, "LevelModeBtn", "ChallangeModeBtn");
        mb.ModeDescText = Label("ModeDescText", lu);
        // Shows the custom enemy count Data holds when the UI is built.
        mb.EnemyCountText = Label("EnemyCountText", lu, "" + Data.ZiDingYiMoShi_DiRenShu);
        ms.LevelMode = Panel("LevelMode", root, false);
        LevelSelectControl lsc = mb.SelectLevelUI.AddComponent<LevelSelectControl>();
        // Ten level slots, each a button with a number label, a LEVEL label and a lock.
        lsc.Nums = new UILabel[10]; lsc.Levels = new GameObject[10]; lsc.Levels_label = new UILabel[10]; lsc.Locks = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            lsc.Levels[i] = Btn("Level" + (i + 1), ms.LevelMode.transform, null);
            string n = "Level" + (i + 1);
            // Each slot's own copy of n sends Level1 to Level10 to StoreBtn.
            Clicks[lsc.Levels[i]] = () => StoreBtn(n);
            // Slots sit 80 apart on y = 200, from x = 0 to 720.
            lsc.Levels[i].transform.localPosition = new Vector3(80 * i, 200, 0);
            lsc.Nums[i] = Label("Num", lsc.Levels[i].transform);
            lsc.Levels_label[i] = Label("LevelLabel", lsc.Levels[i].transform, "LEVEL");
            lsc.Locks[i] = Obj("Lock", lsc.Levels[i].transform);
        }
        lsc.SelectCursor = Obj("SelectCursor", ms.LevelMode.transform);

        // BuildWeaponStore needs SelectWeaponUI set above, and BuildGameOver looks up GameInUI, so
        // BuildGameIn must run before it.
        BuildWeaponStore(mb);
        BuildGameIn(root, uiCamera);
        BuildGameOver(root);

        UIGamePause pause = Obj("Pause", root).AddComponent<UIGamePause>();
        // The pause panel is built active.
        pause.PauseUIObj = Panel("PauseUI", root);
        Btns(pause.PauseUIObj.transform, n => UIGamePause.instance.PauseUIBtnClick(n), "Resume", "Menu");

        ShowMessageInfo info = Obj("Messages", root).AddComponent<ShowMessageInfo>();
        info.MessageText = Off(Label("MessageText", root).gameObject).GetComponent<UILabel>();

        UIGameInMsg msg = Obj("GameInMsg", root).AddComponent<UIGameInMsg>();
        // No change action, so slide runs nothing for it and show leaves it out.
        msg.EBloodSlider = Off(Slider("EnemyBlood", root, 1f, null).gameObject).GetComponent<UISlider>();
        msg.WaveText = Off(Label("WaveText", root).gameObject).GetComponent<UILabel>();
        msg.EMsgText = Off(Label("EMsgText", root).gameObject).GetComponent<UILabel>();

        JoystickEvent je = Obj("Joystick", root).AddComponent<JoystickEvent>();
        je.CanShotLayerMask = ShotMask;
        GameObject bg = Off(Obj("JoystickBg", root, tag: "GUI"));
        je.JoystickBgImg = bg.AddComponent<GUITexture>();
        // Both joystick insets center on (100, 100): 40 + 120/2 and 75 + 50/2.
        je.JoystickBgImg.pixelInset = new Rect(40, 40, 120, 120);
        GameObject knob = Off(Obj("JoystickKnob", root, tag: "GUI"));
        je.JoyStickImg = knob.AddComponent<GUITexture>();
        je.JoyStickImg.pixelInset = new Rect(75, 75, 50, 50);
        je.JoystickS = knob.AddComponent<Joystick>();
        // Needs BuildController to have run; controller and joystick event share one Joystick.
        controller.JoystickS = je.JoystickS;
        // The level data and map prefabs go onto the menu base last.
        BuildMaps(mb);
    }

    static void BuildWeaponStore(UIMenuBase mb)
    {
        Transform w = mb.SelectWeaponUI.transform;
        // w.parent.parent is the UI root, since SelectWeaponUI sits under MenuBaseUI.
        UIWeaponStore store = Obj("WeaponStore", w.parent.parent).AddComponent<UIWeaponStore>();
        store.WeaponObjects = new GameObject[6];
        store.GunBulletTexts = new UILabel[5];
        store.WeaponLocks = new GameObject[5];
        for (int i = 0; i < 6; i++)
        {
            // Slots 0-4 are buttons WeaponW1 to WeaponW5 broadcasting their own name; slot 5 is a
            // plain object without label or lock. They stack down from y = 400 in steps of 50.
            store.WeaponObjects[i] = i < 5 ? Btns(w, WeaponBtn, "WeaponW" + (i + 1))[0] : Obj("WeaponW6", w);
            store.WeaponObjects[i].transform.localPosition = new Vector3(100, 400 - 50 * i, 0);
            if (i == 5) continue;
            store.GunBulletTexts[i] = Label("Magazines" + (i + 1), store.WeaponObjects[i].transform);
            store.WeaponLocks[i] = Obj("Lock" + (i + 1), store.WeaponObjects[i].transform);
        }
        store.BulletPriceShow = Obj("BulletPriceShow", w);
        // BuyBullet and UnlockBtn use the same weapons channel as the slots.
        Btns(store.BulletPriceShow.transform, WeaponBtn, "BuyBullet");
        store.BulletPriceText = Label("BulletPriceText", w);
        store.UnlockPriceShow = Obj("UnlockPriceShow", w);
        Btns(store.UnlockPriceShow.transform, WeaponBtn, "UnlockBtn");
        store.UnlockPriceText = Label("UnlockPriceText", w);
        store.SelectedIcon = Obj("SelectedIcon", w);
        store.DMGStars = new GameObject[5];
        store.FRateStars = new GameObject[5];
        for (int i = 0; i < 5; i++) { store.DMGStars[i] = Obj("DamageStar" + (i + 1), w); store.FRateStars[i] = Obj("FireRateStar" + (i + 1), w); }
        store.CoinIcon = Sprite("CoinIcon", w);
        store.CoinsText = Label("StoreCoins", w);
        store.lead = Btn("lead", w, null).GetComponent<UIButton>();
        Show3dGunsCtrl guns3d = Obj("Guns3D").AddComponent<Show3dGunsCtrl>();
        guns3d.guns = new GameObject[5];
        // The 3D gun models hang under a root outside the UI, all inactive; Data.QiangMing needs
        // at least five names here.
        for (int i = 0; i < 5; i++) guns3d.guns[i] = Off(Obj("Model" + Data.QiangMing[i], guns3d.transform));
    }

    /// <summary>
    /// Looks up UIGameIn.instance at click time and passes the button's own name.
    /// </summary>
    static GameObject HudBtn(string name, Transform parent) { return Btn(name, parent, () => UIGameIn.instance.GameInBtnClick(name)); }

    static GameObject MgrBtn(string name, Transform parent, GameInButtonMgr.ButtonFunction f)
    {
        // No Clicks entry: what it does comes from GameInButtonMgr's function, and it starts
        // hidden.
        GameObject b = Btn(name, parent, null);
        b.AddComponent<GameInButtonMgr>().function = f;
        return Off(b);
    }

    static GameObject Row(string name, Transform parent, params string[] labels)
    {
        GameObject row = Obj(name, parent);
        foreach (string l in labels) Label(l, row.transform);
        return row;
    }

    static void BuildGameIn(Transform root, Camera uiCamera)
    {
        UIGameIn gi = Obj("GameIn", root).AddComponent<UIGameIn>();
        gi.uiCamera = uiCamera;
        gi.GameInUI = Panel("GameInUI", root, false);
        Transform hud = gi.GameInUI.transform;
        // The FOV slider starts hidden; its BG and Thumb get UI-layer boxes at (770, 240), 300 and
        // 40 tall.
        gi.CameraFovSlider = Off(Slider("CameraFovSlider", hud, 0.5f, () => UIGameIn.instance.DoCameraFovS()).gameObject).GetComponent<UISlider>();
        foreach (string part in new[] { "BG", "Thumb" })
        {
            GameObject g = Sprite(part, gi.CameraFovSlider.transform).gameObject;
            g.transform.localPosition = new Vector3(770, 240, 0);
            Box(g, Vector3.zero, new Vector3(40, part == "BG" ? 300 : 40, 1), UILayer);
        }
        gi.PauseBtn = HudBtn("PauseBtn", hud);
        gi.SwitchBtn = HudBtn("SwitchBtn", hud);
        gi.SquatBtn = HudBtn("SquatBtn", hud);
        gi.StandBtn = HudBtn("StandBtn", hud);
        gi.ReloadBtn = HudBtn("ReloadBtn", hud);
        gi.jumpBtn = HudBtn("JumpBtn", hud);
        GameObject sight = HudBtn("SlightBtn", hud), clip = HudBtn("ClipBtn", hud), med = HudBtn("MedicalBtn", hud), gren = HudBtn("GrenadeBtn", hud);
        // Fire has no Clicks entry and is handled by FireBtnEvent, so press and release reach it
        // through OnPress.
        GameObject fire = Btn("FireBtn", hud, null);
        fire.AddComponent<FireBtnEvent>();
        gi.FireBtn = fire.GetComponent<UIButton>();
        // GameInButtons holds ten buttons without Fire; buttonObj holds nine objects starting with
        // Fire and without Pause or Switch.
        gi.GameInButtons = Array.ConvertAll(new[] { gi.PauseBtn, gi.SwitchBtn, gi.SquatBtn, gi.StandBtn, gi.ReloadBtn, gi.jumpBtn, sight, clip, med, gren }, b => b.GetComponent<UIButton>());
        gi.buttonObj = new[] { fire, gi.ReloadBtn, gi.jumpBtn, sight, clip, med, gren, gi.SquatBtn, gi.StandBtn };
        gi.MedicalSprite = med.GetComponent<UISprite>();
        gi.ClipSprite = clip.GetComponent<UISprite>();
        gi.GrenadeSprite = gren.GetComponent<UISprite>();
        gi.GunClipText = Label("GunClipText", hud);
        gi.MedicalCountText = Label("MedicalCountText", hud);
        gi.CoinCountText = Label("CoinCountText", hud);
        gi.BloodSlider = Slider("BloodSlider", hud, 1f, null);
        gi.BloodVauleText = Label("BloodVauleText", hud);
        gi.GrenadeCountText = Label("GrenadeCountText", hud);
        gi.KillCountText = Label("KillCountText", hud);
        gi.TimeText = Label("TimeText", hud);
        gi.UserHeadShot = Label("UserHeadShot", hud);
        Sprite("HeadShotIcon", hud, "baotou").gameObject.AddComponent<TweenScalePanel1>();
        // The headshot and +1 popups start hidden.
        gi.HeadShot = Off(Label("HeadShot", hud, "HEADSHOT!").gameObject);
        gi.addone = Off(Label("addone", hud, "+1").gameObject);
        gi.SimpleTutorial = Panel("SimpleTutorial", hud, false);
        gi.MiniMap = Obj("MiniMap", hud);
        gi.kGFMapSystem = Obj("KGFMapSystem", gi.MiniMap.transform).AddComponent<KGFMapSystem>();
        gi.mineHand = MgrBtn("MineHandBtn", hud, GameInButtonMgr.ButtonFunction.SwitchMine);
        Sprite("sprite", gi.mineHand.transform, "cs3");
        Sprite("handsprite", gi.mineHand.transform, "hand");
        gi.btPutMineHand = MgrBtn("PutMineBtn", hud, GameInButtonMgr.ButtonFunction.PutMine);
        gi.MineDesmantle = Off(Slider("MineProgress", hud, 0f, null).gameObject);
        gi.mineTips = Off(Label("mineTips", hud, "HOLD THE BUTTON TO PLANT THE MINE").gameObject);
        gi.BlackBg = Sprite("BlackBg", hud).gameObject;
        gi.BlackBg.AddComponent<TweenAlpha>();
        // ForsakenUI holds a single object.
        gi.ForsakenUI = new[] { Obj("ChallengeOnly", hud) };
        gi.btPickUpGun = MgrBtn("PickUpGunBtn", hud, GameInButtonMgr.ButtonFunction.SwitchGun);
        Label("GunName", gi.btPickUpGun.transform);
        gi.Tips = MgrBtn("TipBtn", hud, GameInButtonMgr.ButtonFunction.Tip);
        gi.pnTips = MgrBtn("TipsPanel", hud, GameInButtonMgr.ButtonFunction.pnTip);
        Label("TipsText", gi.pnTips.transform, "SHOOT THE WATER TANK TO PUT OUT THE FIRE");
        gi.TimeDownHostages = Panel("TimeDownHostages", hud, false);
        gi.TimeUilabel = Label("TimeUilabel", gi.TimeDownHostages.transform);
        gi.bloodEndless = Off(Obj("LowHealth", hud));
        gi.showSigns = new GameObject[10];
        // Ten enemy markers, all active.
        for (int i = 0; i < 10; i++) gi.showSigns[i] = Sprite("EnemyMark" + i, hud, "mark").gameObject;

        gi.TaskPn = new GameObject[5];
        // Each of the five task panels holds a sprite, label2 and label.
        for (int i = 0; i < 5; i++)
        {
            gi.TaskPn[i] = Obj("Task" + i, hud);
            Sprite("sprite", gi.TaskPn[i].transform);
            Label("label2", gi.TaskPn[i].transform);
            Label("label", gi.TaskPn[i].transform);
        }
        gi.Ranking = Obj("Ranking", hud);
        gi.rankings = new GameObject[10];
        // Ten rows with name and KillCount labels; the lead row adds id and Kill labels and a
        // sprite.
        for (int i = 0; i < 10; i++) gi.rankings[i] = Row("Rank" + i, gi.Ranking.transform, "name", "KillCount");
        gi.LeadRank = Row("LeadRank", gi.Ranking.transform, "name", "KillCount", "id", "Kill");
        Sprite("sprite", gi.LeadRank.transform);

        gi.GameBeginUI = Panel("GameBeginUI", root, false);
        Transform brief = gi.GameBeginUI.transform;
        // okBtn goes to the same handler as the HUD buttons.
        Btn("okBtn", brief, () => UIGameIn.instance.GameInBtnClick("okBtn"));
        gi.Begin1 = Label("Begin1", Obj("Begin1Panel", brief).transform);
        // Begin1 is one label; Begin2 to Begin6 are arrays of 2 to 6 labels.
        gi.Begin2 = Briefing(brief, 2); gi.Begin3 = Briefing(brief, 3); gi.Begin4 = Briefing(brief, 4);
        gi.Begin5 = Briefing(brief, 5); gi.Begin6 = Briefing(brief, 6);

        ShowRevive revive = Panel("RevivePanel", root, false).AddComponent<ShowRevive>();
        Label("ReviveText", revive.transform, "WATCH A VIDEO TO REVIVE?");
        // The handler reaches the panel through UIGameIn.instance.ReviveUI, assigned just below,
        // before any click can run.
        Btns(revive.transform, n => UIGameIn.instance.ReviveUI.ReviveBtnClick(n), "ReviveBtn", "CloseBtn");
        gi.ReviveUI = revive;
    }

    static UILabel[] Briefing(Transform parent, int n)
    {
        Transform panel = Obj("Begin" + n + "Panel", parent).transform;
        UILabel[] rows = new UILabel[n];
        // Label i of briefing n is named Begin{n}_{i+1}: briefing 3 gives Begin3_1, Begin3_2,
        // Begin3_3.
        for (int i = 0; i < n; i++) rows[i] = Label("Begin" + n + "_" + (i + 1), panel);
        return rows;
    }

    static void BuildGameOver(Transform root)
    {
        UIGameOver go = Obj("GameOver", root).AddComponent<UIGameOver>();
        go.GameOverUI = Panel("GameOverUI", root, false);
        Transform p = go.GameOverUI.transform;
        GameObject[] b = Btns(p, OverBtn, "NextBtn", "RestartBtn", "ShopBtn");
        // ShopBtn isn't kept in a field.
        go.NextBtnObj = b[0]; go.RestartBtnObj = b[1];
        go.winTexture = Label("Win", p, "MISSION COMPLETE").gameObject;
        go.failTexture = Label("Fail", p, "MISSION FAILED").gameObject;
        go.LevelText = Label("LevelText", Obj("LevelRow", p).transform);
        go.GetScoreText = Label("GetScoreText", Obj("ScoreRow", p).transform);
        go.KillCount = Label("KillCount", p);
        go.HeadShotCount = Label("HeadShotCount", p);
        go.GetCoinText = Label("GetCoinText", p);
        // The four count labels get WordCountAnimation; LevelText doesn't.
        foreach (UILabel l in new[] { go.GetScoreText, go.KillCount, go.HeadShotCount, go.GetCoinText }) l.gameObject.AddComponent<WordCountAnimation>();
        // Transform.Find looks among children by name, so GameInUI must already be a child of root
        // and MiniMap a child of it; BuildGameIn creates both.
        go.GameInUI = root.Find("GameInUI").gameObject;
        go.KGFMap = go.GameInUI.transform.Find("MiniMap").gameObject;
    }
}
