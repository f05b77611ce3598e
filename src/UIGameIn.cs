/*
 * Drives the in-game HUD. It turns button presses, which arrive as object names, into changes on
 * the static Data and Player state, and it redraws the labels from that state. Start sets the
 * static instance and subscribes to Messenger events. ShowPlayUI(true) then opens the HUD and
 * starts the ShowGameTime coroutine, which writes the elapsed whole seconds into TimeCount. Update
 * reads TimeCount to end the game on time limits, and it also switches the minimap, scope slider,
 * tutorial locks and enemy markers every frame. Level-mode tasks come from the GameLevelData entry
 * at UIMenuBase.CurrentSelectLevel - 1; InitGameBegin builds them for the briefing and Refresh
 * rebuilds them for the side panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏内界面创建类 
/// </summary>
public class UIGameIn : MonoBehaviour
{
    #region 界面游戏内对象
    /// <summary>
    /// Root object of the HUD. Update checks whether it is active before it changes the tutorial
    /// locks, the minimap and the Custom-mode ranking.
    /// </summary>
    public GameObject GameInUI;
    /// <summary>
    /// Its value runs from 0 to 1 and is mapped to the camera field of view. Update shows it only
    /// while Player.isSight is true.
    /// </summary>
    public UISlider CameraFovSlider;
    /// <summary>
    /// 暂停按钮对象
    /// </summary>
    public GameObject PauseBtn;
    /// <summary>
    /// 武器切换按钮对象
    /// </summary>
    public GameObject SwitchBtn;
    /// <summary>
    /// 蹲下按钮对象
    /// </summary>
    public GameObject SquatBtn;
    /// <summary>
    /// 起立按钮对象
    /// </summary>
    public GameObject StandBtn;
    /// <summary>
    /// 装弹按钮对象
    /// </summary>
    public GameObject ReloadBtn;
    /// <summary>
    /// Shown once, at tutorial index 4. HideSimpleTutorial hides it again 5 seconds later.
    /// </summary>
    public GameObject SimpleTutorial;
    /// <summary>
    /// 当前弹夹子弹数Label
    /// </summary>
    public UILabel GunClipText;
    /// <summary>
    /// 医箱数量Label
    /// </summary>
    public UILabel MedicalCountText;
    /// <summary>
    /// 金币数量Label
    /// </summary>
    public UILabel CoinCountText;
    /// <summary>
    /// 生命值Slider
    /// </summary>
    public UISlider BloodSlider;
    /// <summary>
    /// 当前生命值Label
    /// </summary>
    public UILabel BloodVauleText;
    /// <summary>
    /// 手雷数量Label
    /// </summary>
    public UILabel GrenadeCountText;
    /// <summary>
    /// 杀敌数量Label
    /// </summary>
    public UILabel KillCountText;
    /// <summary>
    /// 医箱SP
    /// </summary>
    public UISprite MedicalSprite;
    /// <summary>
    /// 弹夹SP
    /// </summary>
    public UISprite ClipSprite;
    /// <summary>
    /// 手雷SP
    /// </summary>
    public UISprite GrenadeSprite;
    /// <summary>
    /// 时间Label
    /// </summary>
    public UILabel TimeText;
    #endregion

    /// <summary>
    /// 摄像机原始视角
    /// </summary>
    private float startCameraFovV;
    /// <summary>
    /// 角色
    /// </summary>
    Player player;
    /// <summary>
    /// 上一时间的点
    /// </summary>
    float timeTemp;
    /// <summary>
    /// Time.time of the last weapon switch that went through. SwitchBtn ignores presses that come
    /// less than 1 second after it.
    /// </summary>
    float switchWeaponTime;
    /// <summary>
    /// Time.time when StartShowTime last ran. ShowGameTime measures elapsed seconds from this
    /// point.
    /// </summary>
    float playGameTime;

    /// <summary>
    /// 实例化游戏内界面对象
    /// </summary>
    public static UIGameIn instance;

    /// <summary>
    /// Reassigned from UIMenuBase before each use, so it always refers to the level selected at
    /// that moment.
    /// </summary>
    private GameLevelData levelData;
    public GameObject MiniMap;
    public KGFMapSystem kGFMapSystem;
    /// <summary>
    /// Set true when the level has at most one gun kind, or after SwitchGun picks up a gun. Several
    /// handlers read it to decide whether SwitchBtn stays hidden.
    /// </summary>
    private bool gunsBtnOFFAndON;
    /// <summary>
    /// Head-shot count that last started the scale tween. Keeping it means the tween plays once per
    /// new head shot, not on every refresh.
    /// </summary>
    private int HeadShotTemp;
    public GameObject jumpBtn;
    public static bool isAutoShoot;
    public GameObject mineHand;
    public GameObject btPutMineHand;
    public GameObject BlackBg;
    /// <summary>
    /// Briefing sentences filled in order by InitGameBegin. It has room for ten, and at most six
    /// are used.
    /// </summary>
    private string[] taskList;
    /// <summary>
    /// Number of briefing tasks in InitGameBegin. Refresh reuses it as the number of goals still
    /// unfinished.
    /// </summary>
    private int TaskNums;
    /// <summary>
    /// Time of the last click sound during mine placement. PressMine compares it with DeTime.
    /// </summary>
    private float invokeTime;
    /// <summary>
    /// True only on the first held frame after the mine animation starts. It makes the first sound
    /// wait 1.4 seconds.
    /// </summary>
    private bool firstinvoke;
    /// <summary>
    /// Gap before the next placement sound: 1.4 seconds before the first one, then 0.5 seconds.
    /// </summary>
    private float DeTime;
    /// <summary>
    /// Shown or hidden as a group by InitForsakenUI, depending on the mode.
    /// </summary>
    public GameObject[] ForsakenUI;
    public GameObject mineTips;
    /// <summary>
    /// One-shot guard for the time-based game-over broadcast. It is cleared after the broadcast so
    /// the event fires once.
    /// </summary>
    public bool i = true;
    /// <summary>
    /// NewGameInit sets it to 0 on pick-up levels, and SwitchGun increments it on each pickup.
    /// </summary>
    private int CurrentGunId = -1;

    /// <summary>
    /// 程序启动时进行初始化
    /// </summary>
    void Start()
    {
        // Other scripts reach this HUD through instance, so it holds its previous value (null on
        // first load) until Start runs.
        instance = this;
        // Indexed by GameLevelData.GunName values, with the same 13 slots as Data.GunKillNums. It
        // must exist before NewGameInit places pick-up guns in it.
        InstanceGuns = new GameObject[13];
        // ShowPlayUI opens or closes the HUD; "updatePlayData" asks UpdateGameInData to redraw the
        // labels.
        Messenger<bool>.AddListener("ShowPlay", ShowPlayUI);
        Messenger.AddListener("updatePlayData", UpdateGameInData);

        // Baseline for DoCameraFovS, which only reacts once the slider moves at least 0.05 away
        // from it.
        startCameraFovV = CameraFovSlider.sliderValue;
        // Linear map from the slider to the view angle. 0 gives ZuiXiaoShiJiao, 1 gives
        // ZuiDaShiJiao, and for example 0.5 between 30 and 70 gives 50.
        Data.ShiJiao = CameraFovSlider.sliderValue * (Data.ZuiDaShiJiao - Data.ZuiXiaoShiJiao) + Data.ZuiXiaoShiJiao;

        // 监听复活界面显示
        Messenger.AddListener("ShowRevive", this.ShowRevive);
        // 监听复活界面看视频返回
        Messenger<bool>.AddListener("ReviveVideoBack", ReviveVideoBack);

        // Enemy markers start hidden. ShowHideEnemyBy2D turns them on per frame.
        for (int i = 0; i < showSigns.Length; i++)
        {
            // Every marker starts hidden, so none shows before the first frame that positions it.
            showSigns[i].SetActive(false);
        }
    }

    /// <summary>
    /// 每点击一次购买按钮进行的设置
    /// </summary>
    /// <param name="count"></param>
    /// <param name="price"></param>
    public int ClickBuy(int count, int price)
    {
        // Full cost of the requested count. For example, 5 items at 20 coins each cost 100.
        int totalprice = count * price;
        // Enough coins: the whole count is bought, the balance is saved through BaoCunJinbiShu,
        // and a "+5/-100 coins" style message is broadcast.
        if (Data.JinBiShu >= totalprice)
        {
            // 已经足够购买指定数量
            Data.BaoCunJinbiShu(Data.JinBiShu - totalprice);
            Messenger<string>.Broadcast("showKillEnemyMsg", "+" + count + "/-" + totalprice + " coins");
            return count;
        }
        else
        {
            // 购买数量不足，余钱能购买的数量
            int remaincount = Data.JinBiShu / price;

            // Integer division floors the affordable count. With 70 coins and a price of 20, three
            // items are bought for 60 and 10 coins remain.
            if (remaincount > 0)
            {
                Data.BaoCunJinbiShu(Data.JinBiShu - remaincount * price);
                Messenger<string>.Broadcast("showKillEnemyMsg", "+" + remaincount + "/-" + remaincount * price + " coins");
                return remaincount;
            }
            else
            {
                // Nothing is bought. Callers see 0 and leave their stock unchanged.
                Messenger<string>.Broadcast("showMsg", "There is not enough coins.Price:" + price);
                return 0;
            }
        }
    }

    /// <summary>
    /// Moves under 0.05 are ignored. Otherwise the angle is slider * 37 + ZuiXiaoShiJiao, so 0.5
    /// gives ZuiXiaoShiJiao + 18.5, and this value is applied to the main camera.
    /// </summary>
    public void DoCameraFovS()
    {
        if (Mathf.Abs(startCameraFovV - CameraFovSlider.sliderValue) >= 0.05f)
        {
            Data.ShiJiao = CameraFovSlider.sliderValue * 37 + Data.ZuiXiaoShiJiao;
            startCameraFovV = CameraFovSlider.sliderValue;
            Camera.mainCamera.fov = Data.ShiJiao;
        }
    }

    /// <summary>
    /// 游戏内界面按钮点击处理
    /// </summary>
    /// <param name="btnname">点击的按钮对象名</param>
    public void GameInBtnClick(string btnname)
    {
        // Dispatches on the clicked object's name with a case-sensitive Equals. Scene button names
        // must match these strings exactly, and a name that matches none does nothing.
        if ("ReloadBtn".Equals(btnname))
        {
            // Only raises a static flag; Player reads it and does the reload.
            Player.isPressedReload = true;

            #region 指引
            // Each tutorial step advances only when the index equals that step, so repeated
            // presses cannot skip ahead. The new index is saved under "TUTORIAL" in PlayerPrefs.
            if (TutorialManager.TutorialIndex == 7)
            {
                TutorialManager.TutorialIndex++;
                PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);

            }
            #endregion
        }
        else if ("JumpBtn".Equals(btnname))
        {
            Player.isPressedJump = true;
        }
        else if ("SlightBtn".Equals(btnname))
        {
            Player.isPressedSight = true;
            // Only weapons 0 to 4 change the squat and reload buttons here. Any other weapon
            // leaves them as they are.
            if (Data.ShiYongQiang <= 4 && Data.ShiYongQiang >= 0)
            {
                if (Player.isSight)
                {
                    // The "_Player" object is looked up lazily and cached in player for later
                    // clicks.
                    if (player == null)
                        player = GameObject.Find("_Player").GetComponent<Player>();

                    // In sight mode the squat button follows IsSquat and the reload button shows
                    // only while standing.
                    SquatBtn.SetActive(player.IsSquat);
                    ReloadBtn.SetActive(!player.IsSquat);
                }
                else
                {
                    SquatBtn.SetActive(false);
                    ReloadBtn.SetActive(false);
                }
            }
        }

        else if ("PauseBtn".Equals(btnname))
        {
            // Shows an ad, then opens the pause screen through a zero-delay Invoke. ShowPauseDelay
            // opens it only if the state is still GAME_PLAY.
            RiseSdk.Instance.ShowAd("custom");          
            HomeKey.handAd = true;
            Invoke("ShowPauseDelay", 0f);
        }
        else if ("SquatBtn".Equals(btnname))
        {
            // The squat button hides itself, shows the stand button, then calls DoNoHide on the
            // player.
            SquatBtn.SetActive(false);
            StandBtn.SetActive(true);

            if (player == null)
                player = GameObject.Find("_Player").GetComponent<Player>();
            if (player != null)
            {
                player.DoNoHide();
            }
        }
        else if ("StandBtn".Equals(btnname))
        {
            // The reverse of the squat branch: the squat button shows again and DoHide is called.
            SquatBtn.SetActive(true);
            StandBtn.SetActive(false);

            if (player == null)
                player = GameObject.Find("_Player").GetComponent<Player>();
            if (player != null)
            {
                player.DoHide();
            }

        }
        else if ("SwitchBtn".Equals(btnname))
        {
            // Ignored within 1 second of the last switch and after game over.
            if (Time.time - switchWeaponTime > 1f && Player.isGameOver == false)
            {
                if (Data.MoShi == Data.Mode.Level)
                {
                    // On a Level with a single gun kind and no picked-up gun (GunExpId -1),
                    // SwitchBtn is hidden.
                    levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
                    if (gunsBtnOFFAndON == true && Data.GunExpId == -1)
                    {
                        SwitchBtn.SetActive(false);
                    }
                }
                switchWeaponTime = Time.time;
                SquatBtn.SetActive(false);
                StandBtn.SetActive(true);

                // Weapons 0 to 4 switch to the grenade, and weapon 5 switches to
                // DangQianJuJiQiang. Any other weapon only restarts the 1-second wait and
                // refreshes the HUD.
                if (Data.ShiYongQiang <= 4 && Data.ShiYongQiang >= 0)
                {
                    Messenger<int>.Broadcast("switchWeapon", (int)GameLevelData.GunName.Grenade);
                }
                else if (Data.ShiYongQiang == 5)
                {
                    Messenger<int>.Broadcast("switchWeapon", Data.DangQianJuJiQiang);
                }
                UpdateGameInData();


            }
        }
        else if ("ClipBtn".Equals(btnname))
        {
            // Buys up to 5 at the current weapon's ZidanJiage price and adds the bought count to
            // that weapon's DanHeShangXian.
            int buycount = ClickBuy(5, Data.ZidanJiage[Data.ShiYongQiang]);
            if (buycount != 0)
            {
                Data.BaoCunZiDanJia(Data.ShiYongQiang, Data.DanHeShangXian[Data.ShiYongQiang] + buycount);
                UpdateGameInData();
            }
        }
        else if ("MedicalBtn".Equals(btnname))
        {
            // With a medkit in stock, heals unless health is already 100 or more. With none, tries
            // to buy up to 5.
            if (Data.YaoXiangShu > 0)
            {
                if (Player.CurLifeValue >= 100)
                {
                    return;
                }

                #region 指引
                if (TutorialManager.TutorialIndex == 8)
                {
                    TutorialManager.TutorialIndex++;
                    PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
                }
                #endregion
                AudioManager.instance.DrinkMedkitSound();
                // Adds 40 and caps the result at 100. For example, 75 becomes 115, which is capped
                // to 100.
                Player.CurLifeValue += 40;

                if (Player.CurLifeValue > 100)
                    Player.CurLifeValue = 100;
                // The assignment inside the call decrements YaoXiangShu first and then saves the
                // new value.
                Data.BaoCunYaoXiang(Data.YaoXiangShu = Data.YaoXiangShu - 1);
            }
            else
            {
                int buycount = ClickBuy(5, Data.YaoXiangJiage);
                if (buycount != 0)
                {
                    Data.BaoCunYaoXiang(Data.YaoXiangShu + buycount);
                }
            }
            UpdateGameInData();
        }
        else if ("okBtn".Equals(btnname))//GameBeginOkBtn按钮点击
        {
            // Closes the briefing. Hostage levels arm the hostage trigger, and the time scale goes
            // back to 1 after ShowPlayUI froze it.
            if (UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].HostageRescue)
            {
                HostageMgr._instance.isCanTrigger = true;
            }
            GameBeginUI.SetActive(false);
            #region 指引
            if (TutorialManager.TutorialIndex == 3)
            {
                TutorialManager.TutorialIndex++;
                PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
            }
            #endregion
            Time.timeScale = 1f;
        }
        else if ("GrenadeBtn".Equals(btnname))
        {
            // The first press switches to the grenade. Pressing again while the grenade is held
            // buys one through ClickBuy.
            if (Data.ShiYongQiang != (int)GameLevelData.GunName.Grenade)
            {
                Messenger<int>.Broadcast("switchWeapon", (int)GameLevelData.GunName.Grenade);
                UpdateGameInData();
                #region 指引
                if (TutorialManager.TutorialIndex == 13)
                {
                    TutorialManager.TutorialIndex++;
                    PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
                }
                #endregion

                // Single-gun levels hide SwitchBtn, so it is shown here to let the player switch
                // back from the grenade.
                if (gunsBtnOFFAndON == true)
                {
                    SwitchBtn.SetActive(true);
                }

            }
            else
            {
                int buycount = ClickBuy(1, Data.ZidanJiage[(int)GameLevelData.GunName.Grenade]);
                if (buycount != 0)
                {
                    Data.BaoCunZiDanJia((int)GameLevelData.GunName.Grenade, Data.DanHeShangXian[(int)GameLevelData.GunName.Grenade] + buycount);
                    UpdateGameInData();
                }
            }
        }
    }

    //显示主界面按钮点击处理
    public void ShowPlayUI(bool bShow)
    {
        // True opens the HUD in play state, false only hides the root object.
        if (bShow)
        {
            // Saves the current LingMinDu and DiRenZhiLi values again as play starts.
            Data.BaoCunLingMinDu(Data.LingMinDu);
            Data.BaoCunDiRenZhiLi(Data.DiRenZhiLi);
            Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
            GameInUI.SetActive(true);
            SquatBtn.SetActive(false);
            StandBtn.SetActive(true);
            // Custom mode has no briefing: the ranking shows, the timer starts and the briefing
            // labels are hidden.
            if (Data.MoShi == Data.Mode.Custom)
            {
                Ranking.SetActive(true);
                StartShowTime();

                SwitchBtn.gameObject.SetActive(true);

                HideBeginSprite();
            }
            else
            {
                Ranking.SetActive(false);
                InitGameBegin();
                GameBeginUI.SetActive(true);
                StartShowTime();
                // Level mode freezes time until okBtn closes the briefing.
                Time.timeScale = 0f;
                // Counts the gun kinds marked 1 in levelData.guns. For example, {1,0,1} gives 2,
                // so SwitchBtn is shown and gunsBtnOFFAndON is false.
                int gunKindSum = 0;
                levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
                for (int i = 0; i < levelData.guns.Length; i++)
                {
                    if (levelData.guns[i] == 1)
                        gunKindSum += 1;
                }
                if (gunKindSum <= 1)
                {
                    SwitchBtn.gameObject.SetActive(false);
                    gunsBtnOFFAndON = true;
                }
                else
                {
                    SwitchBtn.gameObject.SetActive(true);
                    gunsBtnOFFAndON = false;
                }
            }
        }
        else
        {
            GameInUI.SetActive(false);
        }
    }

    void Update()
    {
        // In hostage levels, while the countdown object is hidden, HostagesTime keeps resetting to
        // now. The 20-second countdown in ShowGameTime therefore starts when TimeDownHostages
        // becomes active.
        if(Data.YouxiZhuangTai == Data.GState.GAME_PLAY && Data.MoShi==Data.Mode.Level&&UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].HostageRescue)
        {
            if(TimeDownHostages.activeSelf)
            {
                TimeUilabel.text = HostagesTimeLeft + " SEC TO SAVE THIS HOSTAGE!";
            }
           else
            {
                HostagesTime = Time.time;
            }
        }
        // Set by FireGoOut. Each frame the spawned particle systems are checked. Once
        // "Waterfall_Emitter_1" has stopped, the fire object is hidden, showGameOver(true) is
        // broadcast and polling ends.
        if (toUpdate)
        {
            if (ps != null)
            {
                foreach (ParticleSystem p in ps)
                {
                    if (p != null)
                    {
                        if (p.name.Equals("Waterfall_Emitter_1") && p.isStopped)
                        {
                            toUpdate = false;
                            HostageMgr._instance._fireObj.SetActive(false);
                            Messenger<bool>.Broadcast("showGameOver", true);
                        }
                    }
                }
            }
           
        }


        // While the put-mine button is shown, PressMine runs every frame with the isPressMine
        // flag.
        if (btPutMineHand.activeSelf)
        {
            PressMine(isPressMine);
        }
        ShowHideEnemyBy2D();

        #region 指引 显示简单介绍按钮
        if (GameInUI.activeSelf && !GameBeginUI.activeSelf)
        {
            // Shows the simple tutorial once: descCount is saved as 1 and every button is disabled
            // until HideSimpleTutorial runs 5 seconds later.
            if (TutorialManager.TutorialIndex == 4 && Data.descCount < 1)
            {
                Data.saveDescCount(Data.descCount + 1);
                SimpleTutorial.SetActive(true);
                for (int k = 0; k < GameInButtons.Length; k++)
                {
                    GameInButtons[k].isEnabled = false;
                    FireBtn.isEnabled = false;
                }
                Invoke("HideSimpleTutorial", 5f);

            }
            else
            {
                if (SimpleTutorial.activeSelf == false)
                    SimpleTutorial.SetActive(false);
            }
        }
        if (GameInUI.activeInHierarchy && Data.MoShi == Data.Mode.Level)
        {
            // In Level mode, tutorial indexes 4, 5, 11 and 14 lock every HUD button and the fire
            // button. Any other index unlocks them, and this is reapplied every frame.
            if (TutorialManager.TutorialIndex == 5 || TutorialManager.TutorialIndex == 11 || TutorialManager.TutorialIndex == 14 || TutorialManager.TutorialIndex == 4)
            {
                for (int k = 0; k < GameInButtons.Length; k++)
                {
                    GameInButtons[k].isEnabled = false;
                    FireBtn.isEnabled = false;
                }
            }
            else
            {
                for (int k = 0; k < GameInButtons.Length; k++)
                {
                    GameInButtons[k].isEnabled = true;
                    FireBtn.isEnabled = true;
                }
            }
        }


        #endregion
        if (GameInUI.activeInHierarchy)
        {
            // The minimap is hidden during the briefing, at game over, and during the Level-mode
            // tutorial (index below 16).
            if (GameBeginUI.activeSelf || UIGameOver._instance.GameOverUI.activeSelf || (TutorialManager.TutorialIndex < 16 && Data.MoShi == Data.Mode.Level))
            {
                // Hidden here; while the Level tutorial is below step 16 and the player is alive,
                // the tutorial panel is reopened if it was closed.
                kGFMapSystem.gameObject.SetActive(false);
                if (TutorialManager.TutorialIndex < 16 && Data.MoShi == Data.Mode.Level && Player.CurLifeValue > 0 && UIMainMenu.instance.TutorialPanel.activeSelf == false)
                {
                    UIMainMenu.instance.TutorialPanel.SetActive(true);
                }
            }
            else
            {
                kGFMapSystem.gameObject.SetActive(true);
            }
        }
        else
        {
            kGFMapSystem.gameObject.SetActive(false);
        }
        // In Custom mode the ranking yields its place to the scope slider while the slider is
        // shown.
        if (Data.MoShi == Data.Mode.Custom && GameInUI.activeInHierarchy && !UIGameOver._instance.GameOverUI.activeSelf && !GameBeginUI.activeSelf)
        {
            if (CameraFovSlider.gameObject.activeSelf)
                Ranking.SetActive(false);
            else
                Ranking.SetActive(true);
        }
        #region 按时间结束
        // Level mode ends on its level time limit. Custom mode ends once TimeCount passes
        // RenWuXianShi, but not while level select is open. The flag i lets game over fire only
        // once.
        if (Data.MoShi == Data.Mode.Level && !UIGameOver._instance.GameOverUI.activeSelf)
        {
            // Level mode checks the time limit only after at least one second has passed.
            if (TimeCount > 0)
            {
                UseTimeToOverGame();
            }
        }
        else if(Data.MoShi == Data.Mode.Custom && !UIGameOver._instance.GameOverUI.activeSelf&&TimeCount>Data.RenWuXianShi&&!UIMenuBase._instance.SelectLevelUI.activeSelf&&i)
        {
            // Custom mode ends once TimeCount passes RenWuXianShi; false is passed to
            // showGameOver.
            Messenger<bool>.Broadcast("showGameOver", false);
            i = false;
        }
        #endregion
        // Entering sight shows the FOV slider and hides switch and pause. Leaving sight hides the
        // slider, shows pause, and shows SwitchBtn again, in Level mode only if the level has more
        // than one gun kind.
        if (Data.YouxiZhuangTai == Data.GState.GAME_PLAY)
        {
            if (Player.isSight && !CameraFovSlider.gameObject.active)
            {
                CameraFovSlider.gameObject.SetActive(true);

                SwitchBtn.gameObject.SetActive(false);
                PauseBtn.gameObject.SetActive(false);
            }
            else if (!Player.isSight && CameraFovSlider.gameObject.active)
            {
                if (Data.MoShi == Data.Mode.Level)
                {
                    int gunKindSum = 0;
                    levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
                    CameraFovSlider.gameObject.SetActive(false);
                    for (int k = 0; k < levelData.guns.Length; k++)
                    {
                        if (levelData.guns[k] == 1)
                            gunKindSum += 1;
                    }
                    if (gunKindSum <= 1)
                    {
                        SwitchBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        SwitchBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    CameraFovSlider.gameObject.SetActive(false);
                    SwitchBtn.gameObject.SetActive(true);
                }

                PauseBtn.gameObject.SetActive(true);
            }

            // The medical sprite and the current ammo sprite (grenade or clip) blink while their
            // counts are zero or below.
            SpriteColorBlink(MedicalSprite, Data.YaoXiangShu);

            if (Data.ShiYongQiang == (int)GameLevelData.GunName.Grenade)
                SpriteColorBlink(GrenadeSprite, Data.DanHeShangXian[Data.ShiYongQiang]);
            else
                SpriteColorBlink(ClipSprite, Data.DanHeShangXian[Data.ShiYongQiang]);
        }

    }
    //剧情模式按时间结束
    private void UseTimeToOverGame()
    {
        // A Times value of 0 means no limit. Otherwise the game ends when TimeCount reaches Times,
        // for example after 120 seconds on a 120 limit, and i lets this happen once.
        if (UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times != 0 && UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times <= TimeCount&&i)
        {
            Messenger<bool>.Broadcast("showGameOver", false);
            i = false;
        }
    }
    /// <summary>
    /// Whole seconds since StartShowTime, written every frame by ShowGameTime. Update,
    /// UseTimeToOverGame and Refresh read it.
    /// </summary>
    public int TimeCount=0;
    /// <summary>
    /// Redraws every HUD label from Data and Player. It runs on "updatePlayData" and after button
    /// actions that change stock.
    /// </summary>
    public void UpdateGameInData()
    {
        // The low-health overlay shows below 30.
        if(Player.CurLifeValue<30)
        {
            bloodEndless.SetActive(true);
        }
        else
        {
            bloodEndless.SetActive(false);
        }
        if (Data.ShiYongQiang == (int)GameLevelData.GunName.Grenade)
        {
            GunClipText.text = "" + 0;
        }
        else
        {
            // Shows the current weapon's QiangZiDan over its DanHeShangXian. The grenade shows 0
            // here, and its count goes to GrenadeCountText instead.
            GunClipText.text = "" + Data.QiangZiDan[Data.ShiYongQiang] + "/" + Data.DanHeShangXian[Data.ShiYongQiang];
        }

        

        MedicalCountText.text = "" + Data.YaoXiangShu;
        CoinCountText.text = "" + Data.JinBiShu;
        // Health from 0 to 100 becomes a slider value from 0 to 1, so 65 gives 0.65.
        BloodSlider.sliderValue = Player.CurLifeValue * 0.01f;
        BloodVauleText.text = "" + Player.CurLifeValue + "/100";
        // Total grenades are DanHeShangXian * YiheZidanShu + QiangZiDan for the grenade slot. For
        // example, 2 * 3 + 1 = 7.
        GrenadeCountText.text = "" + (Data.DanHeShangXian[(int)GameLevelData.GunName.Grenade] * Data.YiheZidanShu[(int)GameLevelData.GunName.Grenade] + Data.QiangZiDan[(int)GameLevelData.GunName.Grenade]);

        if (Data.MoShi == Data.Mode.Custom)
        {
            // Custom mode shows the wave's kills against CustomWaveShu. Level mode below shows
            // JiShaShu against RenWuJiShaShu.
            KillCountText.text = "" + Data.CustomWaveJiShaShu + "/" + Data.CustomWaveShu;
            // The head-shot tween plays only when the count changed and is not zero. Otherwise
            // only the label is rewritten.
            if (HeadShotTemp != Data.HeadShotCount && Data.HeadShotCount != 0)
            {
                UserHeadShot.text = "" + Data.HeadShotCount;
                TweenScalePanel1.instance.ScaleSprite();
                HeadShotTemp = Data.HeadShotCount;
            }
            else
            {
                UserHeadShot.text = "" + Data.HeadShotCount;
            }
        }
        else
        {
            KillCountText.text = "" + Data.JiShaShu + "/" + Data.RenWuJiShaShu;
            if (HeadShotTemp != Data.HeadShotCount && Data.HeadShotCount != 0)
            {
                UserHeadShot.text = "" + Data.HeadShotCount;
                if (TweenScalePanel1.instance != null)
                    TweenScalePanel1.instance.ScaleSprite();
                HeadShotTemp = Data.HeadShotCount;
            }
            else
            {
                UserHeadShot.text = "" + Data.HeadShotCount;
            }
        }

    }

    /// <summary>
    /// Invoked 5 seconds after the simple tutorial appears. It moves step 4 on to 5, saves it, and
    /// re-enables the buttons locked by Update.
    /// </summary>
    public void HideSimpleTutorial()
    {
        SimpleTutorial.SetActive(false);
        if (TutorialManager.TutorialIndex == 4)
        {
            TutorialManager.TutorialIndex++;
            PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
        }

        for (int i = 0; i < GameInButtons.Length; i++)
        {
            GameInButtons[i].isEnabled = true;
            FireBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// Forsaken UI is hidden in Level mode and shown in every other mode.
    /// </summary>
    public void InitForsakenUI()
    {
        if (Data.MoShi == Data.Mode.Level)
        {
            for (int i = 0; i < ForsakenUI.Length; i++)
            {
                ForsakenUI[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < ForsakenUI.Length; i++)
            {
                ForsakenUI[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Toggles between white and red at most every 0.5 seconds while count is zero or below.
    /// timeTemp is shared by every caller, so the first zero-count call in a half-second window
    /// takes the toggle. A positive count leaves the color as it is.
    /// </summary>
    public void SpriteColorBlink(UISprite ss, int count)
    {
        if (count <= 0)
        {
            if (Time.time - timeTemp > 0.5f)
            {
                timeTemp = Time.time;
                if (ss.color == Color.white)
                {
                    ss.color = Color.red;
                }
                else
                {
                    ss.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame, including while the time scale is 0. Time.time is scaled, so elapsed time
    /// stops during the frozen briefing.
    /// </summary>
    private System.Collections.IEnumerator ShowGameTime()
    {
        int time = 0;
        float nextBeep=10f;
        while (true)
        {
            // Elapsed time is truncated to whole seconds. For example, 12.9 seconds becomes 12.
            time = (int)(Time.time - playGameTime);
            TimeCount = time;
            if(UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].HostageRescue)
            {
                if(TimeDownHostages.activeSelf)
                {
                    // The hostage countdown counts 20 seconds from HostagesTime, which Update
                    // holds at now until the countdown object shows.
                    HostagesTimeLeft = 20 - (int)(Time.time - HostagesTime);
                }
                // Broadcasts a failed game over and hides the countdown, so the check cannot fire
                // again.
                if(HostagesTimeLeft<=0&&TimeDownHostages.activeSelf)
                {
                    Messenger<bool>.Broadcast("showGameOver", false);
                    TimeDownHostages.SetActive(false);
                }
            }
            // Levels with a limit show the remaining time as mm:ss. For example, Times 90 with 25
            // seconds elapsed leaves 65, shown as "01:05". Other cases show elapsed time.
            if (Data.MoShi == Data.Mode.Level && UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times > 0)
            {
                CountDown = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].Times;
                int  CountDownTime = CountDown - time;
                // nextBeep starts at 10 and drops after each beep. Each of the last 10..0
                // seconds therefore beeps once.
                if (CountDownTime <= 10 && CountDownTime == nextBeep &&CountDownTime>=0)

                {
                    // Steps nextBeep down after each beep, so no second inside the last ten
                    // repeats its beep.
                    nextBeep--; AudioManager.instance.TimeDownAudio();
                }
                TimeText.text = string.Format("{0:00}:{1:00}", (CountDown - time) / 60, (CountDown - time) % 60);
                yield return null;
            }
            else
            {
                // Elapsed time: 125 seconds shows as "02:05".
                TimeText.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
                yield return null;
            }
        }
    }
    /// <summary>
    /// Resets the base time and restarts the coroutine. Stopping by the same string name keeps only
    /// one timer running.
    /// </summary>
    public void StartShowTime()
    {
        playGameTime = Time.time;
        StopCoroutine("ShowGameTime");
        StartCoroutine("ShowGameTime");
    }
    /// <summary>
    /// Level time limit copied from Times on each timer tick.
    /// </summary>
    private int CountDown;
    /// <summary>
    /// Begin1 to Begin6 are briefing label sets for 1 to 6 tasks. Each label's parent object is
    /// what gets shown or hidden.
    /// </summary>
    public UILabel Begin1;
    public UILabel[] Begin2;
    public UILabel[] Begin3;
    public UILabel[] Begin4;
    public UILabel[] Begin5;
    public UILabel[] Begin6;
    /// <summary>
    /// Hides every briefing layout and all five task panels. InitGameBegin and Refresh call it
    /// first and then show only what they need.
    /// </summary>
    public void HideBeginSprite()
    {
        Begin1.transform.parent.gameObject.SetActive(false);
        Begin2[0].transform.parent.gameObject.SetActive(false);
        Begin2[1].transform.parent.gameObject.SetActive(false);
        Begin3[0].transform.parent.gameObject.SetActive(false);
        Begin3[1].transform.parent.gameObject.SetActive(false);
        Begin3[2].transform.parent.gameObject.SetActive(false);
        Begin4[0].transform.parent.gameObject.SetActive(false);
        Begin4[1].transform.parent.gameObject.SetActive(false);
        Begin4[2].transform.parent.gameObject.SetActive(false);
        Begin4[3].transform.parent.gameObject.SetActive(false);
        Begin5[0].transform.parent.gameObject.SetActive(false);
        Begin5[1].transform.parent.gameObject.SetActive(false);
        Begin5[2].transform.parent.gameObject.SetActive(false);
        Begin5[3].transform.parent.gameObject.SetActive(false);
        Begin5[4].transform.parent.gameObject.SetActive(false);
        Begin6[0].transform.parent.gameObject.SetActive(false);
        Begin6[1].transform.parent.gameObject.SetActive(false);
        Begin6[2].transform.parent.gameObject.SetActive(false);
        Begin6[3].transform.parent.gameObject.SetActive(false);
        Begin6[4].transform.parent.gameObject.SetActive(false);
        Begin6[5].transform.parent.gameObject.SetActive(false);
        TaskPn[0].SetActive(false);
        TaskPn[1].SetActive(false);
        TaskPn[2].SetActive(false);
        TaskPn[3].SetActive(false);
        TaskPn[4].SetActive(false);
    }
    /// <summary>
    /// Each non-zero goal takes the next slot in a fixed order: kills, head shots, time, hostage,
    /// gun kills, grenade kills. Its TaskPn children "sprite", "label2" and "label" are set, the
    /// last to "0/N". The layout matching the count is then shown.
    /// </summary>
    public void InitGameBegin()
    {
        HideBeginSprite();
        GameLevelData levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
        TaskNums = 0;
        taskList = new string[10];
        int num = 0;


        if (levelData.EnemyNums != 0)
        {
            TaskNums++;
            taskList[num] = "KILL " + levelData.EnemyNums + " ENEMIES.";
            TaskPn[num].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "jisha";
            TaskPn[num].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
            TaskPn[num].transform.FindChild("label").GetComponent<UILabel>().text = "0/"+levelData.EnemyNums;
            num++;
        }
        if (levelData.HitHeadNums != 0)
        {
            TaskNums++;
            taskList[num] = "KILL " + levelData.HitHeadNums + " WITH HEADSHOT.";
            TaskPn[num].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "baotou 2";
            TaskPn[num].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
            TaskPn[num].transform.FindChild("label").GetComponent<UILabel>().text = "0/" + levelData.HitHeadNums;
            num++;
        }
        if (levelData.Times != 0)
        {
            TaskNums++;
            taskList[num] = "IN " + levelData.Times + " SEC COMPLETE THE TASK.";
            TaskPn[num].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "shijian";
            TaskPn[num].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
            TaskPn[num].transform.FindChild("label").GetComponent<UILabel>().text = "0/" + levelData.Times;
            num++;
        }
        if (levelData.HostageRescue)
        {
            TaskNums++;
            taskList[num] = "save the hostages within the prescribed time.";
            TaskPn[num].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = string.Empty;
            TaskPn[num].transform.FindChild("label2").GetComponent<UILabel>().text = "Hostage rescue.";
            TaskPn[num].transform.FindChild("label").GetComponent<UILabel>().text = string.Empty;
            num++;
        }
        if (levelData.GunKillId != GameLevelData.GunName.NONE)
        {
            TaskNums++;
            taskList[num] = "SHOOT " + levelData.GunKillNums + " WITH " + levelData.GunKillId.ToString() + " GUN.";
            TaskPn[num].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = string.Empty;
            TaskPn[num].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty + levelData.GunKillId.ToString();
            TaskPn[num].transform.FindChild("label").GetComponent<UILabel>().text = "0/" + levelData.GunKillNums;
            num++;
        }
        if (levelData.GranadeNums != 0)
        {
            TaskNums++;
            taskList[num] = "KILL " + levelData.GranadeNums + " WITH GRENADE.";
            TaskPn[num].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "shoulei";
            TaskPn[num].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
            TaskPn[num].transform.FindChild("label").GetComponent<UILabel>().text = "0/" + levelData.GranadeNums;
            num++;
        }

        // For example, a level with EnemyNums 20 and Times 60 has two tasks, so the Begin2 labels
        // and TaskPn 0 and 1 are shown.
        if (TaskNums == 1)
        {
            Begin1.text = taskList[0];
            Begin1.transform.parent.gameObject.SetActive(true);
            TaskPn[0].SetActive(true);
        }
        else if (TaskNums == 2)
        {
            Begin2[0].text = taskList[0];
            Begin2[1].text = taskList[1];
            Begin2[0].transform.parent.gameObject.SetActive(true);
            Begin2[1].transform.parent.gameObject.SetActive(true);
            TaskPn[0].SetActive(true);
            TaskPn[1].SetActive(true);
        }
        else if (TaskNums == 3)
        {
            Begin3[0].text = taskList[0];
            Begin3[1].text = taskList[1];
            Begin3[2].text = taskList[2];
            Begin3[0].transform.parent.gameObject.SetActive(true);
            Begin3[1].transform.parent.gameObject.SetActive(true);
            Begin3[2].transform.parent.gameObject.SetActive(true);
            TaskPn[0].SetActive(true);
            TaskPn[1].SetActive(true);
            TaskPn[2].SetActive(true);

        }
        else if (TaskNums == 4)
        {
            Begin4[0].text = taskList[0];
            Begin4[1].text = taskList[1];
            Begin4[2].text = taskList[2];
            Begin4[3].text = taskList[3];
            Begin4[0].transform.parent.gameObject.SetActive(true);
            Begin4[1].transform.parent.gameObject.SetActive(true);
            Begin4[2].transform.parent.gameObject.SetActive(true);
            Begin4[3].transform.parent.gameObject.SetActive(true);
            TaskPn[0].SetActive(true);
            TaskPn[1].SetActive(true);
            TaskPn[2].SetActive(true);
            TaskPn[3].SetActive(true);
        }
        else if (TaskNums == 5)
        {
            Begin5[0].text = taskList[0];
            Begin5[1].text = taskList[1];
            Begin5[2].text = taskList[2];
            Begin5[3].text = taskList[3];
            Begin5[4].text = taskList[4];
            Begin5[0].transform.parent.gameObject.SetActive(true);
            Begin5[1].transform.parent.gameObject.SetActive(true);
            Begin5[2].transform.parent.gameObject.SetActive(true);
            Begin5[3].transform.parent.gameObject.SetActive(true);
            Begin5[4].transform.parent.gameObject.SetActive(true);
            TaskPn[0].SetActive(true);
            TaskPn[1].SetActive(true);
            TaskPn[2].SetActive(true);
            TaskPn[3].SetActive(true);
            TaskPn[4].SetActive(true);
        }
        else if (TaskNums == 6)
        {
            Begin6[0].text = taskList[0];
            Begin6[1].text = taskList[1];
            Begin6[2].text = taskList[2];
            Begin6[3].text = taskList[3];
            Begin6[4].text = taskList[4];
            Begin6[5].text = taskList[5];
            Begin6[0].transform.parent.gameObject.SetActive(true);
            Begin6[1].transform.parent.gameObject.SetActive(true);
            Begin6[2].transform.parent.gameObject.SetActive(true);
            Begin6[3].transform.parent.gameObject.SetActive(true);
            Begin6[4].transform.parent.gameObject.SetActive(true);
            Begin6[5].transform.parent.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// True once every kill goal is met. Goals set to 0 or NONE pass, and EnemyNums 0 passes
    /// whenever JiShaShu is not negative. Time and hostage goals are not checked here.
    /// </summary>
    public bool isGameOver()
    {
        GameLevelData levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
        if (Data.JiShaShu < levelData.EnemyNums)
            return false;
        if (levelData.HitHeadNums > 0 && Data.HeadShotCount < levelData.HitHeadNums)
            return false;
        if (levelData.GunKillId != GameLevelData.GunName.NONE && Data.GunKillNums[(int)levelData.GunKillId] < levelData.GunKillNums)
            return false;
        if (levelData.GranadeNums > 0 && Data.GunKillNums[(int)GameLevelData.GunName.Grenade] < levelData.GranadeNums)
            return false;
        return true;
    }

    /// <summary>
    /// Buttons hidden while a mine is being placed and shown again afterwards.
    /// </summary>
    public GameObject[] buttonObj;

    /// <summary>
    /// Leaves mine mode: switches to weapon id, fades the black background, restores the hand
    /// sprite and buttons, and hides the squat or stand button according to IsSquat.
    /// </summary>
    public void ClickGunHand(int id)
    {mineTips.SetActive(false);
        Messenger<int>.Broadcast("switchWeapon", id);
        GameController.isInstallMine = false;
        TweenAlphaMgr(BlackBg);
        mineHand.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "cs3";
        mineHand.transform.FindChild("handsprite").GetComponent<UISprite>().enabled = true;
        btPutMineHand.SetActive(false);
        for (int i = 0; i < buttonObj.Length; i++)
        {
            buttonObj[i].SetActive(true);

            if (player == null)
                player = GameObject.Find("_Player").GetComponent<Player>();
            if (player.IsSquat == true)
            {
                StandBtn.gameObject.SetActive(false);
            }
            else
            {
                SquatBtn.gameObject.SetActive(false);
            }
        }
        // Single-gun levels without a picked-up gun hide SwitchBtn again, unless the grenade is
        // held.
        if (gunsBtnOFFAndON == true && Data.GunExpId == -1 && Data.ShiYongQiang != (int)GameLevelData.GunName.Grenade)
        {
            SwitchBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Enters mine mode. The current weapon is saved in GunDate so ClickGunHand can return to it
    /// after placement, and the animation plays for 0.1 seconds before StopAnimation halts it.
    /// </summary>
    public void ClickMineHand()
    {mineTips.SetActive(true);
        GunDate = Data.ShiYongQiang;
        Messenger<int>.Broadcast("switchWeapon", (int)GameLevelData.GunName.Mine);
        MinePlay.Play("Take 001");
        Invoke("StopAnimation", .1f);
        GameController.isInstallMine = true;
        btPutMineHand.SetActive(true);
        TweenAlphaMgr(BlackBg);
        mineHand.transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "cs4";
        mineHand.transform.FindChild("handsprite").GetComponent<UISprite>().enabled = false;

        for (int i = 0; i < buttonObj.Length; i++)
        {
            buttonObj[i].SetActive(false);
        }
    }
    public void StopAnimation()
    {
        MinePlay.Stop("Take 001");
    }
    /// <summary>
    /// Weapon held before mine mode. PressMine passes it to ClickGunHand once placement finishes.
    /// </summary>
    public int GunDate;
    public GameObject bloodEndless;
    public GameObject btPickUpGun;
    public int pickGunId = 0;
    private GameObject[] InstanceGuns;
    /// <summary>
    /// Picks up the world gun id: its spawned model is cleared from InstanceGuns and destroyed, the
    /// player switches to it, and it is recorded in Data.PickGunId and Data.GunExpId.
    /// </summary>
    public void SwitchGun(int id)
    {
        btPickUpGun.SetActive(false);
        gunsBtnOFFAndON = true;
        SwitchBtn.SetActive(true);
        GameObject gunObj = InstanceGuns[id];
        InstanceGuns[id] = null;
        DestroyImmediate(gunObj);
        CurrentGunId++;
        Messenger<int>.Broadcast("switchWeapon", id);
        Data.PickGunId.Add(id);
        Data.GunExpId = id;
    }
    /// <summary>
    /// 初始化游戏开始时所需的所有数据，
    /// 并显示信息
    /// </summary>
    public void NewGameInit()
    {
        Data.GunExpId = -1;
        Time.timeScale = 1f;
        Data.MineNums = 0;
        Data.GunKillNums = new int[13];
        btPutMineHand.SetActive(false);
        mineHand.SetActive(false);
        TimeDownHostages.SetActive(false);
        mineTips.SetActive(false);
        for (int i = 0; i < buttonObj.Length; i++)
        {
            buttonObj[i].SetActive(true);
        }
        GameController.isInstallMine = false;
        GameLevelData levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
        if (levelData.PickUpLevel)
        {
            CurrentGunId = 0;
            Data.PickGunId = new List<int>();
            // Each "PickUpGun" point's object name must equal a GunName member. Enum.Parse throws
            // otherwise, and the parsed value indexes both GameController.instance.Guns and
            // InstanceGuns.
            GameObject[] gunPoints = GameObject.FindGameObjectsWithTag("PickUpGun");
            if (gunPoints != null)
            {
                foreach (GameObject point in gunPoints)
                {
                    String name = point.name;
                    int index = (int)(GameLevelData.GunName)Enum.Parse(typeof(GameLevelData.GunName), name);
                    InstanceGuns[index] = Instantiate(GameController.instance.Guns[index], point.transform.position, point.transform.rotation) as GameObject;
                    // Parenting the gun to its point keeps the spawned gun attached to that
                    // point's transform.
                    InstanceGuns[index].transform.parent = point.transform;
                }
            }
        }
        #region 取出手部枪模
        // Removes the leftover "Use(Clone)" hand model from the previous run.
        GameObject gunHand = GameObject.Find("Use(Clone)");
        if (gunHand != null)
        {
            DestroyImmediate(gunHand);
        }
        #endregion
        // Hostage levels reactivate objects tagged "RenZhi", remove "tx 1(Clone)" and hide the
        // hostage countdown and tips.
        if (levelData.HostageRescue)
        {
            GameObject[] hostages = GameObject.FindGameObjectsWithTag("RenZhi");
            foreach (var item in hostages)
            {
                item.SetActive(true);
            }
            GameObject obj = GameObject.Find("tx 1(Clone)");
            if (obj != null)
            {
                DestroyImmediate(obj);
            }
            TimeDownHostages.SetActive(false);
            pnTips.SetActive(false);
            Tips.SetActive(false);
        }


    }

    public void PlayPanelButtonClick()
    {
        AudioManager.instance.PanelButtonClickAudio();
    }

    /// <summary>
    /// j of 1, 2 and 3 tint the leader row's labels and set sprite r1, r2 or r3. Any other value
    /// gives white text and an empty sprite.
    /// </summary>
    public void RushColor(int j)
    {if(j==1)
        {
            LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
            LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
            LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
            LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(241, 255, 0, 255);
            LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "r1";
        }
        else if(j==2)
        {
            LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
            LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
            LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
            LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(9, 255, 0, 255);
            LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "r2";
        }
        else if (j == 3)
        {
            LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
            LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
            LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
            LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(0, 139, 255, 255);
            LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "r3";
        }
        else
        {
            LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
            LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
            LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
            LeadRank.transform.FindChild("Kill").transform.GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
            LeadRank.transform.FindChild("sprite").transform.GetComponent<UISprite>().spriteName = "";
        }
    }
    public string[] Names = { "Tom", "Tony", "Jack", "Jay", "Michelle", "James", "Crystal", "George", "Matilda", "Salvatore", "Hatch", "Harry", "Hare", "Hanna", "Jinx", "Vayne", "Ezreal", "Goss", "Grace", "Freek", "Griggs" };
    public string[] RankName = new string[9];
    public GameObject Ranking;
    private int NamePoint;
    /// <summary>
    /// The first row always starts as "you" with rank 1 and kill count 0. The start index comes
    /// from Random.Range with an exclusive upper bound, so it falls in 0 to Length - 2.
    /// </summary>
    public void InitRank()
    {

        LeadRank.transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
        LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "0";
        LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().text = "1";
        RushColor(1);
        NamePoint = UnityEngine.Random.Range(0, Names.Length - 1);
        for (int i = 0; i < 9; i++)
        {
            // Steps two names at a time and wraps past the end. With 21 names, 19 steps to 21,
            // which wraps to 0. Nine steps of two cover 18 positions, fewer than 21, so the nine
            // names are distinct.
            NamePoint += 2;
            if (NamePoint > Names.Length - 1)
                NamePoint -= Names.Length;
            RankName[i] = Names[NamePoint];
        }
        // Ten rows are filled, so rankings needs at least ten entries. Row 0 is "you" and rows 1
        // to 9 take RankName[0..8].
        for (int i = 0; i < 10; i++)
        {
            rankings[i].transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "" + 0;
            if (i == 0)
                rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
            else
                rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = RankName[i - 1];

        }
    }
    public GameObject[] rankings;
    public GameObject LeadRank;

    /// <summary>
    /// Briefing panel. While it is shown, the minimap is hidden and okBtn keeps the time scale at
    /// 0.
    /// </summary>
    public GameObject GameBeginUI;

    //结算页面的值
    public UILabel HeadShotNum;
    public UILabel KilledNum;
    public UILabel TimeNum;
    public UILabel UseGuns;
    public UILabel levelNum;
    public UILabel UserHeadShot;

    public GameObject HeadShot;
    public GameObject addone;

    /// <summary>
    /// While held, the mine animation's length sets the hold time. The progress slider is (now -
    /// MinePutTime) / MinePutDownTime capped at 1; for example, 1 second into a 2-second clip gives
    /// 0.5. Releasing resets the slider and the timing.
    /// </summary>
    public void PressMine(bool press)
    {
        if (press == true)
        {
            if (MinePlay.IsPlaying("Take 001"))
            {
                if (firstinvoke)
                {
                    // The first click sound comes 1.4 seconds into the hold, then one every 0.5
                    // seconds, each played 0.1 seconds late through Invoke.
                    DeTime = 1.4f;
                    firstinvoke = false;
                }
                if (Time.time - invokeTime > DeTime )
                {
                    DeTime = 0.5f;
                    Invoke("PlayPanelButtonClick", 0.1f);
                    invokeTime = Time.time;
                }               
                float value = (Time.time - MinePutTime) / MinePutDownTime;
                UISlider mineSlider = MineDesmantle.GetComponent<UISlider>();
                if (value > 1)
                    value = 1;
                mineSlider.value = value;

                // Once the hold outlasts the clip, isInstanceMine makes sure placement runs once.
                // It returns to the GunDate weapon, hides the mine UI and clears isPressMine.
                if (Time.time - MinePutTime > MinePutDownTime && isInstanceMine == false)
                {
                    isInstanceMine = true;
                    ClickGunHand(GunDate);
                    btPutMineHand.SetActive(false);
                    MineDesmantle.SetActive(false);
                    mineHand.SetActive(false);
                    MinePlay.Stop("Take 001");
                    isPressMine = false;
                }
            }
            else
            {
                // First held frame: starts the clip and records its length and start time as the
                // baseline for the slider.
                MinePlay.Play("Take 001");
                MinePutDownTime = MinePlay["Take 001"].length;
                MinePutTime = Time.time;
                MineDesmantle.SetActive(true);
                isInstanceMine = false;
                invokeTime = Time.time;
                firstinvoke = true;
            }

        }
        else
        {
            // On release the clip is restarted and stopped after 0.1 seconds, and the slider
            // returns to 0.
            MinePutDownTime = MinePlay["Take 001"].length;
            MinePutTime = Time.time;
            MinePlay.Play("Take 001");
            Invoke("StopAnimation", .1f);
            MineDesmantle.GetComponent<UISlider>().value = 0f;
            invokeTime = Time.time;
            MineDesmantle.SetActive(false);
        }
    }
    public static bool isDesmantle = false;
    public GameObject MineDesmantle;
    /// <summary>
    /// Length of the "Take 001" clip, which is how long the press must be held.
    /// </summary>
    public float MinePutDownTime;
    /// <summary>
    /// Time.time when the current hold or release began.
    /// </summary>
    public float MinePutTime;
    public Animation MinePlay;
    public bool isInstanceMine = false;
    public bool isPressMine = false;
    /// <summary>
    /// Particle systems from FireGoOut that Update polls while toUpdate is set.
    /// </summary>
    public ParticleSystem[] ps;
    /// <summary>
    ///是否更新
    /// </summary>
    public bool toUpdate = false;
    public GameObject Tips;
    public GameObject pnTips;
    /// <summary>
    /// 受困于危险区域的人质
    /// </summary>
    public GameObject TimeDownHostages;
    public UILabel TimeUilabel;
    /// <summary>
    /// Start of the hostage countdown, held at now while TimeDownHostages is hidden.
    /// </summary>
    private float HostagesTime;
    /// <summary>
    /// Seconds left of the 20-second hostage countdown. The Update label shows it.
    /// </summary>
    private int HostagesTimeLeft;
    /// <summary>
    /// Outside Custom mode, rebuilds the side panels from live progress. Finished goals drop out
    /// and the remaining ones move up. A time goal stays while the level has one, showing
    /// TimeCount/Times. For example, with kills done and head shots at 3/5, the head-shot panel
    /// takes slot 0.
    /// </summary>
    public void Refresh()
    {
        if (Data.MoShi != Data.Mode.Custom)
        {
            HideBeginSprite();
            GameLevelData levelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
            TaskNums = 0;
            if (Data.JiShaShu < levelData.EnemyNums)
            {
                TaskPn[TaskNums].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "jisha";
                TaskPn[TaskNums].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
                TaskPn[TaskNums].transform.FindChild("label").GetComponent<UILabel>().text = "" + Data.JiShaShu + "/" + levelData.EnemyNums;
                TaskNums++;
            }
            if (Data.HeadShotCount < levelData.HitHeadNums)
            {
                TaskPn[TaskNums].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "baotou 2";
                TaskPn[TaskNums].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
                TaskPn[TaskNums].transform.FindChild("label").GetComponent<UILabel>().text = "" + Data.HeadShotCount + "/" + levelData.HitHeadNums;
                TaskNums++;
            }
            if (levelData.Times != 0)
            {
                TaskPn[TaskNums].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "shijian";
                TaskPn[TaskNums].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
                TaskPn[TaskNums].transform.FindChild("label").GetComponent<UILabel>().text = "" + TimeCount + "/" + levelData.Times;
                TaskNums++;
            }
            if (levelData.GunKillId != GameLevelData.GunName.NONE && Data.GunKillNums[(int)levelData.GunKillId] < levelData.GunKillNums)
            {
                TaskPn[TaskNums].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = string.Empty;
                TaskPn[TaskNums].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty + levelData.GunKillId.ToString();
                TaskPn[TaskNums].transform.FindChild("label").GetComponent<UILabel>().text = "" + Data.GunKillNums[(int)levelData.GunKillId] + "/" + levelData.GunKillNums;
                TaskNums++;
            }
            if (Data.GunKillNums[(int)GameLevelData.GunName.Grenade] < levelData.GranadeNums)
            {
                TaskPn[TaskNums].transform.FindChild("sprite").GetComponent<UISprite>().spriteName = "shoulei";
                TaskPn[TaskNums].transform.FindChild("label2").GetComponent<UILabel>().text = string.Empty;
                TaskPn[TaskNums].transform.FindChild("label").GetComponent<UILabel>().text = "" + Data.GunKillNums[(int)GameLevelData.GunName.Grenade] + "/" + levelData.GranadeNums;
                TaskNums++;
            }
            // Only the task panels come back; the briefing labels hidden by HideBeginSprite stay
            // hidden.
            if (TaskNums == 1)
            {
                TaskPn[0].SetActive(true);
            }
            else if (TaskNums == 2)
            {
                TaskPn[0].SetActive(true);
                TaskPn[1].SetActive(true);
            }
            else if (TaskNums == 3)
            {
                TaskPn[0].SetActive(true);
                TaskPn[1].SetActive(true);
                TaskPn[2].SetActive(true);
            }
            else if (TaskNums == 4)
            {
                TaskPn[0].SetActive(true);
                TaskPn[1].SetActive(true);
                TaskPn[2].SetActive(true);
                TaskPn[3].SetActive(true);
            }
            else if (TaskNums == 5)
            {
                TaskPn[0].SetActive(true);
                TaskPn[1].SetActive(true);
                TaskPn[2].SetActive(true);
                TaskPn[3].SetActive(true);
                TaskPn[4].SetActive(true);
            }

        }
    }
    public GameObject[] TaskPn;

    /// <summary>
    /// Each frame, pairs the i-th "EnemyPoint" object with showSigns[i], so there must be at least
    /// as many markers as tagged objects. Markers left over are hidden.
    /// </summary>
    public void ShowHideEnemyBy2D()
    {
        GameObject[] list = GameObject.FindGameObjectsWithTag("EnemyPoint");
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
            {
                Vector3 actScreenPos = WorldToUI(list[i].transform.position);
                Vector3 disCamera2Enemy = Camera.main.transform.position - list[i].transform.position;
                Vector3 cameraForward = Camera.main.transform.forward;
                // A positive dot of camera-minus-enemy with the camera forward means the enemy is
                // behind the camera, so its marker is hidden.
                if (Vector3.Dot(disCamera2Enemy, cameraForward) > 0)
                {
                    showSigns[i].SetActive(false);
                    continue;
                }
                showSigns[i].SetActive(true);
                // The UI position comes from WorldToUI, so the marker sits over the enemy on
                // screen.
                showSigns[i].transform.position = actScreenPos;
            }
        }
        for (int i = list.Length; i < showSigns.Length; i++)
        {
            showSigns[i].SetActive(false);
        }
    }

    /// <summary>
    /// Projects through the main camera to screen pixels, then back through uiCamera into UI world
    /// space. z is set to 0 to keep the result on the UI plane.
    /// </summary>
    public Vector3 WorldToUI(Vector3 point)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(point);
        Vector3 uiPos = uiCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = 0f;
        return uiPos;
    }

    public GameObject[] showSigns;
    public Camera uiCamera;
    public ShowRevive ReviveUI;
    /// <summary>
    /// 复活界面显示
    /// </summary>
    public void ShowRevive()
    {
        // Runs on the "ShowRevive" message registered in Start.
        ReviveUI.Show();
    }
    /// <summary>
    /// 复活界面看视频返回
    /// </summary>
    /// <param name="b"></param>
    public void ReviveVideoBack(bool b)
    {
        // Passes the video result from "ReviveVideoBack" straight to the revive UI.
        ReviveUI.ReviveVideoBack(b);
    }
    /// <summary>
    /// 给无辜者火焰CD提示时间
    /// </summary>
    public void FireGoOut(Vector3 pos)
    {
        // Spawns WaterObj at pos and keeps its particle systems for Update to poll. Hiding the
        // hostage countdown stops its 20-second timeout from firing.
        ps = (Instantiate(GameController.instance.WaterObj, pos, Quaternion.identity) as GameObject).GetComponentsInChildren<ParticleSystem>();
        toUpdate = true;
        TimeDownHostages.SetActive(false);
    }
    /// <summary>
    /// Closes the tips panel, restores time and buttons, hides the squat or stand button according
    /// to IsSquat, and hides SwitchBtn.
    /// </summary>
    public void ReplayGame()
    {
        pnTips.SetActive(false);
        Time.timeScale = 1f;
        for (int i = 0; i < buttonObj.Length; i++)
        {
            buttonObj[i].SetActive(true);

            if (player == null)
            {
                player = GameObject.Find("_Player").GetComponent<Player>();
            }
            if (player.IsSquat == true)
            {
                StandBtn.gameObject.SetActive(false);
            }
            else
            {
                SquatBtn.gameObject.SetActive(false);
            }
            instance.SwitchBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Freezes time and hides the action buttons. ReplayGame undoes both.
    /// </summary>
    public void ShowTips()
    {
        Tips.SetActive(false);
        pnTips.SetActive(true);
        Time.timeScale = 0f;
        for (int i = 0; i < buttonObj.Length; i++)
        {
            buttonObj[i].SetActive(false);
        }
    }
    /// <summary>
    /// Restarts the fade from its beginning each call. obj must carry a TweenAlpha component.
    /// </summary>
    public void TweenAlphaMgr(GameObject obj)
    {
        TweenAlpha ta = obj.transform.GetComponent<TweenAlpha>();
        ta.ResetToBeginning();
        ta.PlayForward();
    }
    private void ShowPauseDelay()
    {
        // The pause screen opens only if the game is still in play state when the deferred call
        // runs.
        if (Data.YouxiZhuangTai == Data.GState.GAME_PLAY)
        {
            UIGamePause.instance.ShowPauseUI(true);
        }
    }

    /// <summary>
    /// Enabled and disabled together with FireBtn by the tutorial checks in Update and by
    /// HideSimpleTutorial.
    /// </summary>
    public UIButton[] GameInButtons;
    public UIButton FireBtn;
}
