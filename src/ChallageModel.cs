using System;

/// <summary>
/// The challenge mode's setup: the size of each wave.
/// </summary>
[Serializable]
public class ChallageModel
{
    public int[] EveryWaveEnemyNums;
}
