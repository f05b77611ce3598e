/*
 * Runs one enemy tank as a state machine on a NavMeshAgent. Each frame Update stops the agent
 * while the game is not in play, and otherwise calls DoPlay and then ProcessEnemyAi. DoPlay asks
 * for the animation of the current state by name. ProcessEnemyAi changes state: the tank idles,
 * walks to a reachable idle point, and moves to ReadyFight and then Fighting once it is within
 * readyFightDis of the object named "towardto". While Fighting it aims its head and fires
 * projectiles. ApplyDamage and Killed lower health and, on death, update the shared Data counters
 * and destroy the tank two seconds later. The static fields are shared by every tank.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Tank : MonoBehaviour
{
	/// <summary>
	/// Start puts the tank into Idle through SetIdleState. The animation selectors below stay None
	/// until DoPlay first enters their state.
	/// </summary>
	public TankState gState = TankState.Idle;
	public IdleType gIdle = IdleType.None;
	public FightType gFighting = FightType.None;
	DieType gDie = DieType.None;
	public IdleType gReadyFight = IdleType.None;
	public MoveType gHide = MoveType.None;
	public MoveType gRandomWalk = MoveType.None;
	public MoveType gFindingPlayer = MoveType.None;

	/// <summary>
	/// Health starts at 100. Killed broadcasts it to the UI as a fraction, 0.01 * gBlood.
	/// </summary>
	float gBlood = 100f;
	/// <summary>
	/// Multiplies incoming damage, so a lower value means the tank takes less damage. Start sets it
	/// to 0.3 - 0.01 * difficulty, clamped to at least 0.2.
	/// </summary>
	float defense = 1f;
	float attackforce = 3f;

	/// <summary>
	/// Holds the last animation name requested, shared by all states. The Play methods send
	/// playAnimByName only when the name changes. Idle and ReadyFight both map to "idle", so
	/// switching between them starts no new animation.
	/// </summary>
	string prePlayAnimName = string.Empty;

	float hitPlayRandom = 0.5f;
	/// <summary>
	/// Start and every Fighting frame overwrite this with 1.5 through SetShootInterval, so the
	/// initial 10 is never used for shooting.
	/// </summary>
	float shootTimeInterval = 10.0f;
	/// <summary>
	/// Horizontal range to "towardto" that moves the tank into ReadyFight and Fighting. Leaving it
	/// while Fighting drops the tank back to Idle.
	/// </summary>
	float readyFightDis = 50f;
	
	/// <summary>
	/// DoPlay does nothing for ManStop, and ProcessEnemyAi has no case for Die or ManStop, so no AI
	/// runs in those states.
	/// </summary>
	public enum TankState
	{
		Idle = 0,
		RandomWalk = 1,
		ReadyFight = 2,
		Fighting = 3,
		Die = 4,
		ManStop = 5,
	}

	/// <summary>
	/// Each non-None name is passed as text to playAnimByName, so renaming a value changes the
	/// animation that is requested.
	/// </summary>
	public enum IdleType
	{
		None = 0,
		idle,
	}
	public enum FightType
	{
		None = 0,
		attack,
	}
	public enum DieType
	{
		None = 0,
		die,
	}

	public enum MoveType
	{
		None = 0,
		run,
	}

	/// <summary>
	/// Found in Start and removed as a component in Killed. After death the state is Die, so no AI
	/// step touches it again.
	/// </summary>
	NavMeshAgent man;
	Transform randomWalkTarget;
	int rewardCoins;
	/// <summary>
	/// Looked up lazily by name in attack and shared by all tanks.
	/// </summary>
	static GameObject playerObj;
	/// <summary>
	/// Zero means the shooting timer has not started; attack sets it on its first call.
	/// </summary>
	float beginShootTime = 0f;
	float ContinuedShootTime = 0.8f;
	float ContinuedHideTime = 0.5f;
	/// <summary>
	/// Shared by all tanks. Killed decrements it when a tank dies while in Fighting.
	/// </summary>
	static int hasFightingGCount = 0;

	float intervalShootingTime = 0f;
	/// <summary>
	/// Transform of the object named "towardto", found lazily and shared by all tanks. All ranges
	/// and aiming are measured against it.
	/// </summary>
	static Transform towardPlayer;
	public Transform headobj;
	public LayerMask layerMask;
	public float ManStopTime;
	public float ManStopContinueTime;
	public bool isManStopTime;
	
	float fightDuration;
	float fightingTime;
	float initIdleTime;
	/// <summary>
	/// Filled by InitIdleWayPoints. SetIdleRandomState permanently removes the points it cannot
	/// reach.
	/// </summary>
	GameObject[] list_idlePoint = null;
	public Transform fireEffect;
	public GameObject boomEffect;
	
	
	
	/// <summary>
	/// Static, so each tank's Start overwrites it and the tank started last sets the value for
	/// every tank.
	/// </summary>
	static float moveFight = 0.3f;
	
	static float moveToMoveFight = 0.15f;
	
	public static bool ForAd = false;
	public static int MinEnemy = 0;
	public static int[] Datas = new int[10];

	/// <summary>
	/// Ignored once the tank is dead. Forcing Fighting first makes a hit tank engage, and it also
	/// means a death that comes through here always decrements hasFightingGCount in Killed.
	/// </summary>
	public void ApplyDamage(bool bHitHead)
	{
		if (gState != TankState.Die)
		{
			if (gState != TankState.Fighting)
			{
				gState = TankState.Fighting;
			}
			Killed(bHitHead);
		}
	}
	private void BfTexture()
	{
	}
	/// <summary>
	/// Sums the straight segments from the current position through each path corner to the target.
	/// For example, start (0,0,0), corner (3,0,4) and target (3,0,10) give 5 + 6 = 11. With no
	/// corners the result is the straight-line distance.
	/// </summary>
	private float CalculatePathLength(Vector3 targetPosition)
	{
		
		//Create a path and ask for a path to the target by passing the
		//path in to see if.
		NavMeshPath path = new NavMeshPath();
		man.CalculatePath(targetPosition,path);
		
		//Create an array that contains the start position, 
		//all of the corners and the target position.
		Vector3[] allWayPoints = new Vector3[path.corners.Length + 2];
		
		//Set the first item of the waypoint array to be 
		//the current GameObject position.
		allWayPoints[0] = transform.position;
		
		//Set the last item of the waypoint array to be 
		//the targetPosition position.
		allWayPoints[allWayPoints.Length-1] = targetPosition;
		
		//Add all the waypoints in the between.
		for (int i=0;i< path.corners.Length;i++)
		{
			allWayPoints[i+1] = path.corners[i];
		}
		
		//Add the distances for the lines.
		float pathLength = 0.0f;
		
		for (int i=0; i < allWayPoints.Length-1; i++)
		{
			pathLength += Vector3.Distance(allWayPoints[i], allWayPoints[i+1]);
		}
		
		return pathLength;
	}
	/// <summary>
	/// Switches to ReadyFight when the tank is within readyFightDis horizontally, looking up
	/// "towardto" first if needed.
	/// </summary>
	private void CheckReadyAttackState()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		if (GetTwoObjDistance(towardPlayer.position, this.transform.position) <= readyFightDis)
		{
			SetReadyFightState();
		}
	}
	/// <summary>
	/// The two-second wait leaves time for the death animation and the explosion effect before the
	/// object is removed.
	/// </summary>
	IEnumerator DestroyEnemy()
	{
		yield return new WaitForSeconds(2f);
		Destroy(GetComponent<Transform>().gameObject);
	}

	/// <summary>
	/// Vector3 is a struct, so zeroing y here changes only the local copies.
	/// </summary>
	private float Distance2Pos(Vector3 pos1, Vector3 pos2)
	{
		pos1.y = pos2.y = 0;
		return Vector3.Distance(pos1, pos2);
	}

	/// <summary>
	/// Picks the selector for the state on first entry and then requests that animation. Die sets
	/// gDie together with its single PlayDie call, so the death animation is requested only once.
	/// </summary>
	private void DoPlay()
	{
		switch (gState)
		{
			case TankState.Idle:
				if (gIdle == IdleType.None)
				{
					gIdle = IdleType.idle;
				}
				PlayIdle();
				break;
			case TankState.ReadyFight:
				if (gReadyFight == IdleType.None)
				{
					gReadyFight = IdleType.idle;
				}
				PlayReadyFight();
				break;
			case TankState.RandomWalk:
				if (gRandomWalk == MoveType.None)
				{
					gRandomWalk = MoveType.run;
				}
				PlayRandomWalk();
				break;
			case TankState.Fighting:
				if (gFighting == FightType.None)
				{
					gFighting = FightType.attack;
				}
				PlayFight();
				break;
			case TankState.Die:
				if (gDie == DieType.None)
				{
					gDie = DieType.die;
					PlayDie();
				}
				break;
			case TankState.ManStop:
				break;
		}
	}
	/// <summary>
	/// Draws a linecast from the head to "towardto" against layerMask. It returns false only when
	/// something not named "_Player" blocks the line, and true when nothing is hit or the player is
	/// hit.
	/// </summary>
	bool FindPlayer()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		RaycastHit hit;
		Vector3 target = towardPlayer.position;
		if (Physics.Linecast(headobj.position, target, out hit, layerMask))
		{
			if (hit.collider.gameObject.name != "_Player")
			{
				return false;
			}
			else
			{
				Debug.Log("findplayer");
			}
		}
		return true;
	}
	/// <summary>
	/// Flattens both points to y = 0. For example, (0,5,0) and (3,0,4) are 5 apart.
	/// </summary>
	private float GetTwoObjDistance(Vector3 pos1, Vector3 pos2)
	{
		Vector3 p1 = new Vector3(pos1.x, 0f, pos1.z);
		Vector3 p2 = new Vector3(pos2.x, 0f, pos2.z);
		return Vector3.Distance(p1, p2);
	}
	/// <summary>
	/// Reports whether NavMesh could calculate a path from the current position, and logs every
	/// query.
	/// </summary>
	public bool CanReachPoint(Vector3 targetPos)
	{
		NavMeshPath path = new NavMeshPath();
		bool isReach = man.CalculatePath(targetPos, path);
		Debug.Log("targetPos==" + targetPos + "isReach==" + isReach);
		return isReach;
	}

	/// <summary>
	/// Unlike the other range checks, this one does not look up "towardto" and returns false until
	/// another method has found it.
	/// </summary>
	private bool IsInAttackRange()
	{
		if (towardPlayer == null)
		{
			return false;
		}
		return (GetTwoObjDistance(towardPlayer.position, this.transform.position) <= readyFightDis);
	}

	/// <summary>
	/// Damage is the current gun's entry in QiangShaShangLi times defense, doubled for a headshot.
	/// For example, an entry of 50 with defense 0.2 removes 10 health, or 20 for a headshot, so ten
	/// body shots or five headshots kill from 100.
	/// </summary>
	public void Killed(bool bHitHead)
	{
		FireBtnEvent.isUserShoot = true;
		if (bHitHead == false)
		{
			gBlood -= (Data.QiangShaShangLi[Data.ShiYongQiang] * this.defense);
		}
		else
		{
			gBlood -= ((Data.QiangShaShangLi[Data.ShiYongQiang] * this.defense) * 2);
		}
		if (gBlood > 0f)
		{
			
			Messenger<float>.Broadcast("showEnemyBlood", 0.01f * gBlood);
			AudioManager.instance.PlayHit();
		}
		else
		{
			// Death path: update counters, reward the player, disable movement and schedule
			// destruction.
			EnemyManager.EnemyNumbers--;
			boomEffect.SetActive(true);
			if (UIGameIn.isAutoShoot == true)
			{
				Player.isPressedFire = false;
			}
			Data.KillCount += 1;
			Data.GunKillNums[Data.ShiYongQiang]++;
			gBlood = 0f;

			if (bHitHead == true)
			{
				// Headshot coins are multiplied by 1.3 and truncated: 13 becomes 16.
				rewardCoins = (int)(1.3f * rewardCoins);
				Messenger<string>.Broadcast("showKillEnemyMsg", "Headshot! +" + rewardCoins + " coins");
				AudioManager.instance.PlayNiceSound();
				Data.HeadShotCount += 1;
				UIGameIn.instance.HeadShot.SetActive(false);
				UIGameIn.instance.HeadShot.SetActive(true);
			}
			else
			{
				Messenger<string>.Broadcast("showKillEnemyMsg", "+" + rewardCoins + " coins");
			}
			Messenger<float>.Broadcast("showEnemyBlood", 0f);
			AudioManager.instance.MoneyTakeSound();
			// Scores grow by twice the coins awarded.
			Data.BaoCunJinbiShu(Data.JinBiShu + rewardCoins);
			Data.RewardCoins += rewardCoins;
			Data.RewardScores += rewardCoins * 2;
			this.gameObject.tag = "GangstersDeath";
			man.Stop();
			Data.JiShaShu += 1;
			
			UIGameIn.instance.Refresh();
			Data.CustomWaveJiShaShu += 1;
			// The fighting count drops only when the tank dies in Fighting, which must be checked
			// before gState becomes Die.
			if (gState == TankState.Fighting)
			{
				hasFightingGCount--;
			}
			gState = TankState.Die;
			Destroy(GetComponent("NavMeshAgent"));
			AudioManager.instance.PlayGDie();
			gameObject.SendMessage("TankDieSound", SendMessageOptions.DontRequireReceiver);
			StartCoroutine("DestroyEnemy");
			
			
			
			// In Level mode, the game-over screen is shown once UIGameIn reports the game is over
			// after this kill.
			if (Data.MoShi == Data.Mode.Level
				&& UIGameIn.instance.isGameOver()
				)
			{
				Messenger<bool>.Broadcast("showGameOver", true);
			}
		}
	}
	
	private void MakeNextLevel()
	{
		EnemyManager.instance.SetNextLvEnemy();
	}

	/// <summary>
	/// Fills the first nine slots with random kill counts from MinEnemy up to JiShaShu + 1, leaving
	/// slot nine at 0, then sorts them in descending order. Each of the first nine ranking entries
	/// is raised to the matching value. For example, JiShaShu 3 gives draws from MinEnemy to 4.
	/// Datas[9] is not written here, and MinEnemy is taken from it.
	/// </summary>
	private int[] MakeRankData(int BaseKill)
	{
		int[] tempData = new int[10];
		for (int i = 0; i < Tank.Datas.Length - 1; i++)
		{
			tempData[i] = UnityEngine.Random.Range(Tank.MinEnemy, Data.JiShaShu + 2);
		}
		System.Array.Sort(tempData);
		System.Array.Reverse(tempData);
		for (int i = 0; i < Tank.Datas.Length - 1; i++)
		{
			if (Tank.Datas[i] < tempData[i])
			{
				Tank.Datas[i] = tempData[i];
			}
		}
		Tank.MinEnemy = Tank.Datas[Tank.Datas.Length - 1];
		return Tank.Datas;
	}

	void OnDrawGizmos()
		{
		}
	/// <summary>
	/// Each Play method follows the same pattern: it stores the selector name and sends
	/// playAnimByName only when that name differs from prePlayAnimName.
	/// </summary>
	void PlayDie()
	{
		if (!prePlayAnimName.Equals(string.Empty + gDie))
		{
			prePlayAnimName = string.Empty + gDie;
			if (gDie != DieType.None)
			{
				this.SendMessage("playAnimByName", string.Empty + gDie, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void PlayFight()
	{
		string aname = string.Empty + gFighting;
		if (!prePlayAnimName.Equals(aname))
		{
			prePlayAnimName = aname;
			if (gFighting != FightType.None)
			{
				this.SendMessage ("playAnimByName", aname, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void PlayFindPlayer()
	{
		if (!prePlayAnimName.Equals(string.Empty + gFindingPlayer))
		{
			prePlayAnimName = string.Empty + gFindingPlayer;
			if (gFindingPlayer != MoveType.None)
			{
				this.SendMessage("playAnimByName", string.Empty + gFindingPlayer, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void PlayHide()
	{
		if (!prePlayAnimName.Equals(string.Empty + gHide))
		{
			prePlayAnimName = string.Empty + gHide;
			if (gHide != MoveType.None)
			{
				this.SendMessage("playAnimByName", string.Empty + gHide, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	void PlayIdle()
	{
		if (!prePlayAnimName.Equals(string.Empty + gIdle))
		{
			prePlayAnimName = string.Empty + gIdle;
			if (gIdle != IdleType.None)
			{
				this.SendMessage("playAnimByName", string.Empty + gIdle, SendMessageOptions.DontRequireReceiver);

			}
		}
	}
	void PlayReadyFight()
	{
		if (!prePlayAnimName.Equals(string.Empty + gReadyFight))
		{
			prePlayAnimName = string.Empty + gReadyFight;
			if (gReadyFight != IdleType.None)
			{
				this.SendMessage("playAnimByName", string.Empty + gReadyFight, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// A change to the run animation also starts the looping run sound.
	/// </summary>
	void PlayRandomWalk()
	{
		if (!prePlayAnimName.Equals(string.Empty + gRandomWalk))
		{
			gameObject.SendMessage("TankRunSound", SendMessageOptions.DontRequireReceiver);
			prePlayAnimName = string.Empty + gRandomWalk;
			if (gRandomWalk != MoveType.None)
			{
				this.SendMessage("playAnimByName", string.Empty + gRandomWalk, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// Stops and fights when in range. Otherwise, on reaching the agent's destination within 0.2,
	/// it aims the agent at the current position of "towardto".
	/// </summary>
	void ProcessChaseState()
	{
		if (IsInAttackRange())
		{
			man.Stop();
			SetFightState();
		}
		else
		{
			if (GetTwoObjDistance(man.destination, this.transform.position) <= 0.2f)
			{
				man.Stop();
				if (towardPlayer == null)
				{
					towardPlayer = GameObject.Find("towardto").transform;
				}
				if (towardPlayer != null)
				{
					man.SetDestination(towardPlayer.position);
				}
			}
		}
	}
	void ProcessEnemyAi()
	{
		switch (gState)
		{
			case TankState.Idle:
				ProcessIdleState();
				break;
			case TankState.RandomWalk:
				ProcessRandomWalk();
				break;
			case TankState.ReadyFight:
				ProcessReadyAttack();
				break;
			case TankState.Fighting:
				ProcessFightingState();
				break;
		}
	}
	/// <summary>
	/// The range check still runs after arriving, so ReadyFight can override Idle in the same
	/// frame.
	/// </summary>
	void ProcessRandomWalk()
	{
		Vector3 pos1 = new Vector3(this.transform.position.x, 0f, this.transform.position.z);
		Vector3 pos2 = new Vector3(randomWalkTarget.position.x, 0f, randomWalkTarget.position.z);
		if (Vector3.Distance(pos1, pos2) < 0.2f)
		{
			SetIdleState();
		}
		CheckReadyAttackState();
	}
	
	/// <summary>
	/// Leaving range sets Idle, but the tank still aims and runs the shot timer for the rest of
	/// this frame.
	/// </summary>
	void ProcessFightingState()
	{
		if (!IsInAttackRange())
		{
			SetIdleState();
		}
		SetShootInterval();
		TowardPlayerQuick();
		attack();
	}
	/// <summary>
	/// ReadyFight moves to Fighting as soon as the tank is in range. If the target has moved out of
	/// range, the tank stays in ReadyFight until it comes back.
	/// </summary>
	void ProcessReadyAttack()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		if (towardPlayer != null)
		{
			if (GetTwoObjDistance(towardPlayer.position, this.transform.position) <= readyFightDis)
			{
				SetFightState();
			}
			
		}
	}
	void ProcessSearchNextFightState()
	{
		if (GetTwoObjDistance(man.destination, this.transform.position) <= 0.2f)
		{
			man.Stop();
			SetReadyFightState();
		}
	}
	/// <summary>
	/// The wait is re-rolled every frame. After 1.5 s, a roll of 1.2 triggers a walk but 1.8 does
	/// not, and any frame after 2.1 s triggers one. The range check that follows can replace
	/// RandomWalk with ReadyFight, which stops the agent.
	/// </summary>
	void ProcessIdleState()
	{
		float waitTime = UnityEngine.Random.Range(1f, 2.1f);
		
		if (Time.time - initIdleTime > waitTime)
		{
			SetIdleRandomState();
		}
		CheckReadyAttackState();
	}

	void SetFightDuration()
	{
		fightingTime = Time.time;
		fightDuration = UnityEngine.Random.Range(7.5f, 10.5f);
	}
	void SetFightState()
	{
		gState = TankState.Fighting;
		SetFightDuration();
	}
	void SetShootInterval()
	{
		shootTimeInterval = 1.5f;
	}
	/// <summary>
	/// When no idle points remain, it returns without resetting the idle timer, so ProcessIdleState
	/// retries on every later frame. Points unreachable from the current position are dropped for
	/// good. A chosen point closer than 0.5 restarts the idle wait; otherwise the tank walks to it
	/// at a random speed between 1 and 2.
	/// </summary>
	void SetIdleRandomState()
	{
		List<GameObject> list = new List<GameObject> ();
		if (list_idlePoint == null || list_idlePoint.Length == 0)
		{
			return;
		}
		for (int i =0; i < list_idlePoint.Length;i++)
		{
			if (CanReachPoint (list_idlePoint[i].transform.position)) {
				list.Add(list_idlePoint[i]);
			}
		}
		list_idlePoint = list.ToArray();
		if (list_idlePoint.Length == 0)
		{
			return;
		}
		int pointIndex = UnityEngine.Random.Range (0, list_idlePoint.Length);
		randomWalkTarget = list_idlePoint [pointIndex].transform;
		
		Vector3 pos1 = new Vector3 (this.transform.position.x, 0f, this.transform.position.z);
		Vector3 pos2 = new Vector3 (randomWalkTarget.position.x, 0f, randomWalkTarget.position.z);
		if (Vector3.Distance (pos1, pos2) < 0.5f) {
			SetIdleState ();
		}
		else 
		{
			gState = TankState.RandomWalk;
			Vector3 target = randomWalkTarget.position;
			man.SetDestination (target);
			float speed = UnityEngine.Random.Range (1f, 2f);
			man.speed = speed;
		}
	}
	/// <summary>
	/// Takes only the direct children of _parent, in order. Until this has been called, the tank
	/// stays Idle.
	/// </summary>
	public void InitIdleWayPoints(GameObject _parent)
	{
		int childCount = _parent.transform.childCount;
		List<GameObject> objList = new List<GameObject> ();
		for (int i = 0; i < childCount; i++)
		{
			objList.Add(_parent.transform.GetChild(i).gameObject);
		}
		list_idlePoint = objList.ToArray ();
	}
	/// <summary>
	/// Resetting initIdleTime restarts the random idle wait.
	/// </summary>
	void SetIdleState()
	{
		this.gState = TankState.Idle;
		
		initIdleTime = Time.time;
	}
	
	
	
	
	
	/// <summary>
	/// Without an agent the state is left unchanged.
	/// </summary>
	void SetReadyFightState()
	{
		if (man != null)
		{
			man.Stop();
			this.gState = TankState.ReadyFight;
		}
	}
	void SetSpd(float _spd)
	{
		man.speed = _spd;
	}

	/// <summary>
	/// The first call only starts the timer, so the first shot comes one shootTimeInterval later
	/// (1.5 s) and each later shot follows at the same interval. StopSound cuts any current clip,
	/// such as the run loop, before the attack sound plays.
	/// </summary>
	void attack()
	{
		if (beginShootTime == 0f)
		{
			beginShootTime = Time.time;
		}
		if (Time.time - beginShootTime >= shootTimeInterval)
		{
			gameObject.SendMessage("StopSound", SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage("TankAttackSound", SendMessageOptions.DontRequireReceiver);
			if (playerObj == null)
			{
				playerObj = GameObject.Find("_Player");
			}
			// The shot is spawned at fireEffect and faces along its forward axis.
			Instantiate(GameController.instance.LineEffectTank, fireEffect.transform.position, Quaternion.LookRotation(
				fireEffect.forward));
			beginShootTime = Time.time;
		}
	}

	/// <summary>
	/// Derives per-tank combat values from difficulty. At difficulty 1: defense is 0.29,
	/// rewardCoins is (int)(4 / 0.29) = 13, moveFight is random in 0.1–0.12, moveToMoveFight is
	/// 0.15, attackforce is 1.35, and hitPlayRandom is random in 0.15–0.305.
	/// </summary>
	void Start()
	{
		this.man = gameObject.GetComponent<NavMeshAgent>();
		
		// Difficulty value is 100 in Level mode and DiRenZhiLi in Custom mode.
		int difficulty = 100;
		if (Data.MoShi == Data.Mode.Custom)
		{
			// 自定义模式敌人的抵抗值根据难度系数 变化  
			difficulty = (int)Data.DiRenZhiLi;
		}
		else if (Data.MoShi == Data.Mode.Level)
		{
			difficulty = 100;
		}
		else
		{
			difficulty = 1;
		}
		float defense = 0.3f - difficulty * 0.01f;
		if (defense < 0.2f)
		{
			defense = 0.2f;
		}
		
		this.defense = defense;
		// Capped at 0.5 and then randomised from 0.1 up to that cap; moveToMoveFight is handled
		// the same way with a cap of 0.8.
		moveFight = difficulty * 0.02f + 0.1f;
		if (moveFight > 0.5f)
		{
			moveFight = 0.5f;
		}
		moveFight = UnityEngine.Random.Range(0.1f, moveFight);

		moveToMoveFight = difficulty * 0.05f + 0.1f;
		if (moveToMoveFight >= 0.8f)
		{
			moveToMoveFight = 0.8f;
		}
		moveToMoveFight = UnityEngine.Random.Range(0.1f, moveToMoveFight);
		
		attackforce = difficulty * 0.15f + 1.2f;
		if (attackforce > 45f)
		{
			attackforce = 45f;
		}
		
		hitPlayRandom = 0.3f + difficulty * 0.005f;
		if (hitPlayRandom > 0.8f)
		{
			hitPlayRandom = 0.8f;
		}
		hitPlayRandom = UnityEngine.Random.Range(0.15f, hitPlayRandom);
		
		// A lower defense gives a higher reward, because damage taken scales with defense.
		rewardCoins = (int)(4f / this.defense);
		
		SetShootInterval();
		
		ManStopContinueTime = 5f;
		ManStopTime = Time.time;
		// Starts in Idle with a fresh idle timer.
		SetIdleState();
	}
	/// <summary>
	/// Turns the hull toward "towardto" at 5 × deltaTime. It returns false when this frame's yaw
	/// change is at most 0.1 degrees. It also returns false, and restarts its timer, once 0.8 s
	/// have passed since intervalShootingTime; otherwise it returns true.
	/// </summary>
	bool TowardPlayer()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		Quaternion t = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
		Vector3 oldAngles = this.transform.rotation.eulerAngles;
		this.transform.rotation = Quaternion.Slerp(transform.rotation, t, Time.deltaTime * 5);
		Vector3 turn = transform.rotation.eulerAngles - oldAngles;
		Vector3 angles = transform.eulerAngles;
		// Pitch is zeroed so the hull stays level; the chained assignment also clears
		// turn.z.
		angles.x = turn.z = 0;
		transform.eulerAngles = angles;
		if (Mathf.Abs(turn.y) <= 0.1f)
		{
			return false;
		}
		if (Time.time - intervalShootingTime > 0.8f)
		{
			intervalShootingTime = Time.time;
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Same turn as TowardPlayer, but true only while the yaw step is larger than 0.2 degrees.
	/// </summary>
	bool TowardPlayer2()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		Quaternion t = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
		Vector3 oldAngles = this.transform.rotation.eulerAngles;
		this.transform.rotation = Quaternion.Slerp(transform.rotation, t, Time.deltaTime * 5);
		Vector3 turn = transform.rotation.eulerAngles - oldAngles;
		Vector3 angles = transform.eulerAngles;
		angles.x = turn.z = 0;
		transform.eulerAngles = angles;
		return (Mathf.Abs(turn.y) > 0.2f);
	}
	/// <summary>
	/// Aims the head at a point 0.7 below "towardto" at 20 × deltaTime and then clears its roll.
	/// </summary>
	void TowardPlayerQuick()
	{
		if (towardPlayer == null)
		{
			towardPlayer = GameObject.Find("towardto").transform;
		}
		Vector3 aimPoint = new Vector3(towardPlayer.position.x, towardPlayer.position.y - 0.7f, towardPlayer.position.z);


		Quaternion t = Quaternion.LookRotation(aimPoint - headobj.transform.position, aimPoint - headobj.transform.position);
		headobj.transform.rotation = Quaternion.Slerp(headobj.transform.rotation, t, Time.deltaTime * 20);


		Vector3 angles = headobj.transform.eulerAngles;
		angles.z = 0;
		headobj.transform.eulerAngles = angles;
	}
	
	/// <summary>
	/// Animation runs before the AI step, so a state change made this frame shows its animation on
	/// the next frame.
	/// </summary>
	void Update()
	{
		if (Data.MoShi == Data.Mode.Level)
		{
			// Level mode also freezes tanks during tutorial steps 4–12 on level 1 and 13–16 on
			// level 2.
			if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY
				|| Player.isGameOver
				|| (TutorialManager.TutorialIndex >= 4 && TutorialManager.TutorialIndex <= 12 && UIMenuBase.CurrentSelectLevel == 1)
				|| (TutorialManager.TutorialIndex >= 13 && TutorialManager.TutorialIndex <= 16 && UIMenuBase.CurrentSelectLevel == 2)
				)
			{
				if (man != null && man.enabled)
				{
					man.Stop();
				}
				return;
			}
		}
		else
		{
			if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY
				||Player.isGameOver)
			{
				if (man != null && man.enabled)
				{
					man.Stop();
				}
				return;
			}
		}
		
		DoPlay();
		ProcessEnemyAi();
	}
}
