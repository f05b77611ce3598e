/*
 * Builds the end-of-round screen and handles its buttons. ShowGameOverUI, reached through the
 * "showGameOver" message, acts only when neither menu panel is active: it stores the win flag,
 * shows ads, hides in-game widgets and schedules ShowGameOverDelay 0.5 s later. That method saves
 * stats, sets the state to GAME_OVER, starts count-up animations, chooses the score or level row
 * by mode, and sets the win or fail art, the buttons and the level unlock progress.
 * GameOverBtnClick, reached through "ResponseGameOverBtn", restarts, advances or returns to map
 * selection, rebuilding maps through UIMenuBase.
 */
using System;
using UnityEngine;

public class UIGameOver : MonoBehaviour{

    public GameObject GameOverUI;
    public GameObject NextBtnObj;
    public GameObject RestartBtnObj;
    public UILabel LevelText;
    public GameObject winTexture;
    public GameObject failTexture;
    public GameObject GameInUI;


    /// <summary>
    /// Written by ShowGameOverUI and read by ShowGameOverDelay half a second later.
    /// </summary>
    bool isGameWin;

    public GameObject KGFMap;

    public UILabel KillCount;
    public UILabel HeadShotCount;
    public UILabel GetCoinText;
    public UILabel GetScoreText;

    public static UIGameOver _instance;

    void Start(){
        _instance = this;
        Messenger<string>.AddListener("ResponseGameOverBtn",GameOverBtnClick);
        Messenger<bool>.AddListener("showGameOver",ShowGameOverUI);

    }
    
