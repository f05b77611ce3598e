/*
 * Shows each string sent as showMsg in MessageText for 3 seconds, then clears and hides the label;
 * a new message replaces the text and restarts the timer.
 */
using UnityEngine;
public class ShowMessageInfo : MonoBehaviour
{
	public UILabel MessageText;
	private string textString;
	private bool isShowInfo;
	private float startTime;
	
	private float showDuration = 3.0f;
	
	private void Awake ()
	{
		Messenger<string>.AddListener ( "showMsg", ShowInfo );
	}
	
	private void Update()
	{
		ShowInfoLogic ();
	}
	
	public void ShowInfo ( string msg )
	{
		textString = msg;
		isShowInfo = true;
		startTime = Time.time;
		MessageText.gameObject.SetActive ( true );
	}
	
	public void ShowInfoLogic(){
		if ( isShowInfo )
		{
			// Until time is up, the text is rewritten every frame.
			if ( ( Time.time - startTime ) > showDuration )
			{
				isShowInfo = false;
				MessageText.text = string.Empty;
				MessageText.gameObject.SetActive ( false );
			}else {
				MessageText.text = textString;
			}
		}
		
	}
}
