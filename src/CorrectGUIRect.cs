using UnityEngine;

/// <summary>
/// Scales every GUITexture tagged "GUI" from an 800x480 layout to the actual screen. A 1600x960
/// screen gives both factors 2.
/// </summary>
public class CorrectGUIRect : MonoBehaviour
{

	/// <summary>
	/// current screen width proportion.
	/// </summary>
	public static float xBili;
	/// <summary>
	/// current screen height proportion.
	/// </summary>
	public static float yBili;

	// Use this for initialization
	void Start ()
	{
		// This function compute correct instance proportion on current screen.
		xBili = Screen.width / 800.0f;	
		yBili = Screen.height / 480.0f;	
		
		GameObject[] guiObjects = GameObject.FindGameObjectsWithTag("GUI");
		foreach (GameObject guiObject in guiObjects) {
			GUITexture guiTexture = guiObject.GetComponent<GUITexture>();
			if (guiTexture) {
				CorrectTexture(guiTexture);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private void CorrectTexture(GUITexture guiTexture) {
		// This function recomputes GUITexture's pixelInset value.
		Rect iRect = guiTexture.pixelInset;
		// Square insets use xBili for their height as well, so they stay square on any aspect
		// ratio.
		if (iRect.width == iRect.height) {
			iRect.height *= xBili;
		} else {
			iRect.height *= yBili;
		}
			
		iRect.x *= xBili;
		iRect.y *= yBili;
		iRect.width *= xBili;
		guiTexture.pixelInset = iRect;
	}
}