    public void GameOverBtnClick(string btnStr){
       if("RestartBtn".Equals(btnStr)){
            GameOverUI.SetActive(false);
            // CurrentSelectLevel is 1-based, so level 3 reads gameLevelDates[2].
            int index = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].MapId;
            UIMenuBase._instance.CreateMap(index);
            Messenger.Broadcast("startGame");

       }else if("ShopBtn".Equals(btnStr)){
            RiseSdk.Instance.CloseBanner();
            GameInUI.SetActive(false);
            GameOverUI.SetActive(false);
            UIMapSelect._instance.ShowMapUI(true);
       }else if("NextBtn".Equals(btnStr)){
            // Incremented before the lookup so that the following level's map is built; the Next
            // button is hidden after a win on level 50.
            UIMenuBase.CurrentSelectLevel ++;
            GameOverUI.SetActive(false);
            int index = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].MapId;
            UIMenuBase._instance.CreateMap(index);
            Messenger.Broadcast("startGame");
       }
    }
   
    

    void ShowAdDelay(){
        RiseSdk.Instance.ShowAd("custom");
        HomeKey.handAd = true;
    }

    void ShowGameOverDelay(){
        Data.ZengJiaZongJiShaShu(Data.JiShaShu);
        GameInUI.SetActive(false);
        Data.BaoCunZiDan();
        Data.YouxiZhuangTai = Data.GState.GAME_OVER;
        // Each counter is reset before its target and start flag are set, so it replays on every
        // game over.
        KillCount.transform.GetComponent<WordCountAnimation>().Reset();
        KillCount.transform.GetComponent<WordCountAnimation>().endNum = Data.KillCount;
        KillCount.transform.GetComponent<WordCountAnimation>().startAnimation = true;
        HeadShotCount.transform.GetComponent<WordCountAnimation>().Reset();
        HeadShotCount.transform.GetComponent<WordCountAnimation>().endNum = Data.HeadShotCount;
        HeadShotCount.transform.GetComponent<WordCountAnimation>().startAnimation = true;
        GetCoinText.transform.GetComponent<WordCountAnimation>().Reset();
        GetCoinText.transform.GetComponent<WordCountAnimation>().endNum = Data.RewardCoins;
        GetCoinText.transform.GetComponent<WordCountAnimation>().startAnimation = true;
        GameOverUI.SetActive(true);
        // Custom mode saves and animates a score for the current map and hides the level row;
        // level mode shows the level number instead.
        if(Data.MoShi == Data.Mode.Custom){
            Data.BaoCunFenShu(Data.CurMapIndex,Data.RewardScores);
            GetScoreText.transform.GetComponent<WordCountAnimation>().Reset();
            GetScoreText.transform.GetComponent<WordCountAnimation>().endNum = Data.RewardScores;
            GetScoreText.transform.GetComponent<WordCountAnimation>().startAnimation = true;
            GetScoreText.transform.parent.gameObject.SetActive(true);
            LevelText.transform.parent.gameObject.SetActive(false);
        }else{
            LevelText.text = ""+UIMenuBase.CurrentSelectLevel;
            GetScoreText.transform.parent.gameObject.SetActive(false);
            LevelText.transform.parent.gameObject.SetActive(true);
        }

        if(isGameWin){
            winTexture.SetActive(true);
            failTexture.SetActive(false);
            AudioManager.instance.PlayWin();
            // Restart is hidden on a level-mode win; the custom branch below turns it back on and
            // hides Next.
            RestartBtnObj.SetActive(false);
            if(Data.MoShi == Data.Mode.Custom){
                NextBtnObj.SetActive(false);
                RestartBtnObj.SetActive(true);
                Data.ZengJiaShengLiShu();
            }else{
                // Unlock progress moves only when the won level is at or beyond the stored value,
                // which defaults to 1. For example, if 4 is stored, winning level 4 stores 5,
                // replaying level 2 changes nothing, and winning level 50 stores 50.
                int unlockedLevel = PlayerPrefs.GetInt("CurrentLevel",1);
                if(UIMenuBase.CurrentSelectLevel != 50){
                    NextBtnObj.SetActive(true);
                }else{
                    NextBtnObj.SetActive(false);
                }
                
                if(UIMenuBase.CurrentSelectLevel >= unlockedLevel){
                    if(UIMenuBase.CurrentSelectLevel != 50){
                        PlayerPrefs.SetInt("CurrentLevel",unlockedLevel + 1);
                    }else{
                        PlayerPrefs.SetInt("CurrentLevel",UIMenuBase.CurrentSelectLevel);
                    }
                }
                // Tutorial step 16 advances to 17 on a level-mode win and is saved to PlayerPrefs.
                if(TutorialManager.TutorialIndex == 16){
                    TutorialManager.TutorialIndex ++;
                    PlayerPrefs.SetInt("TUTORIAL",TutorialManager.TutorialIndex);
                }
            }
            
        }else{
            failTexture.SetActive(true);
            winTexture.SetActive(false);
            AudioManager.instance.PlayFail();
            NextBtnObj.SetActive(false);
            RestartBtnObj.SetActive(true);
        }
        // If any of the three enemy classes has its ForAd flag set, an extra ad is scheduled 2 s
        // after the screen appears.
        if(Enemy.ForAd || Dog.ForAd || Tank.ForAd){
            Invoke("ShowAdDelay",2.0f);
        }

        // Incremented only while below 2, so the stored count stops at 2.
        if(Data.PinjiaShu < 2){
            Data.BaoCunPinjiaShu(Data.PinjiaShu+1);
        }
    }

    
    public void ShowGameOverUI(bool bw){
        
        // If either menu panel is already showing, the request is ignored and no game-over screen
        // is scheduled.
        if(!UIMenuBase._instance.MenuBaseUI.activeSelf && !UIMainMenu.instance.MainMenuUI.activeSelf){
            Player.isCameraKick = false;
            RiseSdk.Instance.ShowBanner(4);
            RiseSdk.Instance.ShowAd("custom");
            HomeKey.handAd = true;
            UIGameIn.instance.HeadShot.SetActive(false);
            isGameWin = bw;
            UIGameIn.instance.MiniMap.SetActive(false);
            // The screen itself is built by ShowGameOverDelay half a second later, using the
            // isGameWin value stored above.
            Invoke("ShowGameOverDelay",0.5f);
        }
    }
}
