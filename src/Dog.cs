/*
 * Walks a NavMeshAgent between randomly picked waypoints and, when health reaches zero, settles
 * the kill: counters, coins, scores, messages and sounds, then removes the agent and destroys the
 * object two seconds later. It does not move before InitIdleWayPoints runs, nor while play is
 * paused or lost. Difficulty sets both its toughness and its reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dog that walks between the children of its spawn point. Shots reach it as ApplyDamage(head)
/// and it dies by the same rules as a tank.
/// </summary>
public class Dog : MonoBehaviour
{
    public static bool ForAd = false;

    NavMeshAgent man;
    GameObject[] list_idlePoint;
    Transform walkTarget;
    float gBlood = 100f;
    float defense = 1f;
    int rewardCoins;
    bool isDead;

    public void InitIdleWayPoints(GameObject _parent)
    {
        List<GameObject> objList = new List<GameObject>();
        for (int i = 0; i < _parent.transform.childCount; i++)
        {
            objList.Add(_parent.transform.GetChild(i).gameObject);
        }
        list_idlePoint = objList.ToArray();
    }

    void Start()
    {
        man = GetComponent<NavMeshAgent>();
        // The same difficulty as a tank: DiRenZhiLi in Custom mode, 100 otherwise.
        int level = (Data.MoShi == Data.Mode.Custom) ? (int)Data.DiRenZhiLi : 100;
        // Defense multiplies incoming damage and is floored at 0.2: level 0 gives 0.3, and level
        // 20 or more gives 0.2.
        defense = Mathf.Max(0.3f - level * 0.01f, 0.2f);
        // Tougher dogs pay more: a defense of 0.3 gives 13 coins, and 0.2 gives 20.
        rewardCoins = (int)(4f / defense);
        SendMessage("playAnimByName", "run", SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        if (isDead || man == null)
        {
            return;
        }
        if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY || Player.isGameOver)
        {
            man.Stop();
            return;
        }
        if (list_idlePoint == null || list_idlePoint.Length == 0)
        {
            return;
        }
        // Distance is taken on the ground plane, so a waypoint counts as reached within 0.5 units
        // whatever its height.
        Vector3 pos = new Vector3(transform.position.x, 0f, transform.position.z);
        if (walkTarget == null || Vector3.Distance(pos, new Vector3(walkTarget.position.x, 0f, walkTarget.position.z)) < 0.5f)
        {
            // The point just reached can be picked again; the next frame then picks anew.
            walkTarget = list_idlePoint[Random.Range(0, list_idlePoint.Length)].transform;
        }
        man.SetDestination(walkTarget.position);
    }

    /// <summary>
    /// Damage is the gun's damage times defense, doubled for a headshot.
    /// </summary>
    public void ApplyDamage(bool bHitHead)
    {
        if (isDead)
        {
            return;
        }
        FireBtnEvent.isUserShoot = true;
        // With gun damage 50 and defense 0.2, a body shot takes 10 of the 100 health and a
        // headshot takes 20.
        gBlood -= Data.QiangShaShangLi[Data.ShiYongQiang] * defense * (bHitHead ? 2f : 1f);
        if (gBlood > 0f)
        {
            // Health goes out as a fraction, so 90 left shows as 0.9.
            Messenger<float>.Broadcast("showEnemyBlood", 0.01f * gBlood);
            AudioManager.instance.PlayHit();
            return;
        }
        // This is set first, so hits landing during the two-second death delay return at the top
        // instead of counting the kill again.
        isDead = true;
        EnemyManager.EnemyNumbers--;
        if (UIGameIn.isAutoShoot)
        {
            Player.isPressedFire = false;
        }
        Data.KillCount += 1;
        Data.GunKillNums[Data.ShiYongQiang]++;
        if (bHitHead)
        {
            // Headshots pay 30 percent more, truncated to whole coins.
            rewardCoins = (int)(1.3f * rewardCoins);
            Messenger<string>.Broadcast("showKillEnemyMsg", "Headshot! +" + rewardCoins + " coins");
            AudioManager.instance.PlayNiceSound();
            Data.HeadShotCount += 1;
            // Switching it off and on restarts the indicator even when it is already showing.
            UIGameIn.instance.HeadShot.SetActive(false);
            UIGameIn.instance.HeadShot.SetActive(true);
        }
        else
        {
            Messenger<string>.Broadcast("showKillEnemyMsg", "+" + rewardCoins + " coins");
        }
        Messenger<float>.Broadcast("showEnemyBlood", 0f);
        AudioManager.instance.MoneyTakeSound();
        Data.BaoCunJinbiShu(Data.JinBiShu + rewardCoins);
        Data.RewardCoins += rewardCoins;
        Data.RewardScores += rewardCoins * 2;
        gameObject.tag = "GangstersDeath";
        if (man != null)
        {
            man.Stop();
            // Without the agent, the body stays put while the death animation plays.
            Destroy(man);
        }
        Data.JiShaShu += 1;
        UIGameIn.instance.Refresh();
        Data.CustomWaveJiShaShu += 1;
        SendMessage("playAnimByName", "die", SendMessageOptions.DontRequireReceiver);
        AudioManager.instance.PlayGDie();
        Destroy(gameObject, 2f);
        if (Data.MoShi == Data.Mode.Level && UIGameIn.instance.isGameOver())
        {
            Messenger<bool>.Broadcast("showGameOver", true);
        }
    }
}
