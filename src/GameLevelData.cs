using System;

/// <summary>
/// One level's data: the map it is played on, its tasks and the guns it allows.
/// </summary>
[Serializable]
public class GameLevelData
{
    /// <summary>
    /// Weapon slots: 0-4 as in Data.QiangMing, 5 the grenade, 13 the mine hand.
    /// </summary>
    public enum GunName
    {
        AK47,
        M4A1,
        M3,
        MP5,
        M249,
        Grenade = 5,
        Mine = 13,
        NONE
    }

    public int MapId;
    public int EnemyNums;
    public int HitHeadNums;
    /// <summary>
    /// Time limit in seconds; 0 means none.
    /// </summary>
    public int Times;
    public bool HostageRescue;
    public bool PickUpLevel;
    /// <summary>
    /// One entry a gun slot: 1 means the gun is allowed on this level.
    /// </summary>
    public int[] guns = new int[5];
    public GunName GunKillId = GunName.NONE;
    public int GunKillNums;
    public int GranadeNums;
}
