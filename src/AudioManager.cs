/*
 * Plays every game sound from one component reached through the static instance, which Awake sets.
 * Awake creates nine AudioSource components on this GameObject and presets each one's clip and
 * settings, so the play methods only swap clips and call Play. Every sound-effect method does
 * nothing unless Data.ShenyinKai is true, and the menu music is tied to Data.YinyueKai. Several
 * effects share one source, so starting one cuts off whatever that source was playing. Update
 * pauses the menu music whenever Data.YouxiZhuangTai is GAME_PLAY and restarts it otherwise.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

// Declare
public AudioClip MenuBgmAudio;					// 菜单背景
private AudioSource menuBgm;					// 1
public AudioClip BtnAudio;						// 按钮音效
private AudioSource commonAudioS;				// 2
public AudioClip ShotEmptyAudio;				// 空枪
private AudioSource ShotEmptyAudioS;			// 3
public AudioClip DrinkMedkitAudio;
public AudioClip MoneyTakeAudio;
public AudioClip SwitchShotAudio;				// 换枪
public AudioClip GameFailAudio;					// 游戏失败
public AudioClip GameWinAudio;					// 游戏胜利
public AudioClip[] HitAudios;					// 挨打声
private AudioSource hitAudioSrc;				// 4
public AudioClip[] DieAudios;
public AudioClip[] FootStepAudios;				// 走路音效
private AudioSource footStepAudioSrc;			// 5
public AudioClip[] NiceAudios;
private AudioSource niceAudioSrc;				// 6
public AudioClip[] MineAudios;					// 爆炸声
private AudioSource MineAudioSrc;				// 7
public AudioClip[] NewGameAudios;				// 新游戏开始声
private AudioSource NewGameAudioSrc;			// 8

/// <summary>
/// Index into FootStepAudios for the next step. It moves by stepDirection and stays between 0 and
/// 3.
/// </summary>
private int footStepIndex = 0;
/// <summary>
/// Set in Awake, so it is null until then; if several managers exist, it holds the one that woke
/// last.
/// </summary>
public static AudioManager instance;

public AudioClip TimeDown;
private AudioSource TimeDownSrc;

/// <summary>
/// Either +1 or -1; FootStepSound flips it at the ends of the clip range.
/// </summary>
int stepDirection = 1;
// Use this for initialization
void Awake () {

	instance = this;
	
		//时间不够背景音乐
		TimeDownSrc = gameObject.AddComponent ("AudioSource") as AudioSource;
		TimeDownSrc.loop = false;
		TimeDownSrc.playOnAwake = false;
		TimeDownSrc.clip = TimeDown;
		TimeDownSrc.volume = 1.0f;
		TimeDownSrc.rolloffMode = AudioRolloffMode.Logarithmic;

	commonAudioS = gameObject.AddComponent("AudioSource") as AudioSource;						// 初始化按钮音效
	commonAudioS.loop = false;
	commonAudioS.playOnAwake = false;
	commonAudioS.clip = BtnAudio;
	commonAudioS.volume = 1f;
	commonAudioS.rolloffMode = AudioRolloffMode.Logarithmic;

	ShotEmptyAudioS = gameObject.AddComponent ("AudioSource") as AudioSource;		// 初始化空枪音效
	ShotEmptyAudioS.loop = false;
	ShotEmptyAudioS.playOnAwake = false;
	ShotEmptyAudioS.clip = ShotEmptyAudio;
	ShotEmptyAudioS.volume = 1f;
	ShotEmptyAudioS.rolloffMode = AudioRolloffMode.Logarithmic;

	hitAudioSrc = gameObject.AddComponent("AudioSource") as AudioSource;					// 初始化击中音效
	hitAudioSrc.loop = false;
	hitAudioSrc.playOnAwake = false;
	// HitAudios, FootStepAudios, NiceAudios, MineAudios and NewGameAudios must each hold at least
	// one clip, or Awake stops at the first missing one and the sources after it are never
	// created.
	hitAudioSrc.clip = HitAudios[0];
	hitAudioSrc.volume = 1f;
	hitAudioSrc.rolloffMode = AudioRolloffMode.Logarithmic;

	menuBgm = gameObject.AddComponent("AudioSource") as AudioSource;						// 初始化菜单背景
	// The only looping source; Update pauses and resumes it rather than replaying it per call.
	menuBgm.loop = true;
	menuBgm.playOnAwake = false;
	menuBgm.clip = MenuBgmAudio;
	menuBgm.volume = 1f;
	menuBgm.rolloffMode = AudioRolloffMode.Logarithmic;

	footStepAudioSrc = gameObject.AddComponent("AudioSource") as AudioSource;					// 初始化走路声
	footStepAudioSrc.loop = false;
	footStepAudioSrc.playOnAwake = false;
	footStepAudioSrc.clip = FootStepAudios[0];
	footStepAudioSrc.rolloffMode=AudioRolloffMode.Logarithmic;
	footStepAudioSrc.volume = 1f;
	
	niceAudioSrc = gameObject.AddComponent("AudioSource") as AudioSource;						// 初始化说话声
	niceAudioSrc.loop = false;
	niceAudioSrc.playOnAwake = false;
	niceAudioSrc.clip = NiceAudios[0];
	niceAudioSrc.volume = 1f;
	niceAudioSrc.rolloffMode = AudioRolloffMode.Logarithmic;

	MineAudioSrc = gameObject.AddComponent("AudioSource") as AudioSource;					// 初始化爆炸声
	MineAudioSrc.loop = false;
	MineAudioSrc.playOnAwake = false;
	MineAudioSrc.clip = MineAudios[0];
	MineAudioSrc.volume = 1f;
	MineAudioSrc.rolloffMode = AudioRolloffMode.Logarithmic;

	NewGameAudioSrc = gameObject.AddComponent("AudioSource") as AudioSource;				// 初始化新游戏开始音效
	NewGameAudioSrc.loop = false;
	NewGameAudioSrc.playOnAwake = false;
	NewGameAudioSrc.clip = NewGameAudios[0];
	NewGameAudioSrc.volume = 1f;
	NewGameAudioSrc.rolloffMode = AudioRolloffMode.Logarithmic;
}

/// <summary>
/// MineAudioSrc is used with indexes 0 to 3 across four methods, so MineAudios needs at least four
/// clips.
/// </summary>
public void BombAudio()
{
	if(Data.ShenyinKai==true){
		MineAudioSrc.clip = MineAudios[3];
		MineAudioSrc.Play();
	}else{}
}
public void BombFastAudio()
{
	if(Data.ShenyinKai==true){
		MineAudioSrc.clip = MineAudios[1];
		MineAudioSrc.Play();
	}else{}
}
/// <summary>
/// commonAudioS is shared by the button, medkit, money, weapon-switch, fail, win and death sounds;
/// each call replaces the clip and restarts, cutting off the previous sound.
/// </summary>
public void BtnClickAudio()
{
	if(Data.ShenyinKai==true){
		commonAudioS.clip = BtnAudio;
		commonAudioS.Play();
	}else{}
}
public void DrinkMedkitSound()
{
	if(Data.ShenyinKai==true){
		commonAudioS.clip = DrinkMedkitAudio;
		commonAudioS.Play();
	}else{}
}
public void ExplodeAudio()
{
	if(Data.ShenyinKai==true){
		MineAudioSrc.clip = MineAudios[0];
		MineAudioSrc.Play();
	}else{}
}
public void FootStepSound()
{
	if(Data.ShenyinKai==true){
		// A new step starts only after the current one finishes, so rapid calls don't stack, and
		// the index advances only when a clip actually plays.
		if(footStepAudioSrc.isPlaying == false){
			footStepAudioSrc.clip = FootStepAudios[footStepIndex];
			footStepAudioSrc.Play();
			// Ping-pongs through clips 0,1,2,3,2,1,0,1…, so FootStepAudios needs at least four
			// entries. At index 3, stepDirection becomes -1 and the next step plays index 2.
			if(footStepIndex>=3)
				stepDirection=-1;
			else if(footStepIndex<=0)
				stepDirection=1;		
			footStepIndex+=stepDirection;
		}
	}
}
public void MoneyTakeSound()
{
	if(Data.ShenyinKai==true){
		commonAudioS.clip = MoneyTakeAudio;
		commonAudioS.Play();
	}else{}
}
/// <summary>
/// The pause holds only while the game is in GAME_PLAY or Data.YinyueKai is false; otherwise Update
/// plays the music again on the next frame.
/// </summary>
public void PauseMusic()
{
	if(menuBgm.isPlaying){
		menuBgm.Pause();
	}
}
public void PanelButtonClickAudio()
{
	if(Data.ShenyinKai==true){
		MineAudioSrc.clip = MineAudios[2];
		MineAudioSrc.Play();
	}else{}
}
public void PlayFail()
{
	if(Data.ShenyinKai==true){
		commonAudioS.clip = GameFailAudio;
		commonAudioS.Play();
	}else{}
}
public void PlayGDie()
{
	if(Data.ShenyinKai==true){
		// The integer Random.Range excludes its upper bound; with three clips x is 0, 1 or 2.
		int x = UnityEngine.Random.Range(0,DieAudios.Length);
		commonAudioS.clip = DieAudios[x];
		commonAudioS.Play();
	}else{}
}
public void PlayHit()
{
	if(Data.ShenyinKai==true){
		int x = UnityEngine.Random.Range(0,HitAudios.Length);
		hitAudioSrc.clip = HitAudios[x];
		hitAudioSrc.Play();
	}else{}
}
public void PlayMenuAudio()
{
	if(Data.YinyueKai==true){
		menuBgm.Play();
	}else{}
}
public void PlayNiceSound()
{
	if(Data.ShenyinKai==true){
		int x = UnityEngine.Random.Range(0,NiceAudios.Length);
		niceAudioSrc.clip = NiceAudios[x];
		niceAudioSrc.Play();
	}else{}
}
public void PlayWin()
{
	if(Data.ShenyinKai==true){
		commonAudioS.clip = GameWinAudio;
		commonAudioS.Play();
	}else{}
}
public void ShotEmptySound(){
	if(Data.ShenyinKai==true){	
		// Unlike most effects, this one is never restarted mid-play, and it always uses the clip
		// set in Awake.
		if(ShotEmptyAudioS.isPlaying == false){
			ShotEmptyAudioS.Play();
		}
	}
}
public void SwitchShotSound()
{
	if(Data.ShenyinKai==true){
		commonAudioS.clip = SwitchShotAudio;
		commonAudioS.Play();
	}else{}
}

public void TimeDownAudio()
{
	if(Data.ShenyinKai==true){
		TimeDownSrc.clip = TimeDown;
		TimeDownSrc.Play();
	}else{}
}
void Update () {

	// Runs every frame, so menu music follows the game state without callers managing it.
	if(Data.YouxiZhuangTai == Data.GState.GAME_PLAY){
		if(menuBgm.isPlaying){
			menuBgm.Pause();
		}
	}else{
		if(!menuBgm.isPlaying && Data.YinyueKai){
			menuBgm.Play();
		}
	}
}
}
