/*
 * Shows a touch joystick and turns the player's view from drags. Update places the joystick images
 * wherever a touch begins in the lower-left zone. It hides them when that same finger lifts. Drag
 * events from FingerGestures, subscribed in Start, turn the player only when the drag lies between
 * the joystick zone and the right-hand limit. Start scales those limits from an 800x480 layout to
 * the real screen, so it must run before either path is used. Each look step can also advance a
 * tutorial step and, on pickup levels, show or hide the gun pickup button.
 */
using System;
using UnityEngine;

public class JoystickEvent : MonoBehaviour {
    public GUITexture JoystickBgImg;
    public GUITexture JoyStickImg;
    public Joystick JoystickS;
    public static float XAngle;
    public static float YAngle;

    private Vector2 startPosition;
    private Vector3 rotateAngle;
    private float xScale;
    private float wFixedScale;
    
    private Vector3 aimSightVec3;
    private Ray ray;
    private RaycastHit hitRay;
    public LayerMask CanShotLayerMask;
    private bool isFingerMove = true;
    /// <summary>
    /// Pixel limits laid out for an 800x480 screen; Start multiplies them by the real width or
    /// height ratio, e.g. yMaxV becomes 850 on a 960-pixel-high screen.
    /// </summary>
    float xMaxV = 750.0f;
    float yMaxV = 425.0f;
    float JoyStickXMax = 300;
    int joystickFingerId;
    void Start() {
        
        // Reference width over real width: on a 1600-pixel screen this is 0.5, so a drag on a
        // denser screen turns the view by the same amount.
        xScale = wFixedScale = 800.0f / Screen.width;

        xMaxV *= Screen.width / 800.0f;
        yMaxV *= Screen.height / 480.0f;
        JoyStickXMax *= Screen.width / 800.0f;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;

        aimSightVec3.x = Screen.width * 0.5f;
        aimSightVec3.y = Screen.height * 0.5f;
        aimSightVec3.z = 0.0f;
    }

    // Update is called once per frame
    void Update() {
        for (int i = 0; i < Input.touchCount; i++) {
            Touch realTouch = Input.GetTouch(i);
            // Only touches with x within JoyStickXMax and y within yMaxV show the joystick; the
            // finger that showed it hides it wherever it is lifted.
            if (realTouch.position.x <= JoyStickXMax)
            {
                if (realTouch.position.y <= yMaxV)
                {
                    if (realTouch.phase == TouchPhase.Began)
                    {
                        // Centres each image's pixelInset on the finger by offsetting half its
                        // size; e.g. finger x 100 with a 128-wide background puts its left edge at
                        // 36.
                        Rect touchPos = JoystickBgImg.pixelInset;
                        Vector2 fingerPos = Input.GetTouch(i).position;

                        touchPos.x = fingerPos.x - touchPos.width * 0.5f;
                        touchPos.y = fingerPos.y - touchPos.height * 0.5f;
                        JoystickBgImg.pixelInset = touchPos;

                        touchPos = JoyStickImg.pixelInset;
                        touchPos.x = fingerPos.x - touchPos.width * 0.5f;
                        touchPos.y = fingerPos.y - touchPos.height * 0.5f;
                        JoyStickImg.pixelInset = touchPos;

                        // Called only after both images have been repositioned.
                        JoystickS.JoystickAdjust();

                        JoystickBgImg.gameObject.SetActive(true);
                        JoyStickImg.gameObject.SetActive(true);
                        // Remembered so that only this finger's release hides the joystick below.
                        joystickFingerId = realTouch.fingerId;
                    }
                }
            }
            if (realTouch.phase == TouchPhase.Ended && realTouch.fingerId == joystickFingerId)
            {
                JoystickBgImg.gameObject.SetActive(false);
                JoyStickImg.gameObject.SetActive(false);
                JoystickS.ResetJoystick();
            }
        }
    }

    public void FingerMoveEnable() {
        isFingerMove = true;
    }
    public void FingerMoveDisable() {
        isFingerMove = false;
    }

    void PlayerControllerRotate(Vector2 fingerPos) {
        // Sensitivity follows camera field of view and Data.LingMinDu: with wFixedScale 0.5, fov
        // 60 and LingMinDu 1 it is 0.501, so a 10-pixel upward drag pitches by -5.01 degrees.
        xScale = wFixedScale * Camera.mainCamera.fov * 0.0167f*Data.LingMinDu;
		float YangleRate = -fingerPos.y * xScale;
		float XangleRate = fingerPos.x * xScale;

        GameController.playerController.Rotate(YangleRate, 0, 0);
        Transform temp = GameController.playerController.transform;
        // Zeroes roll after the pitch step so the controller keeps no z tilt.
        rotateAngle = temp.eulerAngles;
        rotateAngle.z = 0;
        temp.eulerAngles = rotateAngle;

        // Yaw goes to the separate player transform, and only when it exists; pitch stays on the
        // controller.
        if (GameController.PlayerTran)
        {
            GameController.PlayerTran.Rotate(0, XangleRate, 0);
        }

        startPosition = fingerPos;

        // In these tutorial steps, aiming the screen centre at anything on CanShotLayerMask moves
        // the tutorial on one step and saves the new index.
        if (TutorialManager.TutorialIndex == 14 || TutorialManager.TutorialIndex == 5|| TutorialManager.TutorialIndex==11)
        {
            ray = Camera.mainCamera.ScreenPointToRay(aimSightVec3);
            if (Physics.Raycast(ray, out hitRay, Mathf.Infinity, CanShotLayerMask))
            {
                TutorialManager.TutorialIndex++;
                PlayerPrefs.SetInt("TUTORIAL", TutorialManager.TutorialIndex);
            }
        }

        // Levels are numbered from 1, hence the -1 index.
        GameLevelData gld = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
        if (gld.PickUpLevel)
        {
            ray = Camera.mainCamera.ScreenPointToRay(aimSightVec3);
            // Only hits within 3 units count; any other outcome hides the button.
            if (Physics.Raycast(ray, out hitRay, 3, CanShotLayerMask))
            {
				if (hitRay.transform.gameObject.tag.Equals("PickUpGun"))
				{
					UIGameIn.instance.btPickUpGun.SetActive(true);
					// The gun's name comes from the hit object's grandparent; Enum.Parse throws if
					// it is not a GunName member.
					string gunName = hitRay.transform.parent.parent.name;
					UIGameIn.instance.btPickUpGun.GetComponentInChildren<UILabel>().text = gunName;
					UIGameIn.instance.pickGunId = (int)Enum.Parse(typeof(GameLevelData.GunName),gunName);
				}
				else
				{
					UIGameIn.instance.btPickUpGun.SetActive(false);
				}
            }else
			{
				UIGameIn.instance.btPickUpGun.SetActive(false);
			}
        }
    }


	void FingerGestures_OnFingerMove(DragGesture gesture)
	{
		if (GameController.isMouseOverUI) {
			return;
		}

		if (!GameController.playerController || Data.YouxiZhuangTai != Data.GState.GAME_PLAY) {
            return;
        }
        
        // Drags at or left of JoyStickXMax belong to the joystick and those beyond xMaxV are
        // ignored, so only the band between turns the view.
        if ((gesture.Position.x > xMaxV) || (gesture.Position.x <= JoyStickXMax)) {
            return;
        }

        // DeltaMove is the movement since the previous event, so rotation accumulates step by
        // step.
        PlayerControllerRotate(gesture.DeltaMove);
    }

}
