/*
 * Drives one enemy soldier in a Unity shooter. At start it picks a random gun and skin and scales
 * toughness, damage, hit chance and reward from the game mode. Each frame it runs a state machine
 * that moves a NavMeshAgent, turns toward the object named towardto and fires. Update first lets
 * DoPlay turn the current state into an animation name sent through SendMessage, then
 * ProcessEnemyAi advances the Idle, RandomWalk, ReadyFight, Fighting, Chase and
 * SearchNextFightState logic; a second group of Do*Ai handlers works against quotas held in static
 * counters shared by every enemy. Hits arrive through ApplyDamage and Killed, which on death
 * update coins, scores, kill counts and the custom-mode ranking board, retag the object and
 * destroy it two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Member names double as animation names, because PlayDie sends the enum value turned into a
    /// string; renaming a member changes the clip requested. DoPlay picks one of the five non-None
    /// values with Range(1, 6).
    /// </summary>
    public enum DieType
    {
        None = 0,
        die_crouch,
        die_FrontDown,
        die_BackDown,
        die_LeftDown,
        die_RightDown,
    }

    /// <summary>
    /// ProcessEnemyAi advances Idle, RandomWalk, ReadyFight, Fighting, Chase and
    /// SearchNextFightState. Reload is left by ReloadComplete, Die ends in destruction, and ManStop
    /// has no behaviour in DoPlay.
    /// </summary>
    public enum EnemyState
    {
        Idle = 0,
        Hide,
        RandomWalk,
        ReadyFight,
        Fighting,
        FindingPlayer,
        Reload,
        Die,
        FightHide,
        ManStop,
        Chase,
        SearchNextFightState,
    }

    public enum EnemyWeaponType
    {
        AK47 = 0,
        M4A1,
    }

    /// <summary>
    /// Names are sent as animation names by PlayFight. The random picks Range(1, 3) and Range(1, 4)
    /// yield shoot, crouch_shoot or walk, never run.
    /// </summary>
    public enum FightType
    {
        None = 0,
        shoot,
        crouch_shoot,
        walk,
        run
    }

    /// <summary>
    /// Range(1, 3) over this enum yields idle or crouch_idle; the names are sent as animation
    /// names.
    /// </summary>
    public enum IdleType
    {
        None = 0,
        idle,
        crouch_idle
    }

    /// <summary>
    /// Range(1, 3) yields walk or run. The names match the FightType walk and run names, and this
    /// matters for the shared prePlayAnimName check.
    /// </summary>
    public enum MoveType
    {
        None = 0,
        walk,
        run,
    }

    /// <summary>
    /// Names are sent as animation names by PlayReload.
    /// </summary>
    public enum ReloadType
    {
        None = 0,
        //跑步装弹
        run_reload,
        //站立装弹
        stand_reload,
        //蹲着装弹
        crouch_reload
    }

    /// <summary>
    /// ShootGun moves this effect to shootPos and plays its ParticleSystem, which Start caches.
    /// </summary>
    [HideInInspector]
    public GameObject fireEffect;

    /// <summary>
    /// Start copies this transform or the m4a1 one into shootPos, depending on the gun rolled.
    /// </summary>
    [HideInInspector]
    public Transform ak47ShootPos;

    [HideInInspector]
    public Transform m4a1ShootPos;

    private ParticleSystem fireEffectParticleSystem;

    /// <summary>
    /// Muzzle transform of the gun in use, set once in Start.
    /// </summary>
    private Transform shootPos;

    //HP
    private float gBlood = 100f;

    //COUNTER DAMAGE ABILITY
    private float defense = 1f;

    //HURT
    private float attackforce = 3f;

    //HIT PLAYER RATE
    private float hitPlayRandom = 0.5f;

    /// <summary>
    /// Current AI state. Killed, ApplyDamage, the state handlers and ReloadComplete all write it,
    /// and DoPlay reads it every frame to choose an animation.
    /// </summary>
    public EnemyState gState;

    /// <summary>
    /// gIdle, gReadyFight, gHide, gRandomWalk and gFindingPlayer are the animation variants per
    /// state; None means DoPlay rolls a new one.
    /// </summary>
    public IdleType gIdle;

    /// <summary>
    /// Stance while in Fighting. None makes DoPlay set shoot, and walk or run makes DoFightingAi
    /// move instead of firing.
    /// </summary>
    public FightType gFighting;

    //死亡动作类型
    private DieType gDie;

    //换弹动作类型
    public ReloadType gReload;

    public IdleType gReadyFight;

    public MoveType gHide;

    //寻找玩家的动作类型
    public MoveType gRandomWalk;

    public MoveType gFindingPlayer;

    /// <summary>
    /// Rolled in Start. It selects the muzzle, the sound messages and the shot interval.
    /// </summary>
    private EnemyWeaponType gunType;

    /// <summary>
    /// Start deactivates whichever of the two gun objects was not rolled.
    /// </summary>
    public GameObject ak47Obj;

    public GameObject m4a1Obj;

    /// <summary>
    /// Renderer object whose material texture BfTexture replaces at start.
    /// </summary>
    public GameObject bfObj;

    /// <summary>
    /// Agent fetched in Start. Killed destroys this component, which is why several callers check
    /// it for null.
    /// </summary>
    private NavMeshAgent man;

    /// <summary>
    /// Destination used by the Fighting walk/run stance and by early FindingPlayer rounds. Null
    /// means "pick again" in DoAi.
    /// </summary>
    private Transform moveTarget;

    private Transform hideTarget;

    private Transform randomWalkTarget;

    /// <summary>
    /// Current cover point in FightHide. It is cleared on arrival so that another one is picked.
    /// </summary>
    private Transform fightHidePos;

    /// <summary>
    /// Static and shared. The first enemy to run Start fills both point arrays by tag, and later
    /// enemies reuse them.
    /// </summary>
    public static GameObject[] gangsterPoints;

    public static GameObject[] hidePoints;

    /// <summary>
    /// Set in Start from defense and raised by 1.3 times for a headshot kill.
    /// </summary>
    private int rewardCoins;

    /// <summary>
    /// Static reference to the object named _Player, looked up lazily. ShootGun sends damage to it.
    /// </summary>
    private static GameObject playerObj;

    /// <summary>
    /// When false, FindingPlayer skips moveTarget and heads for the player or a fake point;
    /// FindPlayer2 sets it.
    /// </summary>
    private bool bUseMoveTarget = true;

    /// <summary>
    /// Random length in seconds of the current timed phase, measured from stateStartTime.
    /// </summary>
    private float TIMELONG = 10.5f;

    /// <summary>
    /// Seconds between shots, rerolled by SetShootInterval.
    /// </summary>
    private float shootTimeInterval = 10f;

    /// <summary>
    /// Start time of the current timed phase. Zero means the timer has not started yet.
    /// </summary>
    private float stateStartTime;

    /// <summary>
    /// Time of the last shot. Zero makes ShootGun start counting instead of firing.
    /// </summary>
    private float beginShootTime;

    /// <summary>
    /// Start of the sniper-level 5 s burst in DoFightingAi. Zero means unset, and the same holds
    /// for ContinuedHideTime in DoFightHideAi.
    /// </summary>
    private float ContinuedShootTime;

    private float ContinuedHideTime;

    /// <summary>
    /// Static quotas for how many enemies DoAi may put into Fighting, RandomWalk and Hide. The has*
    /// counters below track usage across all enemies.
    /// </summary>
    public static int fightingGCount;

    public static int randomWalkGCount;

    public static int hideGCount;

    /// <summary>
    /// Shared by every enemy. Transitions increment and decrement them, and ResetGangster zeroes
    /// them.
    /// </summary>
    private static int hasFightingGCount;

    private static int hasRandomWalkGCount;

    private static int hasHideGCount;

    /// <summary>
    /// Shots left before Reload. Start sets 30, each shot subtracts one and ReloadComplete sets 20.
    /// </summary>
    private float bulletsPerClip = 20f;

    /// <summary>
    /// Time TowardPlayer last let a shot through while the enemy was still turning.
    /// </summary>
    private float intervalShootingTime;

    /// <summary>
    /// Last animation name sent. Every Play* method compares against it so a clip is requested only
    /// when the name changes.
    /// </summary>
    private string prePlayAnimName = string.Empty;

    /// <summary>
    /// Static, so each enemy's Start overwrites the value left by the previous one.
    /// </summary>
    private static float moveFight = 0.3f;

    private static float moveToMoveFight = 0.15f;

    public static bool ForAd = false;

    /// <summary>
    /// Lowest random kill count MakeRankData may generate, taken from the last ranking slot.
    /// </summary>
    public static int MinEnemy = 0;

    /// <summary>
    /// Static kill counts of the simulated ranking rows, ordered high to low by MakeRankData.
    /// </summary>
    public static int[] Datas = new int[10];

    /// <summary>
    /// Static transform of the object named towardto. Every distance, sight and facing check aims
    /// at it.
    /// </summary>
    private static Transform towardPlayer;

    /// <summary>
    /// 20 m horizontal radius that triggers ReadyFight. Within minFightDis (13 m) and in sight the
    /// enemy keeps fighting, otherwise it chases.
    /// </summary>
    private float readyFightDis = 20f;

    private float minFightDis = 13f;

    private float DoPlayTime;

    private float DoNavTime;

    public Transform headobj;

    /// <summary>
    /// Counts FindingPlayer timer expiries; from the third on, the enemy stops using moveTarget.
    /// </summary>
    private int findingPlayerCount;

    /// <summary>
    /// Layers tested by the sight linecasts in FindPlayer and FindPlayer2.
    /// </summary>
    public LayerMask layerMask;

    /// <summary>
    /// Copy of hitPlayRandom made in Start.
    /// </summary>
    public float MoveShootRandom;

    public GameObject Head;

    /// <summary>
    /// Time a fake point was last chosen in sniper-level FindingPlayer. Zero means never.
    /// </summary>
    public float FindTime;

    /// <summary>
    /// Start and length of the current pause or no-pause window in DoRandomWalkAi; isManStopTime
    /// marks a pause in progress.
    /// </summary>
    public float ManStopTime;

    public float ManStopContinueTime;

    public bool  isManStopTime;

    public bool isManRandomTime;

    /// <summary>
    /// Horizontal radius within which CallFriend alerts other enemies.
    /// </summary>
    private float callFriendDis = 3f;

    /// <summary>
    /// Longest NavMesh path, in metres, GetFightNextPoint accepts to a new fighting spot.
    /// </summary>
    private float nextMinDistanceFight = 15f;

    /// <summary>
    /// SetFightDuration sets fightDuration and fightingTime together. A zero fightingTime makes
    /// ProcessFightingState set them.
    /// </summary>
    private float fightDuration;

    private float fightingTime;

    /// <summary>
    /// Time Idle was entered. ProcessIdleState measures its wander check from here.
    /// </summary>
    private float initIdleTime;

    /// <summary>
    /// Candidate wander points filled by InitIdleWayPoints and pruned to reachable ones by
    /// SetIdleRandomState.
    /// </summary>
    private GameObject[] list_idlePoint;

    /// <summary>
    /// Ignored once dead. Otherwise it forces Fighting without starting the fight timers, which
    /// ProcessFightingState starts through its zero checks, and passes the hit to Killed.
    /// </summary>
    public void ApplyDamage(bool bHitHead)
    {
        if (gState != EnemyState.Die)
        {
            if (gState != EnemyState.Fighting)
            {
                gState = EnemyState.Fighting;
            }
            Killed(bHitHead);
        }
    }

    private void BfTexture()
    {
        // Range(0, 4) yields 0 to 3, one of four textures. Setting material.mainTexture changes
        // this renderer's own material instance.
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                bfObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("role", typeof(Texture)) as Texture;
                break;
            case 1:
                bfObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("role_01", typeof(Texture)) as Texture;
                break;
            case 2:
                bfObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("role_02", typeof(Texture)) as Texture;
                break;
            case 3:
                bfObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("role_03", typeof(Texture)) as Texture;
                break;
            default:
                bfObj.GetComponent<Renderer>().material.mainTexture = Resources.Load("role_03", typeof(Texture)) as Texture;
                break;
        }
    }

    float CalculatePathLength(Vector3 targetPosition)
    {
        // Sums straight segments from the enemy's position through the path corners to the target.
        // With no corners the result is the straight distance, so from (0,0,0) to (3,0,4) it is 5.
        NavMeshPath path = new NavMeshPath();
        man.CalculatePath(targetPosition, path);

        Vector3[] allWayPoints = new Vector3[path.corners.Length + 2];

        allWayPoints[0] = transform.position;
        allWayPoints[allWayPoints.Length - 1] = targetPosition;

        for (int i = 0; i < path.corners.Length; i++)
        {
            allWayPoints[i + 1] = path.corners[i];
        }

        float pathLength = 0;

        for (int i = 0; i < allWayPoints.Length - 1; i++)
        {
            pathLength += Vector3.Distance(allWayPoints[i], allWayPoints[i + 1]);
        }

        return pathLength;
    }

    /// <summary>
    /// 呼叫临近的小弟支援
    /// </summary>
    public void CallFriend()
    {
        // Dead enemies are retagged GangstersDeath in Killed, so this search by tag skips them.
        // Each other enemy within 3 m horizontally goes to ReadyFight.
        GameObject[] enemyArr = GameObject.FindGameObjectsWithTag("Gangsters");

        for (int i = 0; i < enemyArr.Length; i++)
        {
            if (enemyArr[i] != this.gameObject)
            {
                if (GetTwoObjDistance(enemyArr[i].transform.position, this.gameObject.transform.position) < this.callFriendDis)
                {
                    Enemy enemy = enemyArr[i].GetComponent<Enemy>();
                    if (enemy != null)
                    {
                        enemy.SetReadyFightState();
                    }
                }
            }
        }
    }

    void CheckReadyAttackState()
    {
        if (towardPlayer == null)
        {
            // Within readyFightDis, the nearby enemies are alerted before this one; both go
            // through SetReadyFightState, which does nothing once the agent is gone.
            towardPlayer = GameObject.Find("towardto").transform;
        }

        if (GetTwoObjDistance(towardPlayer.position, transform.position) <= readyFightDis)
        {
            CallFriend();
            SetReadyFightState();
        }

    }

    IEnumerator DestroyEnemy()
    {
        // The two-second wait leaves the chosen death animation time to play before the object is
        // destroyed.
        yield return new WaitForSeconds(2);
        Destroy(GetComponent<Transform>().gameObject);
    }

    float Distance2Pos(Vector3 pos1, Vector3 pos2)
    {
        // The parameters are copies, so zeroing y leaves the caller's vectors alone and gives a
        // horizontal distance; (0,5,0) to (3,0,4) gives 5.
        pos1.y = pos2.y = 0;

        return Vector3.Distance(pos1, pos2);
    }

    /// <summary>
    /// 人工智能
    /// </summary>
    private void DoAi()
    {
        // Quotas apply only after the player has fired (Killed sets isUserShoot). The move target
        // is drawn with even odds from gangster or hide points.
        if (FireBtnEvent.isUserShoot)
        {
            if (moveTarget == null)
            {
                GameObject obj;
                float v = UnityEngine.Random.value;

                if (v > 0.5f)
                {
                    obj = gangsterPoints[UnityEngine.Random.Range(0, gangsterPoints.Length)];
                }
                else
                {
                    obj = hidePoints[UnityEngine.Random.Range(0, hidePoints.Length)];
                }

                if (obj != null)
                {
                    moveTarget = obj.transform;
                }
            }

            //判断随机新进入的敌人是战斗状态还是躲避状态
            if (hasFightingGCount < fightingGCount && (gState == EnemyState.Idle || gState == EnemyState.ReadyFight || gState == EnemyState.RandomWalk))
            {
                // Because the has* counters are static, the quotas cap all enemies together.
                // Fighting is tried first and can also take ReadyFight or RandomWalk enemies,
                // while the walk and hide quotas take only Idle ones.
                gState = EnemyState.Fighting;
                hasFightingGCount++;
            }
            else if (hasRandomWalkGCount < randomWalkGCount && gState == EnemyState.Idle)
            {
                gState = EnemyState.RandomWalk;
                hasRandomWalkGCount++;
            }
            else if (hasHideGCount < hideGCount && gState == EnemyState.Idle)
            {
                gState = EnemyState.Hide;
                hasHideGCount++;
            }
        }

        // States without a case here (Reload, Die, ManStop, Chase, SearchNextFightState) are not
        // advanced by this handler.
        switch (gState)
        {
            case EnemyState.Idle:
                DoIdleAi();
                break;
            case EnemyState.Hide:
                DoHideAi();
                break;
            case EnemyState.RandomWalk:
                DoRandomWalkAi();
                break;
            case EnemyState.ReadyFight:
                DoReadyFightAi();
                break;
            case EnemyState.Fighting:
                DoFightingAi();
                break;
            case EnemyState.FindingPlayer:
                DoFindingPlayerAi();
                break;
            case EnemyState.FightHide:
                DoFightHideAi();
                break;
        }
    }

    /// <summary>
    /// 当前Ai状态为射击后隐藏状态
    /// </summary>
    private void DoFightHideAi()
    {
        // The hide phase lasts 2 s from this mark whether or not cover is reached, then becomes
        // FindingPlayer.
        if (ContinuedHideTime == 0)
        {
            ContinuedHideTime = Time.time;
        }

        if (fightHidePos == null)
        {
            // A random object tagged hidePos becomes the cover point.
            GameObject[] objArray = GameObject.FindGameObjectsWithTag("hidePos");
            int index = UnityEngine.Random.Range(0, objArray.Length);
            fightHidePos = objArray[index].transform;
        }

        if (man != null && fightHidePos != null)
        {
            man.destination = fightHidePos.position;
        }

        // The speed follows gRandomWalk: 3.5 when it is run, 1.7 otherwise.
        if (gRandomWalk == MoveType.run)
        {
            man.speed = 3.5f;
        }
        else
        {
            man.speed = 1.7f;
        }

        // Within 1 m the point is cleared, so the next frame picks another and the enemy keeps
        // moving until the 2 s run out.
        if (Vector3.Distance(transform.position, fightHidePos.position) < 1f)
        {
            fightHidePos = null;
        }

        if (Time.time - ContinuedHideTime >= 2f)
        {
            gState = EnemyState.FindingPlayer;
            ContinuedHideTime = 0f;
        }
    }

    /// <summary>
    /// 当前Ai状态是战斗状态
    /// </summary>
    private void DoFightingAi()
    {
        // In sniper levels each 5 s burst starts with shoot or crouch_shoot (Range(1, 3) gives 1
        // or 2). At every 5 s mark there is one chance in three to switch to FightHide.
        if (Data.SniperLevel)
        {
            if (ContinuedShootTime == 0f)
            {
                ContinuedShootTime = Time.time;
                gFighting = (FightType)(UnityEngine.Random.Range(1, 3));
            }

            if (Time.time - ContinuedShootTime >= 5f)
            {
                if (UnityEngine.Random.Range(0, 3) == 1)
                {
                    gState = EnemyState.FightHide;
                }
                ContinuedShootTime = 0f;
            }
        }

        switch (gFighting)
        {
            case FightType.walk:
            case FightType.run:
                if (man != null)
                {
                    // In the moving stances the enemy heads for moveTarget. Within 1 m
                    // horizontally it picks shoot, crouch_shoot or walk and starts a 5.1 to 10.1 s
                    // timer.
                    man.destination = moveTarget.position;
                }

                if (Distance2Pos(this.transform.position, man.destination) < 1f)
                {
                    gFighting = (FightType)(UnityEngine.Random.Range(1, 4));
                    moveTarget = null;
                    stateStartTime = Time.time;
                    TIMELONG = UnityEngine.Random.Range(5.1f, 10.1f);
                }

                SetShootInterval();

                break;
            default:
                // Standing stances hold position. After TIMELONG (5.5 to 10.5 s) gFighting becomes
                // None, which DoPlay turns into shoot on the next frame.
                man.Stop();

                if (stateStartTime == 0f)
                {
                    stateStartTime = Time.time;
                    TIMELONG = UnityEngine.Random.Range(5.5f, 10.5f);
                }

                if (Time.time - stateStartTime >= TIMELONG)
                {
                    gFighting = FightType.None;
                    stateStartTime = 0f;
                }

                SetShootInterval();

                break;
        }

        TowardPlayerQuick();

        // Fires only while standing, with FindPlayer2 seeing the player (if it does not, it
        // switches to FindingPlayer), and with TowardPlayer returning false, meaning aligned or
        // 0.8 s since the last forced shot.
        if (gFighting != FightType.run && gFighting != FightType.walk && FindPlayer2() && !TowardPlayer())
        {
            ShootGun();
        }
    }

    private void DoFindingPlayerAi()
    {
        if (playerObj == null)
        {
            playerObj = GameObject.Find("_Player");
        }

        // The timer runs 3 to 5 s. Each expiry clears moveTarget and counts one search round.
        if (stateStartTime == 0)
        {
            stateStartTime = Time.time;
            TIMELONG = UnityEngine.Random.Range(3f, 5f);
        }

        if (Time.time - stateStartTime >= TIMELONG)
        {
            moveTarget = null;
            stateStartTime = 0f;
            findingPlayerCount++;
        }

        switch (gFindingPlayer)
        {
            case MoveType.walk:
                // For the first three rounds with bUseMoveTarget set, the enemy walks to
                // moveTarget if one is set. Otherwise it heads straight to the player, or in
                // sniper levels to a random object tagged fake.
                if (this.bUseMoveTarget && this.findingPlayerCount < 3)
                {
                    if (moveTarget != null)
                    {
                        man.destination = moveTarget.position;
                    }
                }
                else
                {
                    if (!Data.SniperLevel)
                    {
                        if (playerObj != null)
                        {
                            man.destination = playerObj.transform.position;
                        }
                    }
                    else
                    {
                        // The fake point is rerolled at most once every 5 s, so the enemy does not
                        // switch target every frame.
                        if (FindTime == 0f || Time.time - FindTime > 5f)
                        {
                            FindTime = Time.time;
                            GameObject[] fakePoints = GameObject.FindGameObjectsWithTag("fake");
                            GameObject fakePoint = fakePoints[UnityEngine.Random.Range(0, fakePoints.Length)];
                            if (fakePoint != null)
                            {
                                man.destination = fakePoint.transform.position;
                            }
                        }
                    }
                }
                man.speed = 1.7f;
                // On sight it goes back to Fighting with gFighting None, so DoPlay starts the
                // shoot stance, and the round count is reset.
                if (this.FindPlayer())
                {
                    gState = EnemyState.Fighting;

                    this.gFighting = FightType.None;

                    this.findingPlayerCount = 0;

                }
                break;
            case MoveType.run:
                if (this.bUseMoveTarget && this.findingPlayerCount < 3)
                {
                    if (moveTarget != null)
                    {
                        man.destination = moveTarget.position;
                    }
                }
                else
                {
                    if (!Data.SniperLevel)
                    {
                        if (playerObj != null)
                        {
                            man.destination = playerObj.transform.position;
                        }
                    }
                    else
                    {
                        if (FindTime == 0f || Time.time - FindTime > 5f)
                        {
                            FindTime = Time.time;
                            GameObject[] fakePoints = GameObject.FindGameObjectsWithTag("fake");
                            GameObject fakePoint = fakePoints[UnityEngine.Random.Range(0, fakePoints.Length)];
                            if (fakePoint != null)
                            {
                                man.destination = fakePoint.transform.position;
                            }
                        }
                    }
                }
                // The run variant matches walk except for speed 3.5 against 1.7.
                man.speed = 3.5f;
                if (this.FindPlayer())
                {
                    gState = EnemyState.Fighting;

                    this.gFighting = FightType.None;

                    this.findingPlayerCount = 0;

                }
                break;
        }
    }

    private void DoHideAi()
    {
        if (hideTarget == null)
        {
            // A random hide point is kept until it is reached or the enemy starts fighting.
            hideTarget = hidePoints[UnityEngine.Random.Range(0, hidePoints.Length)].transform;
        }

        man.destination = hideTarget.position;

        // Running hiders move at 2.5, walkers at 1.7.
        if (gHide == MoveType.run)
        {
            man.speed = 2.5f;
        }
        else
        {
            man.speed = 1.7f;
        }


        // Reaching cover within 1 m turns the enemy into ReadyFight and clears the target for the
        // next hide.
        if (Vector3.Distance(transform.position, man.destination) < 1f)
        {
            gState = EnemyState.ReadyFight;
            hideTarget = null;
        }

        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);

            Vector3 toOther = towardPlayer.position - transform.position;

            // A positive dot product means the player lies in the half-space in front of the
            // enemy. An enemy seen from behind keeps hiding.
            if (Vector3.Dot(forward, toOther) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasHideGCount--;
            }
        }
    }

    private void DoIdleAi()
    {
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);

            Vector3 toOther = towardPlayer.position - transform.position;

            // Seen in front the enemy always fights. Seen behind, Range(0, 10) >= 5 holds for 5 to
            // 9, so half the time it fights and otherwise hides.
            if (Vector3.Dot(forward, toOther) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
            }
            else if (UnityEngine.Random.Range(0, 10) >= 5)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
            }
            else
            {
                gState = EnemyState.Hide;
                hasHideGCount++;
            }
        }
    }

    private void DoPlay()
    {
        // Each case fills in an unset variant, then calls a Play* method that requests an
        // animation only when its name differs from the last one sent.
        switch (gState)
        {
            case EnemyState.Idle:
                if (gIdle == IdleType.None)
                {
                    gIdle = (IdleType)(UnityEngine.Random.Range(1, 3));
                }
                PlayIdle();
                break;
            case EnemyState.Hide:
            case EnemyState.FightHide:
                if (gHide == MoveType.None)
                {
                    gHide = (MoveType)(UnityEngine.Random.Range(1, 3));
                }
                PlayHide();
                break;
            case EnemyState.RandomWalk:
            case EnemyState.Chase:
            case EnemyState.SearchNextFightState:
                // During a random-walk pause the idle animation plays instead of walking.
                if (!isManStopTime)
                {
                    if (gRandomWalk == MoveType.None)
                    {
                        gRandomWalk = (MoveType)(UnityEngine.Random.Range(1, 3));
                    }

                    // The state overrides the random pick: walk in RandomWalk, run in Chase and
                    // SearchNextFightState. SetSpd reads the result, so it takes effect on the
                    // frame after a state change.
                    if (gState == EnemyState.RandomWalk)
                    {
                        gRandomWalk = MoveType.walk;
                    }

                    if (gState == EnemyState.SearchNextFightState)
                    {
                        gRandomWalk = MoveType.run;
                    }

                    if (gState == EnemyState.Chase)
                    {
                        gRandomWalk = MoveType.run;
                    }
                    PlayRandomWalk();
                }
                else
                {
                    if (gIdle == IdleType.None)
                    {
                        gIdle = (IdleType)UnityEngine.Random.Range(1, 3);
                    }
                    PlayIdle();
                }
                break;
            case EnemyState.ReadyFight:
                if (gReadyFight == IdleType.None)
                {
                    gReadyFight = (IdleType)(UnityEngine.Random.Range(1, 3));
                }
                PlayReadyFight();
                break;
            case EnemyState.Fighting:
                if (gFighting == FightType.None)
                {
                    gFighting = FightType.shoot;
                }
                PlayFight();
                break;
            case EnemyState.FindingPlayer:
                if (gFindingPlayer == MoveType.None)
                {
                    gFindingPlayer = (MoveType)(UnityEngine.Random.Range(1, 3));
                }
                PlayFindPlayer();
                break;
            case EnemyState.Reload:
                switch (gFighting)
                {
                    case FightType.shoot:
                        gReload = ReloadType.stand_reload;
                        break;
                    case FightType.crouch_shoot:
                        gReload = ReloadType.crouch_reload;
                        break;
                    case FightType.walk:
                    case FightType.run:
                        gReload = ReloadType.run_reload;
                        break;
                }
                gReload = ReloadType.stand_reload;
                PlayReload();
                break;
            case EnemyState.Die:
                // gDie is rolled once, so the death animation is requested only on the first frame
                // in Die.
                if (gDie == Enemy.DieType.None)
                {
                    gDie = (Enemy.DieType)(UnityEngine.Random.Range(1, 6));
                    PlayDie();
                }
                break;
            case EnemyState.ManStop:
                break;
        }
    }

    private void DoRandomWalkAi()
    {
        // A new target is drawn with even odds from gangster or hide points whenever the last one
        // was reached.
        if (randomWalkTarget == null)
        {
            GameObject obj;

            if (UnityEngine.Random.value > 0.5f)
            {
                obj = gangsterPoints[UnityEngine.Random.Range(0, gangsterPoints.Length)];
            }
            else
            {
                obj = hidePoints[UnityEngine.Random.Range(0, hidePoints.Length)];
            }

            randomWalkTarget = obj.transform;
        }

        if (!Data.SniperLevel)
        {
            // Outside sniper levels and before the player fires, each window rolls one chance in
            // five to pause for 1.5 to 4.5 s; otherwise the next roll waits 5 s.
            if (!FireBtnEvent.isUserShoot && !isManStopTime && Time.time - ManStopTime > ManStopContinueTime)
            {
                if (UnityEngine.Random.Range(0, 5) == 1)
                {
                    isManStopTime = true;

                    ManStopTime = Time.time;
                    ManStopContinueTime = UnityEngine.Random.Range(1.5f, 4.5f);
                }
                else
                {
                    ManStopTime = Time.time;
                    ManStopContinueTime = 5;
                }
            }

            // While the pause lasts the agent is stopped and the rest of the walk logic is
            // skipped.
            if (!FireBtnEvent.isUserShoot && isManStopTime)
            {
                if (Time.time - ManStopTime <= ManStopContinueTime)
                {
                    this.man.Stop();
                    return;
                }
                else
                {
                    isManStopTime = false;
                }
            }
        }

        man.destination = randomWalkTarget.position;

        if (gRandomWalk == MoveType.run)
        {
            man.speed = 2.5f;
        }
        else
        {
            man.speed = 1.7f;
        }

        // Within 1 m the target is cleared and a new one is picked on the next frame.
        if (Vector3.Distance(transform.position, man.destination) < 1f)
        {
            randomWalkTarget = null;
        }

        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);

            Vector3 toOther = towardPlayer.position - transform.position;

            // Reacting also needs the player to have fired. Range(0, 3) != 1 gives fighting two
            // times in three; in sniper levels the remaining third takes cover in FightHide.
            if (Vector3.Dot(forward, toOther) > 0 && FireBtnEvent.isUserShoot)
            {
                if (UnityEngine.Random.Range(0, 3) != 1)
                {
                    gState = EnemyState.Fighting;
                    hasFightingGCount++;
                    hasRandomWalkGCount--;
                }
                else
                {
                    if (Data.SniperLevel)
                    {
                        gState = EnemyState.FightHide;
                    }
                }

            }
        }
    }

    private void DoReadyFightAi()
    {
        // A ready enemy holds still every frame and fights once it sees the player in front of it.
        man.Stop();

        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);

            Vector3 toOther = towardPlayer.position - transform.position;

            if (Vector3.Dot(forward, toOther) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasHideGCount--;
            }
        }
    }

    private bool FindPlayer()
    {
        // The sight ray runs from headobj to towardto. It fails only when it hits something not
        // named _Player; a hit on _Player or no hit at all both count as seeing.
        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        RaycastHit hit;
        Vector3 pos = towardPlayer.position;

        if (Physics.Linecast(headobj.position, pos, out hit, layerMask.value))
        {
            if (hit.collider.gameObject.name != "_Player")
            {
                return false;
            }

            Debug.Log("findplayer");
        }

        return true;
    }

    //FindPlayer + 射击准确度判断
    private bool FindPlayer2()
    {
        // Same sight test as FindPlayer, but a blocked view also switches the state to
        // FindingPlayer and sets bUseMoveTarget.
        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        RaycastHit hit;
        Vector3 pos = towardPlayer.position;

        if (Physics.Linecast(headobj.position, pos, out hit, layerMask.value))
        {
            if (hit.collider.gameObject.name != "_Player")
            {
                gState = EnemyState.FindingPlayer;

                // Outside map index 3 the search goes straight for the player. On that map
                // Range(1, 100) gives 1 to 99, so with DiRenZhiLi 20 the threshold is 70 and 70 of
                // 99 rolls head straight for the player.
                if (Data.CurMapIndex != 3)
                {
                    this.bUseMoveTarget = false;
                }
                else
                {
                    //给狙击手一定的准确率
                    if (UnityEngine.Random.Range(1, 100) <= (Data.DiRenZhiLi + 50))
                    {
                        this.bUseMoveTarget = false;
                    }
                    else
                    {
                        this.bUseMoveTarget = true;
                    }
                }


                return false;
            }
            Debug.Log("findplayer");
        }

        return true;
    }

    private Vector3 GetFightNextPoint()
    {
        List<Vector3> directionList = new List<Vector3>();

        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        // The vector is normalized before y is zeroed, so its length can be below 1; endPoint
        // normalizes it again.
        Vector3 toDirection = Vector3.Normalize(transform.position - towardPlayer.position);
        toDirection.y = 0;

        directionList.Add(toDirection);

        // The list holds seven flat directions: away from the player, and 30, 60 and 90 degrees
        // either side.
        for (int i = 0; i < 3; i++)
        {
            //end是从toDirection顺时针的方向
            Vector3 end = Quaternion.AngleAxis((30 * (i + 1)), Vector3.up) * toDirection;

            directionList.Add(end);
        }

        for (int i = 0; i < 3; i++)
        {
            //begin是从toDirection逆时针的方向
            Vector3 begin = Quaternion.AngleAxis(-(30 * (i + 1)), Vector3.up) * toDirection;
            directionList.Add(begin);
        }

        float startTime = Time.time;

        do
        {
            int dlistCount = directionList.Count;

            // Each try picks one of the seven directions and a distance of 13 to 14 m from the
            // player; with the enemy east of the player, a straight-away try lands 13 to 14 m east
            // of the player.
            int randomIndex = UnityEngine.Random.Range(0, dlistCount);

            //攻击距离应在minFightDis与minFightDis+1(米)之间
            float randDis = UnityEngine.Random.Range(minFightDis, minFightDis + 1);

            Vector3 endPoint = towardPlayer.position + Vector3.Normalize(directionList[randomIndex]) * randDis;

            // A point is accepted only if a path exists and its walked length is at most 15 m.
            if (CanReachPoint(endPoint))
            {
                if (CalculatePathLength(endPoint) <= nextMinDistanceFight)
                {
                    return endPoint;
                }
            }
        }
        while (Time.time - startTime <= 1);

        // With no accepted point the enemy's own position is returned.
        return this.transform.position;
    }

    float GetTwoObjDistance(Vector3 pos1, Vector3 pos2)
    {
        // Distance on the ground plane only; heights are dropped, so (1,10,0) and (4,0,4) are 5
        // apart.
        Vector3 v1 = new Vector3(pos1.x, 0, pos1.z);

        Vector3 v2 = new Vector3(pos2.x, 0, pos2.z);

        return Vector3.Distance(v1, v2);
    }

    public void InitIdleWayPoints(GameObject _parent)
    {
        // Only direct children are taken, in sibling order, and they replace any earlier list.
        int childCount = _parent.transform.childCount;

        List<GameObject> pointList = new List<GameObject>();

        for (int i = 0; i < childCount; i++)
        {
            pointList.Add(_parent.transform.GetChild(i).gameObject);
        }

        list_idlePoint = pointList.ToArray();
    }

    /// <summary>
    /// 判断targetpos是否可达
    /// </summary>
    public bool CanReachPoint(Vector3 targetPos)
    {
        // Returns CalculatePath's result for this agent and logs every query.
        NavMeshPath path = new NavMeshPath();

        bool isReach = man.CalculatePath(targetPos, path);

        Debug.Log("targetPos==" + targetPos + "isReach==" + isReach);

        return isReach;
    }

    bool IsInAppearRange()
    {
        // Both range checks return false until towardPlayer has been looked up elsewhere; they
        // never look it up themselves.
        if (towardPlayer == null)
        {
            return false;
        }

        return GetTwoObjDistance(towardPlayer.position, transform.position) <= readyFightDis;

    }

    bool IsInAttackRange()
    {
        if (towardPlayer == null)
        {
            return false;
        }

        return GetTwoObjDistance(towardPlayer.position, transform.position) <= minFightDis;
    }

    /// <summary>
    /// Every hit marks the player as having fired, which turns on the state quotas in DoAi and
    /// stops the random pauses in DoRandomWalkAi. Damage is the current gun's damage times defense,
    /// doubled for a headshot. For example, with gun damage 50 and defense 0.29, a body shot takes
    /// 14.5 and a headshot 29, so 100 HP falls after 7 body shots (101.5) or 4 headshots (116).
    /// </summary>
    public void Killed(bool bHitHead)
    {
        FireBtnEvent.isUserShoot = true;

        if (bHitHead)
        {
            gBlood -= 2f * Data.QiangShaShangLi[Data.ShiYongQiang] * this.defense;
        }
        else
        {
            gBlood -= Data.QiangShaShangLi[Data.ShiYongQiang] * this.defense;
        }

        // Health is shown as a fraction of 100, so 71 HP broadcasts 0.71.
        if (gBlood > 0)
        {
            Messenger<float>.Broadcast("showEnemyBlood", 0.01f * gBlood);

            AudioManager.instance.PlayHit();
        }
        else
        {
            // From here the enemy is dead: the counts, coins and scores below run once because
            // ApplyDamage ignores further hits in Die.
            EnemyManager.EnemyNumbers -= 1;

            if (UIGameIn.isAutoShoot)
            {
                Player.isPressedFire = false;
            }

            Data.KillCount += 1;

            Data.GunKillNums[Data.ShiYongQiang]++;

            gBlood = 0;
            if (bHitHead)
            {
                // Headshot kills pay 1.3 times, truncated: 13 coins become 16.
                rewardCoins = (int)(1.3f * rewardCoins);

                Messenger<string>.Broadcast("showKillEnemyMsg", "Headshot! +" + rewardCoins + " coins");

                AudioManager.instance.PlayNiceSound();

                Data.HeadShotCount++;

                // Turning the headshot object off and on restarts it even when it is already
                // active.
                UIGameIn.instance.HeadShot.SetActive(false);
                UIGameIn.instance.HeadShot.SetActive(true);
            }
            else
            {
                Messenger<string>.Broadcast("showKillEnemyMsg", "+" + rewardCoins + " coins");
            }
            Messenger<float>.Broadcast("showEnemyBlood", 0f);

            AudioManager.instance.MoneyTakeSound();

            // The reward is added to the saved coin total, to the match coin tally and, doubled,
            // to the score.
            Data.BaoCunJinbiShu(Data.JinBiShu + rewardCoins);

            Data.RewardCoins += rewardCoins;

            Data.RewardScores += rewardCoins * 2;

            // The new tag removes the body from CallFriend's search by tag.
            gameObject.tag = "GangstersDeath";

            man.Stop();

            Data.JiShaShu++;

            UIGameIn.instance.Refresh();

            Data.CustomWaveJiShaShu++;

            // Only Fighting and Reload enemies hold a fighting quota slot, so only they give one
            // back.
            if (gState == EnemyState.Fighting || gState == EnemyState.Reload)
            {
                hasFightingGCount--;
            }

            gState = EnemyState.Die;

            // Removing the agent makes later SetReadyFightState calls and Update's stop call skip
            // this enemy.
            Destroy(GetComponent("NavMeshAgent"));

            AudioManager.instance.PlayGDie();

            StartCoroutine("DestroyEnemy");



            if (Data.MoShi == Data.Mode.Custom)
            {
                // In custom mode every kill refreshes the simulated ranking and then checks for
                // match end or the next wave.
                Datas = MakeRankData(Data.JiShaShu);

                RushRank(Datas);

                // The match is won when its kills reach the total of the waves; a wave whose kills
                // reach its size brings the next.
                if (Data.JiShaShu >= Data.RenWuJiShaShu)
                {
                    MakeNextLevel();
                }
                else if (Data.CustomWaveJiShaShu >= Data.CustomWaveShu)
                {
                    EnemyManager.instance.CreateOneWaveEnemy();
                }
            }

            // In level mode the game-over check runs after every kill.
            if (Data.MoShi == Data.Mode.Level && UIGameIn.instance.isGameOver())
            {
                Messenger<bool>.Broadcast("showGameOver", true);
            }
        }
    }

    private void MakeNextLevel()
    {
        EnemyManager.instance.SetNextLvEnemy();
    }

    private int[] MakeRankData(int BaseKill)
    {
        // The first nine slots get random kill counts in [MinEnemy, JiShaShu + 1]; the tenth stays
        // 0.
        int[] rankingNums = new int[10];

        for (int i = 0; i < Datas.Length - 1; i++)
        {
            rankingNums[i] = global::UnityEngine.Random.Range(MinEnemy, Data.JiShaShu + 2);
        }

        // Sorting then reversing orders the counts high to low, so the unfilled 0 ends last.
        Array.Sort(rankingNums);

        Array.Reverse(rankingNums);

        // Each of the first nine ranking rows only ever rises, taking the larger of its old and
        // new count; with kills 5 and MinEnemy 0, a row at 3 may become up to 6.
        for (int i = 0; i < Datas.Length - 1; i++)
        {
            if (Datas[i] < rankingNums[i])
            {
                Datas[i] = rankingNums[i];
            }
        }

        // The tenth slot is not written by the loops above, so MinEnemy takes whatever that slot
        // holds.
        MinEnemy = Datas[Datas.Length - 1];

        return Datas;
    }

    private void OnDrawGizmos()
    {
    }

    private void PlayDie()
    {

        // prePlayAnimName is shared by all Play* methods, so an unchanged name sends nothing.
        if (!prePlayAnimName.Equals(string.Empty + gDie))
        {
            prePlayAnimName = string.Empty + gDie;
            if (gDie != DieType.None)
            {
                SendMessage("playAnimByName", string.Empty + gDie, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayFight()
    {
        // FightType and MoveType both have walk and run names, so moving from a walk state into
        // the walk stance sends no new request.
        string nowAnimName = string.Empty + gFighting;

        if (!prePlayAnimName.Equals(nowAnimName))
        {
            prePlayAnimName = nowAnimName;

            if (gFighting != FightType.None)
            {
                SendMessage("playAnimByName", nowAnimName, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayFindPlayer()
    {
        if (!prePlayAnimName.Equals(string.Empty + gFindingPlayer))
        {
            prePlayAnimName = string.Empty + gFindingPlayer;
            if (gFindingPlayer != MoveType.None)
            {
                SendMessage("playAnimByName", string.Empty + gFindingPlayer, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayHide()
    {
        if (!prePlayAnimName.Equals(string.Empty + gHide))
        {
            prePlayAnimName = string.Empty + gHide;
            if (gHide != MoveType.None)
            {
                SendMessage("playAnimByName", string.Empty + gHide, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayIdle()
    {
        // IdleType serves both Idle and ReadyFight, so switching between them with the same
        // variant keeps the current clip.
        string nowAnimName = string.Empty + gIdle;
        if (!prePlayAnimName.Equals(nowAnimName))
        {
            prePlayAnimName = string.Empty + gIdle;
            if (gIdle != IdleType.None)
            {
                SendMessage("playAnimByName", string.Empty + gIdle, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayRandomWalk()
    {
        string nowAnimName = string.Empty + gRandomWalk;

        if (!prePlayAnimName.Equals(nowAnimName))
        {
            prePlayAnimName = string.Empty + gRandomWalk;
            if (gRandomWalk != MoveType.None)
            {
                SendMessage("playAnimByName", string.Empty + gRandomWalk, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayReadyFight()
    {
        string nowAnimName = string.Empty + gReadyFight;

        if (!prePlayAnimName.Equals(nowAnimName))
        {
            prePlayAnimName = string.Empty + gReadyFight;
            if (gReadyFight != IdleType.None)
            {
                SendMessage("playAnimByName", string.Empty + gReadyFight, SendMessageOptions.RequireReceiver);
            }
        }
    }

    private void PlayReload()
    {
        // Sends the reload clip name to the receiver that plays animations.
        if (!prePlayAnimName.Equals(string.Empty + gReload))
        {
            prePlayAnimName = string.Empty + gReload;
            if (gReload != ReloadType.None)
            {
                SendMessage("playAnimByName", string.Empty + gReload, SendMessageOptions.RequireReceiver);
            }
        }
    }

    /// <summary>
    /// Within 13 m and in sight the enemy stops and fights. Otherwise the destination is set to the
    /// player's current position again every frame.
    /// </summary>
    void ProcessChaseState()
    {

        // Staying in the fight needs both conditions; losing either keeps the enemy chasing.
        if (IsInAttackRange() && FindPlayer())
        {
            man.Stop();

            SetFightState();
        }
        else
        {
            man.Stop();

            if (towardPlayer == null)
            {
                towardPlayer = GameObject.Find("towardto").transform;
            }

            if (towardPlayer != null)
            {
                man.destination = towardPlayer.position;
            }
        }
    }

    void ProcessEnemyAi()
    {
        // Reload waits for ReloadComplete to return to Fighting; Die, Hide, FindingPlayer and
        // FightHide are not advanced here.
        switch (this.gState)
        {
            case EnemyState.Idle:
                ProcessIdleState();
                break;
            case EnemyState.RandomWalk:
                ProcessRandomWalk();
                break;
            case EnemyState.ReadyFight:
                ProcessReadyAttack();
                break;
            case EnemyState.Fighting:
                ProcessFightingState();
                break;
            case EnemyState.Chase:
                ProcessChaseState();
                break;
            case EnemyState.SearchNextFightState:
                ProcessSearchNextFightState();
                break;
        }
    }

    /// <summary>
    /// A zero stateStartTime or fightingTime means the timer has not started. The shot this frame
    /// still goes through ShootGun, which checks line of sight again.
    /// </summary>
    void ProcessFightingState()
    {
        if (stateStartTime == 0f)
        {
            stateStartTime = Time.time;
            TIMELONG = UnityEngine.Random.Range(5.5f, 10.5f);
        }

        if (fightingTime == 0)
        {
            SetFightDuration();
        }

        // Losing sight or range moves to Chase at once; the code below still runs this frame.
        if (!FindPlayer() || !IsInAttackRange())
        {
            SetChaseState();
        }

        SetShootInterval();

        ShootGun();

        TowardPlayerQuick();

    }

    void ProcessRandomWalk()
    {
        // Arrival is tested on the ground plane with a 0.2 m radius and leads back to Idle.
        Vector3 pos = new Vector3(this.transform.position.x, 0, this.transform.position.z);

        Vector3 randPos = new Vector3(randomWalkTarget.transform.position.x, 0, randomWalkTarget.transform.position.z);

        if (Vector3.Distance(pos, randPos) < 0.2f)
        {
            SetIdleState();
        }

        // The range check runs last, so a player within 20 m overrides the Idle just set with
        // ReadyFight.
        CheckReadyAttackState();
    }

    void ProcessReadyAttack()
    {
        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        if (towardPlayer != null)
        {
            // Within 20 m the enemy fights, even beyond the 13 m that Fighting needs;
            // ProcessFightingState then turns that into a chase.
            if (GetTwoObjDistance(towardPlayer.position, transform.position) <= readyFightDis)
            {
                SetFightState();
            }
            else
            {
                SetChaseState();
            }
        }
    }

    void ProcessSearchNextFightState()
    {
        // Arrival within 0.2 m of the agent's destination ends the move in ReadyFight.
        if (GetTwoObjDistance(man.destination, transform.position) <= 0.2f)
        {
            man.Stop();
            SetReadyFightState();
        }
    }

    void ProcessIdleState()
    {
        // The threshold is rerolled every frame, so the wander check can fire any time after 1 s
        // and surely fires after 2.1 s.
        float checkInterval = UnityEngine.Random.Range(1, 2.1f);

        if (Time.time - initIdleTime > checkInterval)
        {
            SetIdleRandomState();
        }

        CheckReadyAttackState();
    }

    private void ReloadComplete()
    {
        // A reload finishing after death is ignored.
        if(gState != EnemyState.Die)
        {
            bulletsPerClip = 20;
            gState = EnemyState.Fighting;
        }
    }

    public static void ResetGangster()
    {
        // Clears the shared quota usage for all enemies at once.
        hasFightingGCount = 0;
        hasHideGCount = 0;
        hasRandomWalkGCount = 0;
    }

    private void RushRank(int[] arr)

    {
        // tempArr has one extra slot so the player's count can be inserted without dropping a row;
        // index stays 0 when the player ranks below every row.
        int t = 0, index = 0;

        int[] tempArr = new int[arr.Length + 1];
        int count = 0;
        bool IsChange = true;

        for (int i = 0; i < tempArr.Length - 1; i++)
        {
            // The player's kills go before the first row they reach. With rows 9, 7, 4 and 5
            // kills, tempArr becomes 9, 7, 5, 4 and the rank is 3.
            if (Datas[i] <= Data.JiShaShu && IsChange)
            {
                tempArr[i] = Data.JiShaShu;
                index = i + 1;
                IsChange = false;
            }
            else
            {
                tempArr[i] = Datas[count++];
            }
        }

        UIGameIn.instance.LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "" + Data.JiShaShu;
        UIGameIn.instance.LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().text = "" + index;

        UIGameIn.instance.RushColor(index);

        for (int i = 0; i < UIGameIn.instance.rankings.Length; i++)
        {
            UIGameIn.instance.rankings[i].transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "" + tempArr[i];

            // The row matching the player's 1-based rank is labelled you; the other rows take
            // names from RankName in order.
            if (i + 1 == index)
            {
                UIGameIn.instance.rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
            }
            else
            {
                UIGameIn.instance.rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = UIGameIn.instance.RankName[t++];
            }
        }
    }

    void SetChaseState()
    {
        // towardPlayer must already be set; every caller has looked it up earlier in the same
        // frame.
        man.destination = towardPlayer.position;

        // SetSpd halves the value unless gRandomWalk is run, so this chase moves at 8 or 4.
        SetSpd(8.0f);

        gState = EnemyState.Chase;
    }

    void SetFightDuration()
    {
        // The duration is drawn from 5.5 to 10.5 s and counted from now.
        fightingTime = Time.time;

        fightDuration = UnityEngine.Random.Range(5.5f, 10.5f);

    }

    void SetFightState()
    {
        gState = EnemyState.Fighting;

        SetFightDuration();
    }

    private void SetShootInterval()
    {
        // Both guns roll the same 0.5 to 0.55 s interval on each call.
        if (gunType == EnemyWeaponType.AK47)
        {
            shootTimeInterval = UnityEngine.Random.Range(0.5f, 0.55f);
        }
        else
        {
            shootTimeInterval = UnityEngine.Random.Range(0.5f, 0.55f);
        }
    }

    /// <summary>
    /// Unreachable points are removed from list_idlePoint for good, so each later call only checks
    /// points that passed before. When none is reachable the list is kept and the enemy stays Idle.
    /// </summary>
    void SetIdleRandomState()
    {
        List<GameObject> reachPoint = new List<GameObject>();

        // Returning here leaves initIdleTime unchanged, so ProcessIdleState calls again on every
        // later frame.
        if (list_idlePoint == null || list_idlePoint.Length == 0)
        {
            return;
        }

        for (int i = 0; i < list_idlePoint.Length; i++)
        {

            if (CanReachPoint(list_idlePoint[i].transform.position))
            {
                reachPoint.Add(list_idlePoint[i]);
            }
        }

        // With nothing reachable the idle timer restarts and the list keeps its old points.
        if (reachPoint.Count == 0)
        {
            SetIdleState();
            return;
        }

        list_idlePoint = reachPoint.ToArray();

        randomWalkTarget = list_idlePoint[UnityEngine.Random.Range(0, list_idlePoint.Length)].transform;

        Vector3 pos = new Vector3(this.transform.position.x, 0, this.transform.position.z);

        Vector3 randPos = new Vector3(randomWalkTarget.transform.position.x, 0, randomWalkTarget.transform.position.z);

        // A target closer than 0.5 m is treated as already reached, and the enemy idles again.
        if (Vector3.Distance(pos, randPos) < 0.5f)
        {
            SetIdleState();
            return;
        }

        Vector3 target = randomWalkTarget.transform.position;

        gState = EnemyState.RandomWalk;

        man.SetDestination(target);

        // The float overload gives a speed anywhere from 1 to 2.
        man.speed = UnityEngine.Random.Range(1, 2f);
    }

    void SetIdleState()
    {
        gState = EnemyState.Idle;

        // Restarts the wander timer that ProcessIdleState reads.
        initIdleTime = Time.time;
    }

    void SetReadyFightState()
    {
        // The agent is gone after death, so dead enemies are not pulled into ReadyFight.
        if (man != null)
        {
            man.Stop();
            gState = EnemyState.ReadyFight;
        }
    }

    void SetSearchNextFightState()
    {
        // The fallback is the enemy's own position, which passes this check unless it is the world
        // origin; the enemy then counts as arrived at once and ProcessSearchNextFightState moves
        // it to ReadyFight.
        Vector3 pos = GetFightNextPoint();

        if (!pos.Equals(Vector3.zero))
        {
            man.SetDestination(pos);

            SetSpd(4f);

            gState = EnemyState.SearchNextFightState;
        }
    }

    void SetSpd(float _spd)
    {
        // The full value applies only when gRandomWalk is run: SetSpd(4) gives 4 when running and
        // 2 otherwise.
        float s = _spd;

        if (gRandomWalk != MoveType.run)
        {
            s = _spd / 2;
        }

        man.speed = s;
    }

    /// <summary>
    /// Shoot the gun.
    /// </summary>
    private void ShootGun()
    {

        // The first call only starts the clock. A shot fires once shootTimeInterval has passed,
        // and the clock restarts after each shot.
        if (beginShootTime == 0f)
        {
            beginShootTime = Time.time;
        }

        if (Time.time - beginShootTime >= shootTimeInterval)
        {
            // Sight is checked again at the moment of firing, so a covered player takes no shot
            // even if the caller did not check.
            if (!FindPlayer())
            {
                return;
            }

            fireEffect.transform.position = shootPos.position;

            fireEffect.transform.rotation = shootPos.rotation;

            fireEffectParticleSystem.Play();

            if (playerObj == null)
            {
                playerObj = GameObject.Find("_Player");
            }

            // A roll at or below hitPlayRandom (0.15 to 0.8) hits: the player gets attackforce
            // damage and a tracer aimed at towardto.
            if (UnityEngine.Random.Range(0f, 1) <= this.hitPlayRandom)
            {
                if (playerObj != null)
                {
                    playerObj.SendMessage("ApplyDamage", this.attackforce, SendMessageOptions.RequireReceiver);

                    Instantiate(GameController.instance.LineEffectTran, fireEffect.transform.position, Quaternion.LookRotation(-fireEffect.transform.position + towardPlayer.position));
                }
            }
            else
            {
                // A miss draws the tracer 1.2 to 2.4 above or below and left or right of the
                // target, each side with even odds.
                Vector3 pos = towardPlayer.position;

                if (UnityEngine.Random.Range(0, 10) >= 5)
                {
                    pos.y += UnityEngine.Random.Range(1.2f, 2.4f);
                }
                else
                {
                    pos.y += UnityEngine.Random.Range(-2.4f, -1.2f);
                }

                if (UnityEngine.Random.Range(0, 10) >= 5)
                {
                    pos.x += UnityEngine.Random.Range(1.2f, 2.4f);
                }
                else
                {
                    pos.x += UnityEngine.Random.Range(-2.4f, -1.2f);
                }

                Instantiate(GameController.instance.LineEffectTran, fireEffect.transform.position, Quaternion.LookRotation(-fireEffect.transform.position + pos));
            }

            bulletsPerClip--;

            beginShootTime = Time.time;

            //播放开枪声音
            if (gunType == EnemyWeaponType.AK47)
            {
                SendMessage("AK47ShootSound");
            }
            else
            {
                SendMessage("M4a1ShootSound");
            }
        }

        // An empty clip means Reload. Clearing beginShootTime makes the first shot after reloading
        // wait a full interval again.
        if (bulletsPerClip <= 0)
        {
            this.gState = EnemyState.Reload;

            beginShootTime = 0;

            //播放换弹声音
            if (gunType == EnemyWeaponType.AK47)
            {
                SendMessage("AK47ReloadSound");
            }
            else
            {
                SendMessage("M4a1ReloadSound");
            }
        }
    }

    void Start()
    {
        // The fireEffect reference must be assigned before Start, since its particle system is
        // cached here.
        fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem>();

        // Range(0, 2) gives 0 or 1, AK47 or M4A1 with even odds.
        gunType = (EnemyWeaponType)(UnityEngine.Random.Range(0, 2));

        if (gunType == EnemyWeaponType.AK47)
        {
            m4a1Obj.SetActiveRecursively(false);
            bulletsPerClip = 30;
            shootPos = ak47ShootPos;
        }
        else
        {
            ak47Obj.SetActiveRecursively(false);
            bulletsPerClip = 30;
            shootPos = m4a1ShootPos;
        }

        // The point arrays are static: the first enemy fills them and every later one reuses them.
        if (gangsterPoints == null)
        {
            gangsterPoints = GameObject.FindGameObjectsWithTag("GangstersPoint");
        }

        if (hidePoints == null)
        {
            hidePoints = GameObject.FindGameObjectsWithTag("GangstersHidePoint");
        }

        man = GetComponent<NavMeshAgent>();

        BfTexture();

        int level = 0;

        // Custom mode scales by DiRenZhiLi, level mode uses a fixed 140, and any other mode uses
        // 1.
        if (Data.MoShi == Data.Mode.Custom)
        {
            level = (int)Data.DiRenZhiLi;
        }
        else if (Data.MoShi == Data.Mode.Level)
        {
            level = 140;
        }
        else
        {
            level = 1;
        }

        #region 随机系数

        // Defense multiplies incoming damage, so a lower value means a tougher enemy: level 1
        // gives 0.29, and from level 10 on the floor of 0.2 applies.
        float defense = 0.3f - level * 0.01f;

        if (defense < 0.2f)
        {
            defense = 0.2f;
        }

        this.defense = defense;

        #endregion

        #region 战斗中死角

        // These statics are rerolled by every enemy's Start; level 1 gives ranges 0.1 to 0.12 and
        // 0.1 to 0.15.
        moveFight = level * 0.02f + 0.1f;

        if (moveFight > 0.5f)
        {
            moveFight = 0.5f;
        }

        moveFight = UnityEngine.Random.Range(0.1f, moveFight);

        moveToMoveFight = level * 0.05f + 0.1f;

        if (moveToMoveFight >= 0.8f)
        {
            moveToMoveFight = 0.8f;
        }

        moveToMoveFight = UnityEngine.Random.Range(0.1f, moveToMoveFight);

        #endregion

        #region 伤害值

        // Level 1 gives 1.5 damage per hit and level 140 gives 43.2; 45 is the cap.
        float damage = level * 0.3f + 1.2f;

        if (damage > 45)
        {
            damage = 45;
        }

        this.attackforce = damage;

        #endregion

        #region 几率击中玩家
        // The cap check always lowers 0.9 to 0.8, so hit chance rolls from 0.15 to 0.8.
        float hitChanceCap = 0.9f;

        if (hitChanceCap > 0.8f)
        {
            hitChanceCap = 0.8f;
        }

        hitPlayRandom = UnityEngine.Random.Range(0.15f, hitChanceCap);

        MoveShootRandom = hitPlayRandom;
        #endregion

        #region 杀死后的奖励金币
        // Reward rises as defense falls: 0.29 gives 4 / 0.29 = 13.79, truncated to 13 coins.
        rewardCoins = (int)(4 / defense);

        #endregion

        SetShootInterval();

        // SetIdleState runs right after, so the enemy starts in Idle with its wander timer running
        // and a 5 s window before the first pause roll.
        gState = EnemyState.RandomWalk;

        ManStopContinueTime = 5;
        ManStopTime = Time.time;
        SetIdleState();
    }

    bool TowardPlayer()
    {
        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        // Turns a fraction of the way toward the player each frame; b measures how many degrees
        // the yaw moved this frame.
        Quaternion q = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);

        Vector3 a = transform.rotation.eulerAngles;

        transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 5f);

        Vector3 b = a - transform.rotation.eulerAngles;

        Vector3 angle = transform.eulerAngles;

        angle.x = b.z = 0;

        transform.eulerAngles = angle;

        // Returns false, allowing a shot, once the turn per frame is 0.1 degrees or less.
        if (Mathf.Abs(b.y) <= 0.1f)
        {
            return false;
        }

        // While still turning, a shot is let through at most once every 0.8 s.
        if (Time.time - intervalShootingTime > 0.8f)
        {
            intervalShootingTime = Time.time;
            return false;
        }

        return true;
    }

    bool TowardPlayer2()
    {
        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        Quaternion q = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);

        Vector3 a = transform.rotation.eulerAngles;

        transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 5f);

        Vector3 b = a - transform.rotation.eulerAngles;

        Vector3 angle = transform.eulerAngles;

        angle.x = b.z = 0;

        transform.eulerAngles = angle;

        // True while the turn this frame exceeds 0.2 degrees.
        return Mathf.Abs(b.y) > 0.2f;
    }

    void TowardPlayerQuick()
    {
        if (towardPlayer == null)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }

        Quaternion q = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);


        // Turns four times faster than TowardPlayer and keeps the body upright by zeroing pitch.
        transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 20f);

        Vector3 angle = transform.eulerAngles;

        angle.x = 0;

        transform.eulerAngles = angle;
    }

    /// <summary>
    /// Called every frame. Enemies freeze outside play, after game over, and in the level-mode tutorial
    /// on steps 4 to 12 of level 1 and 13 to 16 of level 2. DoPlay runs before ProcessEnemyAi, so
    /// animation follows the state left by the previous frame.
    /// </summary>
    void Update()
    {
        if (Data.MoShi == Data.Mode.Level)
        {
            if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY
            || Player.isGameOver
           || ((TutorialManager.TutorialIndex >= 4 && TutorialManager.TutorialIndex <= 12) && UIMenuBase.CurrentSelectLevel == 1)
           || ((TutorialManager.TutorialIndex >= 13 && TutorialManager.TutorialIndex <= 16) && UIMenuBase.CurrentSelectLevel == 2))
            {
                // The agent is destroyed on death, hence the null check before stopping it.
                if (man != null)
                {
                    if (man.enabled)
                    {
                        man.Stop();
                    }
                }
                return;
            }
        }
        else
        {
            if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY
            || Player.isGameOver)
            {
                if (man != null)
                {
                    if (man.enabled)
                    {
                        man.Stop();
                    }
                }
                return;
            }
        }

        DoPlay();

        ProcessEnemyAi();
    }
}
