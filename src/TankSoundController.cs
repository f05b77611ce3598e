/*
 * Plays tank clips on one AudioSource it adds in Start. Tank calls these methods by name through
 * SendMessage. Since there is only one source, each new clip replaces the one playing, and nothing
 * plays while Data.ShenyinKai is false.
 */
using UnityEngine;

public class TankSoundController : MonoBehaviour {
	public AudioClip tankgAttack;
	public AudioClip tankDie;
	public AudioClip tankRun;
	
	private AudioSource source;
	float dieVolume = 1f;
	
	void Start()
	{
		source = gameObject.AddComponent("AudioSource") as AudioSource;
		source.loop = false;
		source.playOnAwake = false;
		// Quiet default volume with linear distance falloff.
		source.volume = 0.3f;
		source.rolloffMode = AudioRolloffMode.Linear;
	}

	public void StopSound()
	{
		source.Stop();
	}

	public void TankAttackSound()
	{
		if (Data.ShenyinKai == false)
		{
			return;
		}
		source.clip = tankgAttack;
		source.loop = false;
		source.Play();
	}

	public void TankRunSound()
	{
		if (Data.ShenyinKai == false)
		{
			return;
		}
		source.clip = tankRun;
		// The run clip loops until another clip replaces it or StopSound is called.
		source.loop = true;
		source.Play();
	}

	public void TankDieSound()
	{
		if (Data.ShenyinKai == false)
		{
			return;
		}
		source.clip = tankDie;
		source.loop = false;
		source.Play();
	}
}
