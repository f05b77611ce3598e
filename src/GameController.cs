/*
 * Ties a game session together around the persistent _Player object. Start registers listeners so
 * that "startGame" runs StartGame, which clears old enemies, places the player, equips the
 * selected weapon, resets counters and calls EnemyManager.instance.CreateEnemy. SwitchWeapon
 * instantiates a weapon prefab, copies its references onto _Player's components, moves the
 * prefab's PlayerController in place of the current one and destroys the rest. Update restores the
 * static transforms after those destroys and records press and release positions. Other methods
 * spawn effects and mine markers, report a loss and add coins.
 */
using UnityEngine;






public class GameController : MonoBehaviour
{
    public GameObject HitGroundEff;
    public GameObject HitEBodyEff;
    public Transform LineEffectTran;
    public Transform LineEffectTank;
   public  GameObject SniperSight;
    private Quaternion playerRotation;
  public  Joystick JoystickS;
	public GUITexture AimTexture1;
	public GUITexture AimTexture2;
	/// <summary>
	/// Shared with other scripts. SwitchWeapon points it at the prefab copy it then destroys, and
	/// Update finds _Player again once it reads as null.
	/// </summary>
	public static Transform PlayerTran;
	public static Transform playerController;
    public GameObject[] WeaponPrefabs;
   /// <summary>
   /// True only while SwitchWeapon runs.
   /// </summary>
   public static bool IsSwitchWeapon;


	public static GameController instance;
	public GameObject playController;

	public static bool isInstallMine;

    public GameObject Mine;
    public GameObject MineAperture;

    /// <summary>
    /// Filled with the Box-tagged objects when a sniper level starts; null before that.
    /// </summary>
    public static GameObject[] sniperBox;


    public GameObject WaterObj;
	public GameObject FireObj;
	public GameObject[] Guns;

    public GameObject yuJIngTX;
    public GameObject yuJIngTX1;
    public GameObject tankLineBoom;

	public void AddPointsByAds(string coins)
	{
		Data.ZongShaRenShu=0;
		Data.ZengJiaZongJiShaShu(0);
		// The coins string must parse as an integer, or int.Parse throws before the coin total is
		// saved: JinBiShu 100 and "50" save 150 and show "Get 50 coins".
		Data.BaoCunJinbiShu(Data.JinBiShu+int.Parse(coins));
		Messenger<string>.Broadcast("showMsg","Get "+coins+" coins");
		Messenger.Broadcast("updateStoreData");
	}

    /// <summary>
    /// Unlike EnemyManager's cleanup, this also removes Medical-tagged objects.
    /// </summary>
    private void ClearEnemys()
    {
        GameObject[] deathE = GameObject.FindGameObjectsWithTag("GangstersDeath");
        for (int i = 0; i < deathE.Length; i++)
        {
            Destroy(deathE[i]);
        }
        deathE = GameObject.FindGameObjectsWithTag("Gangsters");
        for (int i = 0; i < deathE.Length; i++)
        {
            Destroy(deathE[i]);
        }
        deathE = GameObject.FindGameObjectsWithTag("Medical");
        for (int i = 0; i < deathE.Length; i++)
        {
            Destroy(deathE[i]);
		}
    }

    public void CreateHitBodyEffect(Vector3 point)
    {
        // Spawned with the main camera's rotation so the effect faces the same way as the camera.
        Instantiate(HitEBodyEff, point, Camera.mainCamera.transform.rotation);
    }

    public void CreateHitGroundEffect(Vector3 point)
    {
        Instantiate(HitGroundEff, point, Camera.mainCamera.transform.rotation);
    }


    public void CreateMine(bool IsMineLevel)
    {
        

        // Nothing spawns unless IsMineLevel is true; each marker is parented to its MinePoint so
        // it moves with it.
        if (IsMineLevel)
        {
            GameObject[] points = GameObject.FindGameObjectsWithTag("MinePoint");
            if (points.Length>0)
            {
                foreach (var item in points)
                {
                    GameObject MineAp = Instantiate(MineAperture, item.transform.position, item.transform.rotation) as GameObject;
                    MineAp.transform.parent = item.transform;
                }
            }
        }
    }

    public void FailLevel()
    {
        // Index 13 reaches SwitchWeapon through the listener set up in Start, which skips storing
        // ShiYongQiang, initPlay and the sound copy for that index.
        Messenger<int>.Broadcast("switchWeapon", 13);
        Messenger<string, int>.Broadcast("PopMsg", "Sorry! You Lost.",2);
    }

