/*
 * Plays ambient clips while the game state is GAME_PLAY, starting a random clip at once and again
 * every 10 seconds, and stops in any other state. Start creates the AudioSource and needs at least
 * one clip.
 */
using UnityEngine;

public class SceneAudio : MonoBehaviour
{
	public AudioClip[] audioClips;
	private AudioSource audioSrc;
	private float sceneSoundDelay;
	
	private void Start ()
	{
		audioSrc = gameObject.AddComponent ( "AudioSource" ) as AudioSource;
		audioSrc.loop = true;
		audioSrc.playOnAwake = true;
		audioSrc.clip = audioClips [0];
		audioSrc.volume = 0.5f;
		audioSrc.rolloffMode = AudioRolloffMode.Linear;
		Messenger.AddListener ( "PlaySceneAudio", PlaySceneAudio );
	}
	
	private void Update ()
	{
		if ( Data.YouxiZhuangTai == Data.GState.GAME_PLAY )
		{
			// A sceneSoundDelay of 0 marks that no clip has played yet.
			if ( sceneSoundDelay == 0 )
			{
				PlaySceneAudio ();
				sceneSoundDelay = Time.time;
			}else if ( ( Time.time - sceneSoundDelay ) >= 10.0f )
			{
				PlaySceneAudio ();
				sceneSoundDelay = Time.time;
			}
		}else {
			if ( audioSrc.isPlaying )
			{
				audioSrc.Stop ();
			}
		}
	}
	
	public void PlaySceneAudio ()
	{
		// Also reached through the PlaySceneAudio message; it stays silent while Data.ShenyinKai
		// is false.
		if ( !Data.ShenyinKai || Data.YouxiZhuangTai != Data.GState.GAME_PLAY )
		{
			return;
		}
		audioSrc.clip = audioClips [Random.Range ( 0, audioClips.Length )];
		audioSrc.Play ();
	}
}
