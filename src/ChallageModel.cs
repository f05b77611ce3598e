using System;

/// <summary>
/// The challenge mode's setup: the size of each wave and the enemy intelligence it starts with.
/// </summary>
[Serializable]
public class ChallageModel
{
    public int[] EveryWaveEnemyNums;
    public float DefaultEnemyIntelligence;
}