    public GameObject[] FindBox()
    {
        return GameObject.FindGameObjectsWithTag("Box");
    }

    public void SetPlayerPosition()
    {
        GameObject[] points = GameObject.FindGameObjectsWithTag("PlayerPos");

        // Requires at least one PlayerPos object; integer Random.Range excludes the upper bound,
        // so any of them may be chosen.
        GameObject temp = points[Random.Range(0, points.Length)];

        PlayerTran.position = temp.transform.position;
        PlayerTran.rotation = temp.transform.rotation;
        // PlayerController takes the same rotation so it matches the spawn point's facing.
        playerController.rotation = PlayerTran.rotation;

    }

    void Start()
    {
        
        instance = this;
        // Found by name, so the scene must hold an object named _Player before this Start runs.
        PlayerTran = GameObject.Find("_Player").transform;
        Messenger<int>.AddListener("switchWeapon", SwitchWeapon);
        Messenger.AddListener("startGame", StartGame);
        Messenger.AddListener("FailLevel", FailLevel);
        transform.position = Camera.mainCamera.transform.position;
    }

    private void StartGame()
    {
        RiseSdk.Instance.CloseBanner();
        // Old enemies and medical boxes are removed before the new wave is created further down.
        ClearEnemys();
        SetPlayerPosition();
        UIGameIn.instance.InitForsakenUI();
        UIGameIn.instance.NewGameInit();

        SwitchWeapon(Data.DangQianJuJiQiang);

        // Reset before CreateEnemy, since spawned soldiers add to this count.
        EnemyManager.EnemyNumbers = 0;
        ShowRevive.ReviveTimes=0;

        Player.CurLifeValue = 100;
        Player.isGameOver = false;
        EnemyManager.instance.CreateEnemy();
        UIGameIn.instance.TimeCount = 0;
        UIGameIn.instance.i = true;

        Enemy.Datas = new int[10];
        Enemy.MinEnemy = 0;
        UIGameIn.instance.InitRank();

        // Reads the first wave in every mode, so EveryWaveEnemyNums needs at least one entry even
        // outside Custom mode.
        Data.CustomWaveShu = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[0];

        UIGameIn.instance.MiniMap.SetActive(true);
		UIGameIn.instance.HeadShot.SetActive(false);
		UIGameIn.instance.addone.SetActive(false);
		UIGameIn.instance.UserHeadShot.text=string.Empty+0;
		Player.isPressedFire = false;
        UIGameIn.instance.ReloadBtn.SetActive(true);
        UIGameIn.isDesmantle = false;
        FireBtnEvent.isUserShoot = false;
        Enemy.ForAd = false;
        Dog.ForAd = false;
        Tank.ForAd = false;
        // Sniper levels hide the jump button and cache the Box objects in sniperBox.
        if (Data.SniperLevel)
        {
            UIGameIn.instance.jumpBtn.gameObject.SetActive(false);
            sniperBox = FindBox();
        }
        else
        {
            UIGameIn.instance.jumpBtn.gameObject.SetActive(true);
        }
    }
    
