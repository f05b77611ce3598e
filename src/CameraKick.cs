using UnityEngine;
using System.Collections;

public class CameraKick : MonoBehaviour
{
	public float CameraYawAmt;
	public float CameraPitchAmt;
	public float CameraRollAmt;
	public float dampOriginX;
	public float dampOriginY;
	public Transform weaponCameraTransform;

	
	public bool isInPainKickUp;
	private Transform myTransform;
	
	private float lastPainKickTime;
	private float landValue;
	private float gunDown;
	
	private Quaternion painKickQ;
	
	private float returnSpeed = 4f;
	private float landAmt = 20f;
	private float landTime = 0.35f;
	private float landStartTime;
	private float landElapsedTime;
	private	bool landState = false;


	public Vector3 bobAngles = new Vector3(0,0,0);

	private Vector3 initPos = Vector3.zero;
	public bool isCameraStart = true;
	public int inputX;
	public int inputY;
	public bool isGround = false;

	
	public void endPainKick()
	{
		isInPainKickUp = false;
	}

	void Start()
	{
		myTransform = transform;

		StartCoroutine(InitCameraPos());


	}

	IEnumerator InitCameraPos()
	{
		// Waits one second before capturing the rest position; until then initPos stays zero.
		yield return new WaitForSeconds(1);
		initPos = transform.localPosition;
	}
	
	public void StartPainKick(Quaternion q, Quaternion q2)
	{
		// Every call sets the kick flag, but the first rotation q is used only when no kick is
		// active and more than 4 seconds have passed since the last one; otherwise q2 is used and
		// the timer is left unchanged.
		if (!isInPainKickUp && (Time.time - lastPainKickTime) > 4f)
		{
			isInPainKickUp = true;
			painKickQ = q;
			
			lastPainKickTime = Time.time;
		}
		else
		{
			isInPainKickUp = true;
			painKickQ = q2;
		}
	}
	
	void Update()
	{
		if (Player.isCameraKick)
		{
			inputY = 1;
			isGround = true;
		}
		else
		{
			inputY = 0;
			isGround = false;
		}

		// Skips all camera work while time is stopped or nearly stopped.
		if (Time.timeScale >= 0.01f)
		{
			// Ironsights must be on the same object, because its jumpAmt is written at the end.
			Ironsights iron = transform.GetComponent<Ironsights>();
			
			Vector3 dampPos = initPos +  transform.right * dampOriginX + new Vector3(0, dampOriginY, 0);
			UnityEngine.Camera.main.transform.localPosition = dampPos;
			
			// During the first second after a level loads, the local rotation is forced back to
			// identity each frame.
			if (Time.timeSinceLevelLoad < 1f) 
			{
				returnSpeed = 10032f;
				myTransform.localRotation = Quaternion.identity;
			} 
			else
			{
				returnSpeed = 4f;
			}
			
			// Each added amount is scaled by deltaTime*75, so at 0.02s per frame a pitch amount of
			// 1 adds 1.5 degrees.
			Vector3 newV = new Vector3(
				UnityEngine.Camera.main.transform.localEulerAngles.x - bobAngles.x + CameraPitchAmt* Time.deltaTime * 75,
				UnityEngine.Camera.main.transform.localEulerAngles.y +  CameraYawAmt * Time.deltaTime * 75,
				UnityEngine.Camera.main.transform.localEulerAngles.z - bobAngles.z + CameraRollAmt * Time.deltaTime * 75 
			             );
			
			UnityEngine.Camera.main.transform.localEulerAngles = newV;
			
			landElapsedTime = Time.time - landStartTime;
			
			// The value drops during the first half of landTime and rises during the second half,
			// then resets to 0.
			if(landElapsedTime < landTime)
			{
				if(landElapsedTime > landTime/2f)
				{
					landValue += landAmt * Time.deltaTime;
				}
				else
				{
					landValue -= landAmt * Time.deltaTime;
				}
			}
			else
			{
				landValue = 0;
			}
			// For example, a landValue of -2 gives a jumpAmt of about -0.021.
			gunDown = landValue/96f;
			iron.jumpAmt = gunDown;
		}
	}
}
