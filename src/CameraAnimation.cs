/*
 * Stops the attached legacy Animation on Awake, then cross-fades to "walk" or "run" only if
 * IsHaveAnimationClip finds a clip with that exact name.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {

// Use this for initialization
void Awake () {

		animation.Stop ();
}

public bool IsHaveAnimationClip(string str){
	
	int ClipCount = animation.GetClipCount();
	string[] ClipName = new string[ClipCount];
		
	int j=0;
	foreach(AnimationState state in animation)
	{
		ClipName[j]=state.name;
		j=j+1;
	}
			
	foreach (string s in ClipName)
	{
		if(s.Equals(str)){
			return true;
		}
		
	}
	return false;
}

public void walk(){
	if(IsHaveAnimationClip("walk")){
		animation.CrossFade("walk");
	}
}

public void run(){
	if(IsHaveAnimationClip("run")){
		animation.CrossFade("run");
	}
}

public void stopCamera(){
	animation.Stop();
}

}
