/*
 * Pauses and resumes play by setting Time.timeScale to zero or one and swapping the global game
 * state, remembering the earlier state so Resume can restore it. The Menu button instead tears
 * down the running level and returns to map selection.
 */
using UnityEngine;

public class UIGamePause :MonoBehaviour{

    public GameObject PauseUIObj;

    public static UIGamePause instance;

    /// <summary>
    /// Holds a meaningful value only after ShowPauseUI(true); calling ShowPauseUI(false) first
    /// restores the enum's default value.
    /// </summary>
    Data.GState preState;

    void Start(){
        instance = this;
        PauseUIObj.SetActive(false);
        
    }
    public void ShowPauseUI(bool bShow){
        if(bShow){
            Time.timeScale = 0f;
            preState = Data.YouxiZhuangTai;
            Data.YouxiZhuangTai = Data.GState.GAME_PAUSE;
            PauseUIObj.SetActive(true);
        }else{
            Time.timeScale = 1f;
            Data.YouxiZhuangTai = preState;
            PauseUIObj.SetActive(false);
        }
        
    }

    public void PauseUIBtnClick(string btnStr){

       
        switch(btnStr){
            case "Resume":
                ShowPauseUI(false);
                break;
            case "Menu":
                UIGameIn.instance.HeadShot.SetActive(false);
                UIGameIn.instance.addone.SetActive(false);
                UIGameIn.instance.MiniMap.SetActive(false);
                // Menu leaves without calling ShowPauseUI(false), so timeScale is reset here or
                // the game would stay frozen; the state is then set by ShowMapUI.
                Time.timeScale = 1f;
                PauseUIObj.SetActive(false);
                Data.BaoCunZiDan();
                EnemyManager.instance.DestroyEnemy();
                UIMenuBase._instance.DestroyMap();
                Data.BaoCunZiDan();
                Messenger<bool>.Broadcast("ShowPlay",false);
                UIMapSelect._instance.ShowMapUI(true);
                break;
        }
    }

}