    public void SwitchWeapon(int index)
    {
        IsSwitchWeapon = true;

        // Index 13 leaves the stored weapon choice as it is.
        if (index != 13)
        {
            Data.ShiYongQiang = index;
        }

        Player.ShootingInterval = 1.3f;

		GameObject playerObj = GameObject.Find ("_Player");
        playerController = GameObject.Find("PlayerController").transform;
        Vector3 controllerAngles = playerController.eulerAngles;
        JoystickEvent.XAngle = 0;
        JoystickEvent.YAngle = 0;
        playerController.eulerAngles = controllerAngles;


        // The prefab copy only supplies parts: its references are copied onto _Player and its
        // PlayerController is moved out, then the copy itself is destroyed below.
        GameObject weapon = Instantiate(WeaponPrefabs[index], PlayerTran.position, PlayerTran.rotation) as GameObject;
		weapon.transform.parent = playerObj.transform.parent;

        // PlayerTran now points at an object destroyed at the end of this method, which Update
        // later detects.
        PlayerTran = weapon.transform;
        // Saved so Update can apply it to the PlayerController it finds after the old one is
        // destroyed.
        playerRotation = playerController.rotation;

		Player player1 = playerObj.GetComponent<Player>();
		Player player2 = weapon.GetComponent<Player>();

		// The persistent Player takes the prefab's muzzle, controller and weapon model references;
		// anything they point to inside the copy is gone after Destroy(weapon) unless it sits
		// under the reparented PlayerController.
		player1.MuzzlePos = player2.MuzzlePos;
		player1.PlayerCtrl = player2.PlayerCtrl;
		player1.WeaponObject = player2.WeaponObject;
        UIGameIn.instance.MinePlay = player1.WeaponObject.GetComponent<Animation>();
        if (index == 5)
        {
            // Only index 5 carries a grenade reference; every other index clears it.
            player1.Grenade = player2.Grenade;
        }
        else
        {
            player1.Grenade = null;
        }



        if (index != 5 && index != 13)
        {
			GunSoundControl playerGunSoundCtrl = playerObj.GetComponent<GunSoundControl>();
			GunSoundControl weaponGunSoundCtrl = weapon.GetComponent<GunSoundControl>();
			playerGunSoundCtrl.GType=weaponGunSoundCtrl.GType;
			playerGunSoundCtrl.ShootAudioClip=weaponGunSoundCtrl.ShootAudioClip;
			playerGunSoundCtrl.ClipInAudioClip=weaponGunSoundCtrl.ClipInAudioClip;
			playerGunSoundCtrl.ClipOutAudioClip=weaponGunSoundCtrl.ClipOutAudioClip;
			playerGunSoundCtrl.BoltpullAudioClip=weaponGunSoundCtrl.BoltpullAudioClip;
			playerGunSoundCtrl.BoltslapAudioClip=weaponGunSoundCtrl.BoltslapAudioClip;
			playerGunSoundCtrl.ReadyAudioClip=weaponGunSoundCtrl.ReadyAudioClip;
			playerGunSoundCtrl.InsertShellAudioClip=weaponGunSoundCtrl.InsertShellAudioClip;
			playerGunSoundCtrl.DeployAudioClip=weaponGunSoundCtrl.DeployAudioClip;
		}

        // Because it is moved out first, this is the only part of the copy that outlives the
        // Destroy(weapon) call.
        weapon.transform.Find("PlayerController").transform.parent = playerController.parent;
        Destroy(playerController.gameObject);
        Destroy(weapon);
        if (index != 13)
        {
			playerObj.GetComponent<Player>().initPlay();
        }
       

        // If the loaded count for the weapon is 0 and DanHeShangXian is positive, QiangZiDan takes
        // YiheZidanShu's value and BaoCunZiDanJia gets DanHeShangXian minus one, e.g. 3 becomes 2.
        if (Data.QiangZiDan[Data.ShiYongQiang] == 0)
        {
                if (Data.DanHeShangXian[Data.ShiYongQiang] > 0)
                {
                    Data.QiangZiDan[Data.ShiYongQiang] = Data.YiheZidanShu[Data.ShiYongQiang];
                    Data.BaoCunZiDanJia(Data.ShiYongQiang, Data.DanHeShangXian[Data.ShiYongQiang] - 1);
                }
        }
        transform.position = Camera.mainCamera.transform.position;
        IsSwitchWeapon = false;
    }

    void Update()
    {
        // A destroyed Unity object compares equal to null, so these checks catch the references
        // left behind by SwitchWeapon's Destroy calls.
        if (playerController == null)
        {
            playerController = GameObject.Find("PlayerController").transform;
            playerController.rotation = playerRotation;
        }
        if (PlayerTran == null)
        {
            PlayerTran = GameObject.Find("_Player").transform;
            transform.position = Camera.mainCamera.transform.position;
        }

        UpDownPos();

        
    }
    void UpDownPos()
    {
        // Each touch that begins stores its position; each one that ends clears the press point
        // and stores where it ended.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);
            if (t.phase == TouchPhase.Began)
            {
                Data.AnXiaDian = t.position;
            }
            else if (t.phase == TouchPhase.Ended)
            {
                Data.AnXiaDian.x = Data.AnXiaDian.y = 0;
                Data.TaiQiDian = t.position;
            }

        }

        // The mouse check runs after the touches, so in the same frame its values replace theirs.
        if (Input.GetMouseButtonDown(0))
        {
            Data.AnXiaDian = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Data.AnXiaDian.x = Data.AnXiaDian.y = 0;
            Data.TaiQiDian = Input.mousePosition;
        }
    }
    public static bool isMouseOverUI
    {
        get
        {
            // True only when the UICamera raycast hits an object named Thumb or BG.
            GameObject obj = UICamera.Raycast(Input.mousePosition) ? UICamera.lastHit.collider.gameObject : null;
            if (obj == null || (!obj.name.Equals("Thumb") && !obj.name.Equals("BG")))
                return false;
            return true;
        }
    }
}
