using System;
using UnityEngine;

/// <summary>
/// Serializable so the save system can write the whole object in one step.
/// </summary>
[Serializable]
class GameData
{
    /// <summary>
    /// The 2D arrays are indexed by world and level.
    /// </summary>
    public int[,] stars;
    public int[,] highscores;
    public bool[,] watched_ad;
    public int last_ad;
    public DateTime revive_timer;

    /// <summary>
    /// Indexed by smashy, world and level.
    /// </summary>
    public int[,,] smashystars;
    public int[] smashyhearts;

    public int currentworld;
    public int[] currentlevel;
    public int coins;
    public int currentSmashy;
    public int coinsSpentOnPachinko;
    public bool[] unlockedsmashies;
    public bool[] unlockedworlds;
    public bool[,] unlockedlevels;
    public bool[] settings;
    public bool[] tutorials;
    public int adAccumulator;
    public int pachinkoSmashy;
    public int[] achievements;
    public bool viewed_cutscene;
    public int[] activeChallenges;


}
