/*
 * Switches between the level-selection view and the hidden state, and starts either mode from its
 * buttons. ShowMapUI(true) always enters level mode: it broadcasts "ShowStore" with GAME_NONE,
 * shows the level panels and sets GAME_MAP, while ShowMapUI(false) only hides the panels.
 * MapUIBtnClick repeats the level-mode setup, or sets custom mode and has UIMenuBase start the
 * game after 0.5 s.
 */
using UnityEngine;

public class UIMapSelect : MonoBehaviour{

    public GameObject MapUI;
    public GameObject LevelUI;
    public GameObject LevelMode;

    public static UIMapSelect _instance;

    public MapSelect mapsel;

    void Start(){
        _instance = this;
        MapUI.SetActive(false);
        // The map index is set to 1 each time this component starts.
        Data.CurMapIndex = 1;
    }

    public void ShowMapUI(bool bShow){
        if(bShow){
            Messenger<Data.GState>.Broadcast("ShowStore",Data.GState.GAME_NONE);
            MapUI.SetActive(false);
            Data.MoShi = Data.Mode.Level;
            LevelUI.SetActive(true);
            LevelMode.SetActive(true);
            UIMenuBase._instance.SelectLevelSelect(false);
            Data.YouxiZhuangTai = Data.GState.GAME_MAP;
        }else{
            MapUI.SetActive(false);
            LevelUI.SetActive(false);
            LevelMode.SetActive(false);
            UIMenuBase._instance.SelectLevelSelect(false);
        }
    }

    public void MapUIBtnClick(string btnStr){
        switch(btnStr){
            case "LevelModeBtn":
                // Tutorial step 0 advances only while descCount is below 1, and the new index is
                // saved to PlayerPrefs.
                if(TutorialManager.TutorialIndex == 0 && Data.descCount < 1){
                    TutorialManager.TutorialIndex ++;
                    PlayerPrefs.SetInt("TUTORIAL",TutorialManager.TutorialIndex);
                }
                MapUI.SetActive(false);
                Data.MoShi = Data.Mode.Level;
                LevelUI.SetActive(true);
                LevelMode.SetActive(true);
                UIMenuBase._instance.SelectLevelSelect(false);
                Data.YouxiZhuangTai = Data.GState.GAME_MAP;
                break;
            case "ChallangeModeBtn":
                Data.MoShi = Data.Mode.Custom;
                Data.YouxiZhuangTai = Data.GState.GAME_MAP;
                // StartGameDelay runs on UIMenuBase by name half a second later, while the ad is
                // requested right away.
                UIMenuBase._instance.Invoke("StartGameDelay",0.5f);
                RiseSdk.Instance.ShowAd("custom");
                HomeKey.handAd = true;
                break;
        }
    }
}
