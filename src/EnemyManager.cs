/*
 * Sets up enemy waves for a game. CreateEnemy clears the per-game counters in Data, stores the
 * kill target in Data.RenWuJiShaShu and starts the first wave. CreateOneWaveEnemy fixes the wave
 * size, splits it across Enemy.fightingGCount, randomWalkGCount and hideGCount, advances _round
 * and schedules CreateOneWaveEnemyDelay. That method removes leftover enemies and instantiates
 * soldiers, dogs and tanks at tagged scene points. Other scripts reach the component through the
 * static instance, which is set in Start, and read or reset the static EnemyNumbers, which grows
 * by one for each soldier spawned.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Creates the enemies for each level or wave.
/// </summary>
public class EnemyManager : MonoBehaviour 
{
    public GameObject EnemyPrefab;
	public GameObject DogPrefab;
	public GameObject TankPrefab;

    private int _round;
    /// <summary>
    /// Wave size set by CreateOneWaveEnemy and read again by CreateOneWaveEnemyDelay to cap how
    /// many soldiers spawn.
    /// </summary>
    private int _roundEnemyNum = 3;
	private int _LevelEnemyNum;

    public static EnemyManager instance = null;
    public static int EnemyNumbers = 0;

   public void CreateEnemy()
    {
		if (Data.MoShi == Data.Mode.Custom)
		{
			// In Custom mode the target is the sum of all waves, e.g. waves {3, 5, 4} give 12.
			int CustomTotalNum=0;
			for(int i=0;i<UIMenuBase._instance.challangeModel.EveryWaveEnemyNums.Length;i++)
			{
				CustomTotalNum+=UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[i];
			}
			Data.RenWuJiShaShu = CustomTotalNum;
		}
		else
		{
			// CurrentSelectLevel counts from 1, so level 3 reads gameLevelDates[2].
			_LevelEnemyNum=UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel-1].EnemyNums;
			Data.RenWuJiShaShu = _LevelEnemyNum;
		}
		
		Data.SheJiShu = 0;
		Data.HeadShotCount = 0;
		Data.KillCount = 0;
		Data.SheZhongShu = 0;
		Data.RewardCoins = 0;
		Data.RewardScores = 0;
		Enemy.gangsterPoints = null;
		Enemy.hidePoints = null;
		// _round restarts at 0 so the first CreateOneWaveEnemy reads EveryWaveEnemyNums[0].
		_round = 0;
        Data.JiShaShu = 0;
        CreateOneWaveEnemy();
        // These broadcasts go out right after the wave is scheduled, before its enemies exist.
        Messenger<bool>.Broadcast("ShowPlay", true); 
		Messenger.Broadcast("updatePlayData");
    }

    /// <summary>
    /// In Level mode one wave holds the whole kill target. In Custom mode the size comes from
    /// EveryWaveEnemyNums[_round], so _round must stay below that array's length.
    /// </summary>
    public void CreateOneWaveEnemy()
    {
        if (Data.MoShi == Data.Mode.Level)
        {
            _roundEnemyNum = Data.RenWuJiShaShu;
        }
        else
        {
            _roundEnemyNum = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[_round];
            FireBtnEvent.isUserShoot = false;

        }
  
        // count caps each group size: with DiRenZhiLi 20 it is 3, and a wave of 2 lowers it to 2.
        float count = Data.DiRenZhiLi * (0.1f) + 1;
        if (count > _roundEnemyNum) { count = _roundEnemyNum; }
      
        
        // Unity's float Random.Range includes both ends, so the cast gives 1 up to count-1 unless
        // the draw lands exactly on count; with count 3 this is almost always 1 or 2.
        Enemy.fightingGCount = (int)Random.Range(1, count);

		int restEnemy = _roundEnemyNum- Enemy.fightingGCount;
		
		// Adding 0.1 to x lets the truncated draw reach x itself, e.g. x of 3 gives 1 to 3. When
		// no soldiers are left, the static count is not assigned here.
		if(restEnemy>=1)
		{
            float x = count > restEnemy ? restEnemy : count;

			Enemy.randomWalkGCount =(int)(Random.Range(1, x+0.1f));
		}
        // Recomputed after both earlier groups so the hide group only takes what remains.
        restEnemy =  _roundEnemyNum - Enemy.fightingGCount - Enemy.randomWalkGCount;
        if (restEnemy >= 1)
        {
            float x = count > restEnemy ? restEnemy : count;
            Enemy.hideGCount = (int)(Random.Range(1, x+0.1f));
        }
        // _round moves ahead before the banner, so the first wave shows "Wave 1" and CustomWaveShu
        // reads index _round - 1, the wave just set up.
        _round++;
        if (Data.MoShi == Data.Mode.Custom)
        {
            Messenger<string>.Broadcast("showWave", "Wave " + _round);
            Data.CustomWaveShu = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[_round - 1];
            Data.CustomWaveJiShaShu = 0;
        }
        // Spawning runs through Invoke rather than a direct call.
        Invoke("CreateOneWaveEnemyDelay", 0);
    }

    /// <summary>
    /// Create enemy gameobjects for the current wave.
    /// </summary>
    private void CreateOneWaveEnemyDelay()
    {

        int canCreateCount;

        int restNum = Data.RenWuJiShaShu - Data.JiShaShu;

        // canCreateCount is the smaller of the wave size and the remaining kills: a target of 10
        // with 7 killed and a wave of 5 gives 3.
        if (_roundEnemyNum <= restNum)
        {
            canCreateCount = _roundEnemyNum;
        }
        else
        {
            canCreateCount = restNum;
        }


        // Cleanup runs before any instantiation, so the tag lookup in DestroyDieEnemy only finds
        // objects from earlier waves.
        Enemy.ResetGangster();
        DestroyDieEnemy();

        GameObject[] points = GameObject.FindGameObjectsWithTag("GangstersPoint");
        GameObject[] fubenpoints = GameObject.FindGameObjectsWithTag("TutorialPoint");
		GameObject[] dogPoints=GameObject.FindGameObjectsWithTag("Zombie");
		GameObject[] tankPoints=GameObject.FindGameObjectsWithTag("Tank");

        // With no GangstersPoint objects nothing spawns, not even tutorial points, dogs or tanks.
        if (points.Length > 0)
        {
            ArrayList tempPoints = new ArrayList();

            tempPoints.Clear();
            // Tutorial points replace the normal ones only on levels 1-2 in Level mode while
            // TutorialIndex is below 15. Dogs and tanks appear only outside that case.
            if (UIMenuBase.CurrentSelectLevel < 3 && fubenpoints.Length > 0 && Data.MoShi == Data.Mode.Level && TutorialManager.TutorialIndex<15)
            {
                for (int i = 0; i < fubenpoints.Length; i++)
                {
                    tempPoints.Add(fubenpoints[i]);
                }
            }
         else 
         {
            for (int i = 0; i < points.Length; i++)
            {
                tempPoints.Add(points[i]);
            }
			// One dog per Zombie-tagged point and one tank per Tank-tagged point; neither adds to
			// EnemyNumbers.
			for (int a=0;a<dogPoints.Length;a++)
			{
				
				GameObject enemy = Instantiate(DogPrefab, dogPoints[a].transform.position, dogPoints[a].transform.rotation) as GameObject;
				Dog dog=enemy.GetComponent<Dog>();
                if (dog!=null)
                {
                    dog.InitIdleWayPoints(dogPoints[a]);
                }
			} 
			
			for (int a=0;a<tankPoints.Length;a++)
			{
				GameObject enemy = Instantiate(TankPrefab, tankPoints[a].transform.position, tankPoints[a].transform.rotation) as GameObject;
				Tank tank=enemy.GetComponent<Tank>();
                if (tank != null)
                {
                    tank.InitIdleWayPoints(tankPoints[a]);
                }
			} 
         }

         // Level mode puts one soldier on every point and ignores canCreateCount. Custom mode
         // spawns canCreateCount soldiers at random points.
         if (Data.MoShi == Data.Mode.Level)
         {
             for (int i = 0; i < tempPoints.Count; i++)
             {
                 GameObject temp = (GameObject)tempPoints[i];
                 GameObject enemy = Instantiate(EnemyPrefab, temp.transform.position, temp.transform.rotation) as GameObject;
                 Enemy e = (Enemy)enemy.GetComponent(typeof(Enemy));
                 if (e != null)
                 {
                     e.InitIdleWayPoints(temp);
                 }
                 EnemyNumbers++;
             }
         }
         else
         {
             for (int j = 0; j < canCreateCount; j++)
             {
                 // Integer Random.Range excludes the upper bound, so any point may be picked, and
                 // the same point may be picked more than once.
                 int randomIndex = UnityEngine.Random.Range(0, tempPoints.Count);
                 GameObject temp = (GameObject)tempPoints[randomIndex];

                 GameObject enemy = Instantiate(EnemyPrefab, temp.transform.position, temp.transform.rotation) as GameObject;
                 Enemy e = (Enemy)enemy.GetComponent(typeof(Enemy));
                 if (e != null)
                 {
                     e.InitIdleWayPoints(temp);
                 }
                 EnemyNumbers++;
			}
		}
            
        }
    }

    /// <summary>
    /// Destroy all the enemy objects.
    /// </summary>
    public void DestroyEnemy()
    {
        // Public entry for the private cleanup; it removes only objects tagged GangstersDeath or
        // Gangsters.
        DestroyDieEnemy();
    }

    /// <summary>
    /// Destroy the enemy objects with GangstersDeath and Gangsters tags.
    /// </summary>
    private void DestroyDieEnemy()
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
    }

    /// <summary>
    /// Shows the game over screen and refreshes the play data.
    /// </summary>
    public void SetNextLvEnemy()
    {
        Messenger<bool>.Broadcast("showGameOver",true);
        Messenger.Broadcast("updatePlayData");
    }

    void Start()
    {
        
        // GameController.StartGame calls instance.CreateEnemy, so this Start must run before a
        // game begins.
        instance = this;
    }
}
