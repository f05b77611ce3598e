/*
 * Drives the main menu. Button names arriving through "MenuBtnResponse" open map selection, the
 * shop or settings, or exit, and "ShowMenu" returns to the menu in the GAME_MENU state. Update
 * maps the Escape key to one action per game state, sending the same messages the buttons send so
 * that back navigation goes through the existing handlers.
 */
using System;
using UnityEngine;

public class UIMainMenu : MonoBehaviour{

    public GameObject MainMenuUI;
    

    public static UIMainMenu instance;

    public GameObject TutorialPanel;
    
    void Start(){
         // Tutorial progress is written as 17 on every start, the value UIGameOver reaches after
         // step 16.
         PlayerPrefs.SetInt("TUTORIAL",17);
        instance = this;
        Messenger<string>.AddListener("MenuBtnResponse",MainMenuBtnClick);
        Messenger.AddListener("ShowMenu",ShowMainMenu);
        MainMenuUI.SetActive(true);

    }

   

    public void MainMenuBtnClick(string btnname){
        if("PlayBtn".Equals(btnname)){
            TutorialPanel.SetActive(true);
            UIMapSelect._instance.ShowMapUI(true);
            MainMenuUI.SetActive(false);
            Data.YouxiZhuangTai = Data.GState.GAME_MAP;
            HomeKey.handAd = true;
        }else if("ShopBtn".Equals(btnname)){
            MainMenuUI.SetActive(false);
            // Shop and settings both use the "ShowStore" message and differ only in the state
            // value passed.
            Messenger<Data.GState>.Broadcast("ShowStore",Data.GState.GAME_SHOP);
        }else if("SettingBtn".Equals(btnname)){
            TutorialPanel.SetActive(true);
            MainMenuUI.SetActive(false);
            Messenger<Data.GState>.Broadcast("ShowStore",Data.GState.GAME_SETTING);
        }else if("ExitBtn".Equals(btnname)){
            RiseSdk.Instance.OnExit();
        }
    }

    void ShowMainMenu(){
        Data.YouxiZhuangTai = Data.GState.GAME_MENU;
        MainMenuUI.SetActive(true);
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            // States not listed here, such as GAME_PAUSE, ignore Escape.
            switch(Data.YouxiZhuangTai){
                case Data.GState.GAME_PLAY:
                    UIGameIn.instance.GameInBtnClick("PauseBtn");
                    break;
                case Data.GState.GAME_MENU:
                    Messenger<string>.Broadcast("MenuBtnResponse","ExitBtn");
                    break;
                case Data.GState.GAME_SELECTWEAPON:
                case Data.GState.GAME_SETTING:
                case Data.GState.GAME_SHOP:
                case Data.GState.GAME_STORE:
                case Data.GState.GAME_MAP:
                    Messenger<string>.Broadcast("ResponseStoreBtn","BackBtn");
                    break;
                // On the game-over screen Escape acts as "ShopBtn", which returns to map
                // selection.
                case Data.GState.GAME_OVER:
                    Messenger<string>.Broadcast("ResponseGameOverBtn","ShopBtn");
                    break;
            }
        }
    }
}
