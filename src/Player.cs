/*
 * Drives the first-person player each frame while the game state is GAME_PLAY. Update turns
 * keyboard keys or the shared joystick into movement, then handles at most one of fire, reload,
 * sight or jump from static flags set by other code. Most shots cast a ray from screen centre and
 * route the hit by collider tag; ammo and counters live in the static Data class. Animation and
 * sound go to child components through BroadcastMessage. initPlay must run before Update, because
 * it fetches the controller, joystick, aim textures and sight object, and setShoot later completes
 * reloads and temporary sight exits.
 */
using System;
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every Player and keeps its value until code assigns it;
	/// ApplyDamage lowers it and PlayerDie sets it to 0.
	/// </summary>
	public static int CurLifeValue = 100;
	/// <summary>
	/// Minimum seconds between shots for every index except 5, which shoot holds to 0.25 s.
	/// </summary>
	public static float ShootingInterval = 0.15f;
	private static GUITexture aimGuiTextures0;
	private static GUITexture aimGuiTextures1;
	public Transform MuzzlePos;
	private CharacterController charCtrl;
	/// <summary>
	/// Time of the last doShoot; shoot measures the fire interval from it and ShowAim picks the
	/// crosshair by it.
	/// </summary>
	private float startShootTime;
	private float startDoJump;
	/// <summary>
	/// How far MoveGuns has pushed the weapon forward, kept near 0 to 0.015 so RecoverMoveGuns can
	/// move it back exactly.
	/// </summary>
	private float moveAimDist;
	private RaycastHit hitRay;
	/// <summary>
	/// Vertical offset from the character to PlayerCtrl, taken in initPlay; DoNoHide uses it to
	/// restore standing height.
	/// </summary>
	private float charCtrlHeight;
	public GameObject PlayerCtrl;
	public GameObject WeaponObject;
	private bool enableShoot;
	private bool isDraw;
	private bool isReload;
	private bool isJump;
	public bool IsSquat;
	public LayerMask CanShotLayerMask;
	/// <summary>
	/// Both aim points are set to screen centre by initPlay; doShoot casts from aimSightVec3 when
	/// sighted and from aimVec3 otherwise.
	/// </summary>
	private Vector3 aimVec3;
	private Vector3 aimSightVec3;
	public static bool isSight;
	private static GameObject sightObj;
	private float standMoveSpeed = 5f;
	private float squatMoveSpeed = 2.5f;
	private float moveSpeed = 5f;
	/// <summary>
	/// Set when a shot or a reload drops the sight, so setShoot knows to bring it back.
	/// </summary>
	private bool isTmpSight;
	/// <summary>
	/// Weapon bob rate per second; MoveGuns flips its sign at each end of the 0 to 0.015 range.
	/// </summary>
	private float stepD = 0.04f;
	/// <summary>
	/// Multiplier on moveSpeed: 1.5 while running, 1 while walking.
	/// </summary>
	private float runSpeed = 1.5f;
	public static bool isGameOver;
	public static GameController GameCtrl;
	/// <summary>
	/// Read by Update, which clears the reload, sight and jump flags after handling them; fire is
	/// not cleared there, so shoot runs every frame it stays true.
	/// </summary>
	public static bool isPressedFire;
	public static bool isPressedReload;
	public static bool isPressedSight;
	public static bool isPressedJump;
	private static Joystick joystickS;
	public ParticleSystem FireEffect;
	public GameObject Grenade;
	private Data.GunType GType;
	public GameObject KFGICON;
	public static bool isCameraKick;
	/// <summary>
	/// Update keeps IsInShootContinue true for 0.1 s after this time.
	/// </summary>
	public float shootContinueTime;
	public static bool IsInShootContinue;
	private bool isMove;
	private bool isRun;
	private bool isIdle;
	private bool isAniJump;
	private Vector3 pushDirection;
	private bool isBoomPlayer;
	private float boomStartTime;
	/// <summary>
	/// Set when fire is pressed while running; MovePlayer then walks with shooting enabled until
	/// the stick position changes.
	/// </summary>
	private bool isRunToShoot;
	/// <summary>
	/// Last stick position seen, used to notice any change of the stick.
	/// </summary>
	private Vector2 prePos;
	
	public void ApplyDamage ( float lv  )
	{
		if ( !isGameOver )
		{
			// Damage is scaled by Data.FangYuLv and truncated: 10 × 0.5 removes 5 points, while 10
			// × 0.09 = 0.9 removes none.
			float value = lv * Data.FangYuLv;
			CurLifeValue -= ( int ) value;
			// Even on a killing hit the hit effect and the update message still follow, since
			// PlayerDie only sets flags and broadcasts.
			if (CurLifeValue <= 0)
			{
				PlayerDie ();
			}
			// The effect takes the muzzle's x and y but the player's z.
			Vector3 effectPos = transform.position;
			effectPos.y = MuzzlePos.position.y;
			effectPos.x = MuzzlePos.position.x;
			GameCtrl.CreateHitBodyEffect ( effectPos );
			Messenger.Broadcast ( "updatePlayData" );
		}
	}
	
	public void DoHide ()
	{
		Vector3 pos = PlayerCtrl.transform.position;
		// Drops the view 0.7 units; DoNoHide restores it from charCtrlHeight rather than adding
		// 0.7 back.
		pos.y -= 0.7f;
		PlayerCtrl.transform.position = pos;
		moveSpeed = squatMoveSpeed;
		IsSquat = true;
		// On sniper levels the sniperBox colliders are enabled while squatting and disabled again
		// by DoNoHide.
		if ( Data.SniperLevel )
		{
			for (int i = 0; i < GameController.sniperBox.Length; i++) 
			{
				GameController.sniperBox [i].transform.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}
	
	private void DoJump ()
	{
		// isAniJump makes the jump animation broadcast once per jump.
		if ( !isAniJump )
		{
			isAniJump = true;
			BroadcastMessage ( "shootJump", SendMessageOptions.DontRequireReceiver );
		}
		
		// For the first 0.3 s the controller rises 7 units per second against the 5.1 units per
		// second Update pulls down when airborne; from 0.3 to 0.6 s only that pull acts, and after
		// 0.6 s a new jump is allowed.
		if ( Time.time - startDoJump < 0.3f )
		{
			Vector3 moveVal;
			moveVal.x = moveVal.z = 0;
			moveVal.y = 7f * Time.deltaTime;
			charCtrl.Move ( moveVal );
		}else if ( Time.time - startDoJump > 0.6f ){
			isJump = false;
			isAniJump = false;
		}
	}
	
	public void DoNoHide ()
	{
		Vector3 pos = PlayerCtrl.transform.position;
		pos.y = charCtrl.transform.position.y + charCtrlHeight;
		PlayerCtrl.transform.position = pos;
		moveSpeed = standMoveSpeed;
		IsSquat = false;
		if ( Data.SniperLevel )
		{
			for (int i = 0; i < GameController.sniperBox.Length; i++) 
			{
				GameController.sniperBox [i].transform.GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}
	
	private void doShoot ()
	{
		shootContinueTime = Time.time;
		// One round is taken from the current index's count first, also when index 5 throws
		// instead of firing.
		Data.QiangZiDan [Data.ShiYongQiang]--;
		startShootTime = Time.time;
		if ( Data.ShiYongQiang != 5 )
		{
			Ray ray;
			if ( !isSight )
			{
				// MuzzlePos is looked up by name only when unset; the flash moves to it only when
				// not sighted.
				if ( MuzzlePos == null )
				{
					GameObject t = GameObject.Find ( "shootPos" );
					MuzzlePos = t.transform;
				}
				FireEffect.transform.position = MuzzlePos.position;
				FireEffect.transform.rotation = MuzzlePos.rotation;
			}
			FireEffect.Play ();
			if ( isSight )
			{
				ray = Camera.mainCamera.ScreenPointToRay ( aimSightVec3 );
			}else {
				ray = Camera.mainCamera.ScreenPointToRay ( aimVec3 );
			}
			// Only layers in CanShotLayerMask count, and the nearest hit's collider tag picks the
			// branch.
			if ( Physics.Raycast ( ray, out hitRay, float.PositiveInfinity, CanShotLayerMask ) )
			{
				// Head tags send ApplyDamage with true and body tags with false, up the hierarchy;
				// these four tags also count a hit in Data.SheZhongShu.
				if ( hitRay.collider.gameObject.tag == "GangsterHead" )
				{
					GameCtrl.CreateHitBodyEffect ( hitRay.point );
					hitRay.collider.gameObject.SendMessageUpwards ( "ApplyDamage", true );
					Data.SheZhongShu ++;
				}else if ( hitRay.collider.gameObject.tag == "GangsterBody" )
				{
					GameCtrl.CreateHitBodyEffect ( hitRay.point );
					hitRay.collider.gameObject.SendMessageUpwards ( "ApplyDamage", false );
					Data.SheZhongShu ++;
				}else if ( hitRay.collider.gameObject.tag == "DogHead" )
				{
					GameCtrl.CreateHitBodyEffect ( hitRay.point );
					hitRay.collider.gameObject.SendMessageUpwards ( "ApplyDamage", true );
					Data.SheZhongShu ++;
				}else if ( hitRay.collider.gameObject.tag == "DogBody" )
				{
					GameCtrl.CreateHitBodyEffect ( hitRay.point );
					hitRay.collider.gameObject.SendMessageUpwards ( "ApplyDamage", false );
					Data.SheZhongShu ++;
				}else if ( hitRay.collider.gameObject.tag == "Medical" )
				{
					GameCtrl.CreateHitGroundEffect ( hitRay.point );
					// Sent to the hit object alone, with no argument.
					hitRay.collider.gameObject.SendMessage ( "ApplyDamage" );
				}else if ( hitRay.collider.gameObject.tag == "HostageCube" )
				{
					GameCtrl.CreateHitGroundEffect ( hitRay.point );
					// When HostageMgr allows it, the cube is hidden and UIGameIn plays its effect
					// 4.5 units below the cube and 2.5 units back in z.
					if (HostageMgr._instance.isCanShootWater)
					{
						Vector3 effectPos = new Vector3(hitRay.collider.gameObject.transform.position.x,hitRay.collider.gameObject.transform.position.y-4.5f,hitRay.collider.gameObject.transform.position.z-2.5f);
						hitRay.collider.gameObject.SetActive(false);
						UIGameIn.instance.FireGoOut(effectPos);
					}
				}else{
					GameCtrl.CreateHitGroundEffect ( hitRay.point );
				}
			}
			ShootSoundAndAnim ();
		}else {
			// The grenade spawns 1.4 s later; shooting stays off until enableShoot is set again,
			// for example by setShoot.
			Invoke ( "ThrowGrenade", 1.4f );
			enableShoot = false;
			BroadcastMessage ( "shoot1", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	private void DoTmpNoSight ( bool reload = false )
	{
		// Only indices 0 to 4 have a sight. A sighted gun leaves it and marks isTmpSight; shooting
		// is blocked either way.
		if ( IsAWP () )
		{
			if (isSight)
			{
				isSight = false;
				switchSightOrNo();
				isTmpSight = true;
			}
			enableShoot = false;
		}
	}
	
	public void initPlay ()
	{
		aimGuiTextures0 = GameController.instance.AimTexture1;
		aimGuiTextures1 = GameController.instance.AimTexture2;
		// Screen centre in pixels, z 0, as ScreenPointToRay expects.
		aimSightVec3.x = Screen.width * 0.5f;
		aimSightVec3.y = Screen.height * 0.5f;
		aimSightVec3.z = 0;
		aimVec3 = aimSightVec3;
		charCtrl = GetComponent<CharacterController>();
		// Measured once here, while standing; DoHide and DoNoHide rely on it.
		charCtrlHeight = PlayerCtrl.transform.position.y - charCtrl.transform.position.y;
		joystickS = GameController.instance.JoystickS;
		sightObj = GameController.instance.SniperSight;
		sightObj.SetActiveRecursively ( false );
		GameCtrl = GameController.instance;
		enableShoot = false;
		// Makes the first playing Update broadcast draw once.
		isDraw = true;
		isSight = false;
		if ( Data.ShiYongQiang != 11 ) {
			BroadcastMessage ( "BoltpullSound" );
		}
	}
	
	private bool IsAWP ()
	{
		return Data.ShiYongQiang <= 4 && Data.ShiYongQiang >= 0;
	}
	
	public void Jump ()
	{
		if ( !IsSquat && !isJump )
		{
			isJump = true;
			startDoJump = Time.time;
		}
	}
	
	private void MoveGuns ()
	{
		// A frame's step is deltaTime × stepD: at 60 fps 0.0167 × 0.04 ≈ 0.00067, so the weapon
		// reaches 0.015 in about 23 frames and turns back. Steps above 0.016 are clamped to 0.015.
		float per = Time.deltaTime * stepD;
		if ( Mathf.Abs ( per ) > 0.016f )
		{
			if ( per < 0f ) {
				per = -0.015f;
			}else {
				per = 0.015f;
			}
		}
		moveAimDist += per;
		WeaponObject.transform.Translate ( Vector3.forward * per );
		// The sign flips after the move, so the offset can pass 0.015 or 0 by one step.
		if ( moveAimDist >= 0.015f )
		{
			stepD = -Mathf.Abs ( stepD );
		}else if ( moveAimDist <= 0 ){
			stepD = Mathf.Abs ( stepD );
		}
	}
	
	public void BoomPlayerInit ( Vector3 direction )
	{
		// Update runs BoomPlayer for 1 s from this time; a new call restarts that second with the
		// new direction.
		pushDirection = direction;
		isBoomPlayer = true;
		boomStartTime = Time.time;
	}
	
	/// <summary>
	/// Pushes the player along pushDirection, taken in player space, at 3 units per second; Update
	/// calls it for 1 s after BoomPlayerInit.
	/// </summary>
	public void BoomPlayer ()
	{
		// Skipped while GameController.isInstallMine or IsSwitchWeapon is set, as in MovePlayer.
		if ( !GameController.isInstallMine && !GameController.IsSwitchWeapon )
		{
			MoveGuns ();
			SpeedUp ();
			Vector3 pushVec = PlayerCtrl.transform.TransformDirection ( pushDirection );
			charCtrl.Move ( pushVec * Time.deltaTime * 3 );
		}
	}
	
	public void MovePlayer ()
	{
		if ( !GameController.isInstallMine && !GameController.IsSwitchWeapon )
		{
			Vector2 position = joystickS.position;
			// Any change of the stick ends the walk forced by isRunToShoot.
			if ( position != prePos )
			{
				prePos = position;
				isRunToShoot = false;
			}
			// Below 0.15 on both axes the stick counts as released.
			if ( Mathf.Abs ( position.y ) >= 0.15f || Mathf.Abs ( position.x ) >= 0.15f )
			{
				if ( isSight )
				{
					isIdle = false;
					isMove = true;
					enableShoot = true;
					BroadcastMessage ( "walk", SendMessageOptions.DontRequireReceiver );
					runSpeed = 1f;
				}else if ( isRunToShoot ) {
					isIdle = false;
					isMove = true;
					enableShoot = true;
					BroadcastMessage ( "walk", SendMessageOptions.DontRequireReceiver );
					runSpeed = 1f;
				} else {
					// Running needs |y| above 0.48: the keyboard's w and s (0.5) run, while a and
					// d only walk.
					if ( position.y > 0.48f || position.y < -0.48f )
					{
						isMove = true;
						isIdle = false;
						isRun = true;
						BroadcastMessage ( "run", SendMessageOptions.DontRequireReceiver );
						runSpeed = 1.5f;
					}else{
						isIdle = false;
						isMove = true;
						isRun = false;
						BroadcastMessage ( "walk", SendMessageOptions.DontRequireReceiver );
						runSpeed = 1f;
					}
				}
				MoveGuns ();
				SpeedUp ();
				Vector3 direction = Vector3.forward * position.y + Vector3.right * position.x;
				// Normalizing keeps diagonal input no faster than straight input; speed is
				// moveSpeed × runSpeed, e.g. 5 × 1.5 = 7.5 units per second standing and running.
				direction.Normalize ();
				Vector3 dir = PlayerCtrl.transform.TransformDirection ( direction );
				charCtrl.Move ( dir * Time.deltaTime * moveSpeed * runSpeed );
				if ( !IsSquat ) {
					AudioManager.instance.FootStepSound ();
				}
				
			} else {
				// Zeroing moveSpeed makes the next movement ramp up again through SpeedUp.
				moveSpeed = 0;
				RecoverMoveGuns ();
			}
		}
	}
	
	public void PlayerDie ()
	{
		isGameOver = true;
		CurLifeValue = 0;
		// The revive prompt shows only while ShowRevive.ReviveTimes is below 1; otherwise
		// showGameOver is sent with false.
		if ( ShowRevive.ReviveTimes < 1 )
		{
			Messenger.Broadcast ( "ShowRevive" );
		}else {
			Messenger<bool>.Broadcast ( "showGameOver", false );
		}
		
	}
	
	private void RecoverMoveGuns ()
	{
		// Moving back by the stored offset returns the weapon to rest from any point of the bob.
		if ( moveAimDist != 0 )
		{
			WeaponObject.transform.Translate ( Vector3.forward * -moveAimDist );
			moveAimDist = 0;
		}
		isMove = false;
		isRun = false;
		// idle and stopCamera go out only on the change from moving to still, not on every still
		// frame.
		if ( !isIdle )
		{
			isIdle = true;
			BroadcastMessage ( "stopCamera", SendMessageOptions.DontRequireReceiver );
			BroadcastMessage ( "idle", SendMessageOptions.DontRequireReceiver );
		}
	}
	
	/// <summary>
	/// manual is true when the player asked for the reload. Returns false only when no reload was
	/// needed or one is already running. A manual reload with a full magazine is refused. An
	/// automatic one happens only when the magazine is empty.
	/// </summary>
	private bool ReloadGun ( bool manual )
	{
		if ( isReload )
		{
			return false;
		}
		if ( !manual && Data.QiangZiDan [Data.ShiYongQiang] != 0 )
		{
			return false;
		} 
		if ( manual && Data.QiangZiDan [Data.ShiYongQiang] == Data.YiheZidanShu [Data.ShiYongQiang] )
		{
			return false;
		}
		// A reload starts only while Data.DanHeShangXian for the index is above 0; the magazine is
		// refilled later in setShoot.
		if ( Data.DanHeShangXian [Data.ShiYongQiang] > 0 )
		{
			DoTmpNoSight ( true );
			isReload = true;
			BroadcastMessage ( "reload", SendMessageOptions.DontRequireReceiver );
			BroadcastMessage ( "ReloadSound", SendMessageOptions.DontRequireReceiver );
			enableShoot = false;
		} else {
			// With no reserve it still returns true, so shoot does not fire and an empty magazine
			// only plays the empty sound.
			AudioManager.instance.ShotEmptySound ();
			if ( Data.ShiYongQiang == 12 ) {
				BroadcastMessage ( "shootEmpty", SendMessageOptions.DontRequireReceiver );
			}
		}
		return true;
	}
	
	public void setShoot ( bool b )
	{
		enableShoot = b;
		// A sight dropped by DoTmpNoSight comes back here unless the current index is now 5 or
		// above.
		if ( isTmpSight )
		{
			isSight = true;
			if ( isSight && Data.ShiYongQiang >= 5 )
			{
				isSight = false;
			}
			switchSightOrNo ();
			isTmpSight = false;
		}
		// Finishes a reload: the magazine is set to Data.YiheZidanShu for the index and
		// Data.BaoCunZiDanJia gets Data.DanHeShangXian less one.
		if ( isReload )
		{
			Data.QiangZiDan [Data.ShiYongQiang] = Data.YiheZidanShu [Data.ShiYongQiang];
			Data.BaoCunZiDanJia ( Data.ShiYongQiang, Data.DanHeShangXian [Data.ShiYongQiang] - 1 );
			Messenger.Broadcast ( "updatePlayData" );
			isReload = false;
		}
	}
	
	private void shoot ()
	{
		// On an empty magazine ReloadGun(false) starts a reload or plays the empty sound, and its
		// true result blocks the shot.
		if ( enableShoot && !ReloadGun ( false ) )
		{
			float curtime = Time.time - startShootTime;
			// Index 5 has its own 0.25 s gap and skips the running check and ShootSound.
			if ( Data.ShiYongQiang == 5 )
			{
				if ( curtime >= 0.25f )
				{
					Data.SheJiShu ++;
					doShoot ();
					Messenger.Broadcast ( "updatePlayData" );
				}
			}else if ( curtime >= ShootingInterval ) {
				// A shot while running is spent on leaving the run: fire is cleared and MovePlayer
				// then walks with shooting enabled.
				if ( isRun )
				{
					isRunToShoot = true;
					isPressedFire = false;
					isRun = false;
					return;
				}
				BroadcastMessage ( "ShootSound", SendMessageOptions.DontRequireReceiver );
				Data.SheJiShu ++;
				doShoot ();
				Messenger.Broadcast ( "updatePlayData" );
			}
		}
	}
	
	private void ShootSoundAndAnim ()
	{
		// A sighted gun of index 0 to 4 leaves the sight after each shot until setShoot restores
		// it.
		DoTmpNoSight ();
		BroadcastMessage ( "shoot1", SendMessageOptions.DontRequireReceiver );
	}
	
	private void ShowAim ()
	{
		// The second crosshair shows for 0.2 s after each shot, then the first returns.
		if ( Time.time - startShootTime >= 0.2f )
		{
			aimGuiTextures1.enabled = false;
			aimGuiTextures0.enabled = true;
		}else {
			aimGuiTextures0.enabled = false;
			aimGuiTextures1.enabled = true;
		}
	}
	
	private void SpeedUp ()
	{
		float maxSpeed;
		if ( IsSquat ) {
			maxSpeed = squatMoveSpeed;
		}else {
			maxSpeed = standMoveSpeed;
		}
		// moveSpeed rises 10 per second up to the cap: from 0, standing speed 5 takes 0.5 s and
		// squat speed 2.5 takes 0.25 s; a value above the cap is cut to it.
		if ( moveSpeed >= maxSpeed ) {
			moveSpeed = maxSpeed;
		}else {
			moveSpeed += Time.deltaTime * 10f;
		}
	}
	
	private void switchSightOrNo ()
	{
		if ( isSight )
		{
			// The sighted view uses Data.ShiJiao as field of view, hides the weapon and both
			// crosshairs and enables shooting; leaving it restores 60.
			Camera.mainCamera.fov = Data.ShiJiao;
			sightObj.SetActiveRecursively ( true );
			WeaponObject.SetActiveRecursively ( false );
			aimGuiTextures0.enabled = false;
			aimGuiTextures1.enabled = false;
			enableShoot = true;
		}else {
			Camera.mainCamera.fov = 60;
			sightObj.SetActiveRecursively ( false );
			WeaponObject.SetActiveRecursively ( true );
		}
	}
	
	private void ThrowGrenade ()
	{
		// Spawned at the muzzle and pushed with force 2500 along the main camera's forward
		// direction.
		GameObject t = Instantiate ( Grenade, MuzzlePos.transform.position, Quaternion.identity) as GameObject;
		t.rigidbody.AddForce ( Camera.main.transform.forward * 2500 );
	}
	
	private void Update ()
	{
		if ( Data.YouxiZhuangTai == Data.GState.GAME_PLAY )
		{
			// IsInShootContinue stays true for 0.1 s after each doShoot.
			if ( Time.time - shootContinueTime < 0.1f )
			{
				IsInShootContinue = true;
			}else{
				IsInShootContinue = false;
			}
			if ( isBoomPlayer )
			{
				if ( Time.time - boomStartTime < 1.0f )
				{
					BoomPlayer ();
				}else {
					isBoomPlayer = false;
				}
			}
		}
		if ( Data.YouxiZhuangTai == Data.GState.GAME_PLAY )
		{
			// Gravity here is a constant 5.1 units per second downward, not an acceleration.
			if ( !charCtrl.isGrounded ) {
				charCtrl.Move ( Vector3.down * 5.1f * Time.deltaTime );
			}
			if ( !isSight ) {
				ShowAim ();
			}
			if ( isDraw )
			{
				BroadcastMessage ( "draw", SendMessageOptions.DontRequireReceiver );
				isDraw = false;
			}
			// On map index 2 a fall below y -10 ends play; ReviveTimes is set to 10 so PlayerDie
			// sends showGameOver instead of the revive prompt.
			if ( Data.CurMapIndex == 2 )
			{
				if ( transform.position.y < -10f && !isGameOver )
				{
					AudioManager.instance.PlayGDie ();
					ShowRevive.ReviveTimes = 10;
					WeaponObject.SetActive ( false );
					PlayerDie ();
				}
			}
			// Any far clip plane under 600 is raised to 1200.
			if ( Camera.mainCamera.farClipPlane < 600 )
			{
				Camera.mainCamera.farClipPlane = 1200;
			}
			isCameraKick = false;
			// Off Android, keys replace the stick one at a time in the order w, s, a, d, each
			// writing a 0.5 stick value before MovePlayer; no key counts as release.
			if ( Application.platform != RuntimePlatform.Android )
			{
				//鍵盤
				if ( Input.GetKey ( "w" ) )
				{
					joystickS.position.x = 0f;
					joystickS.position.y = 0.5f;
					MovePlayer ();
				}else if ( Input.GetKey ( "s" ) )
				{
					joystickS.position.x = 0f;
					joystickS.position.y = -0.5f;
					MovePlayer ();
				}else if ( Input.GetKey ( "a" ) )
				{
					joystickS.position.x = -0.5f;
					joystickS.position.y = 0f;
					MovePlayer ();
				}else if ( Input.GetKey ( "d" ) )
				{
					joystickS.position.x = 0.5f;
					joystickS.position.y = 0f;
					MovePlayer ();
				}else{
					moveSpeed = 0;
					RecoverMoveGuns ();
				}
				
			}else{
				//觸屏
				MovePlayer ();
			}
			
			// One input is handled per frame, in the order fire, reload, sight, jump; the switch
			// sound plays on a sight press even when the toggle is refused.
			if ( isPressedFire ) {
				shoot ();
			}else if ( isPressedReload ) {
				ReloadGun ( true );
				Messenger.Broadcast ( "updatePlayData" );
				isPressedReload = false;
			}else if ( isPressedSight ) {
				AudioManager.instance.SwitchShotSound ();
				if ( IsAWP () && !isTmpSight && !isReload )
				{
					isSight = !isSight;
					switchSightOrNo ();
				}
				isPressedSight = false;
			}else if ( isPressedJump ) {
				Jump ();
				isPressedJump = false;
			}
			// DoJump runs each frame until it clears isJump after 0.6 s.
			if ( isJump )
			{
				DoJump ();
			}
			if ( PlayerCtrl != null )
			{
				// KFGICON copies PlayerCtrl's rotation each frame.
				KFGICON.transform.rotation = PlayerCtrl.transform.rotation;
			}
		}
	}
}
