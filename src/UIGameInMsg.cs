/*
 * Shows three short-lived in-game HUD elements: an enemy health bar, a floating kill message and a
 * sliding wave banner, each opened by a Messenger event registered in Start. Each show handler
 * records Time.time and sets a flag. Update then hides each element after its own timeout (2, 1.5
 * and 5 seconds), moving the message upward and the banner sideways until then. Whenever the game
 * state leaves GAME_PLAY, Update hides all three at once. The wave banner also blinks between
 * green and red through a self-rescheduling Invoke that ends once its flag is cleared.
 */
using UnityEngine;

public class UIGameInMsg : MonoBehaviour{


    public UISlider EBloodSlider;
    public UILabel WaveText;
    public UILabel EMsgText;

    bool isShowBlood;
    bool isShowMsg;
    bool isShowWave;

    float showBloodTime;
    float showMsgTime;
    float showWaveTime;

    /// <summary>
    /// Speeds are scaled from an 800x480 reference screen: at 480 pixels high the message rises 100
    /// units per second, and on a 960-high screen it rises 200.
    /// </summary>
    Vector3 moveVec3 = new Vector3(0,100f*Screen.height/480f,0);
    Vector3 moveWave = new Vector3(480f*Screen.width/800f,0,0);
    Vector3 startMsgPos;
    Vector3 startWavePos;
    // Use this for initialization
    void Start(){
        Messenger<float>.AddListener("showEnemyBlood",ShowEnemyBlood);
        Messenger<string>.AddListener("showKillEnemyMsg",showKillEnemyMsg);
        Messenger<string>.AddListener("showWave",ShowWaveTips);
        // Positions are captured once, so each new message or banner restarts from the same place
        // after earlier ones have been translated away.
        startMsgPos = EMsgText.transform.position;
        startWavePos = WaveText.transform.position;
    }

    /// <summary>
    /// Flips the color, then schedules itself again in 0.3 s while isShowWave holds. Once Update
    /// clears the flag, the next call hides the text and the chain stops.
    /// </summary>
    public void ChangeWaveColor(){
        if(WaveText.color == Color.green){
            WaveText.color = Color.red;
        }else{
            WaveText.color = Color.green;
        }
        if(isShowWave){
            Invoke("ChangeWaveColor",0.3f);
        }else{
            WaveText.gameObject.SetActive(false);
        }
    }
    

    public void ShowEnemyBlood(float val){
        // A value of exactly 0 hides the bar at once instead of starting the 2-second display.
        if(val == 0){
            EBloodSlider.gameObject.SetActive(false);
        }else{
            EBloodSlider.gameObject.SetActive(true);
            EBloodSlider.sliderValue = val;
            showBloodTime = Time.time;
            isShowBlood = true;
        }
    }
    public void showKillEnemyMsg(string msg){
        EMsgText.gameObject.SetActive(true);
        EMsgText.transform.position = startMsgPos;
        EMsgText.text = msg;
        showMsgTime = Time.time;
        isShowMsg = true;
    }
    public void ShowWaveTips(string str){
        WaveText.text = str;
        WaveText.gameObject.transform.position = startWavePos;
        isShowWave = true;
        showWaveTime = Time.time;
        WaveText.gameObject.SetActive(true);
        
        // Starts the blink chain; each further call to ShowWaveTips schedules another Invoke of
        // ChangeWaveColor.
        Invoke("ChangeWaveColor",0.3f);
        
    }

    void Update(){
        // Outside play (pause, game over, menus) every element is hidden and its flag cleared, so
        // nothing reappears when play resumes.
        if(Data.YouxiZhuangTai != Data.GState.GAME_PLAY){
            if(isShowBlood){
                EBloodSlider.gameObject.SetActive(false);
                isShowBlood = false;
            }
            if(isShowMsg){
                EMsgText.gameObject.SetActive(false);
                isShowMsg = false;
            }
            if(isShowWave){
                WaveText.gameObject.SetActive(false);
                isShowWave = false;
            }
            return;
        }

        if(isShowBlood){
            if(Time.time - showBloodTime > 2.0f){
                EBloodSlider.gameObject.SetActive(false);
                isShowBlood = false;
            }
        }
        
        if(isShowMsg){
            if(Time.time - showMsgTime > 1.5f){
                EMsgText.gameObject.SetActive(false);
                isShowMsg = false;
            }else{
                // Translate uses a per-second velocity times deltaTime; at 480 pixels high the
                // text climbs about 150 units over its 1.5 s life.
                if(EMsgText.gameObject.active == true){
                    EMsgText.transform.Translate(moveVec3 * Time.deltaTime);
                }
                
            }
        }
        if(isShowWave){
            if(Time.time - showWaveTime > 5.0f){
                WaveText.gameObject.SetActive(false);
                isShowWave = false;
            }else{
                WaveText.transform.Translate(moveWave * Time.deltaTime);
            }
        }
        
        
    }
}
