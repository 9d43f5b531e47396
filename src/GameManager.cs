/*
 * Holds the saved progress and settings as static fields, and saves or loads them by matching
 * names with GameData's fields through reflection. Load starts from newGame's fresh values and
 * replaces them with the save file's copy when one exists. The helpers count over these arrays:
 * stars, levels beaten, live and dead smashies, ad views and which level challenges stay open.
 * Arrays are indexed by world and level from 0, and by smashy number as in smashies.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The state that the whole game shares. Save writes every value of GameData under the same name,
/// and Load reads them back, or starts a new game when there is no save file.
/// </summary>
public static class GameManager
{
    public const int WORLDS = 3;
    public const int LEVELS = 30;
    public static int[] UNLOCKSTARS = { 0, 60, 150 };

    public static string[] smashies = { "BALL", "PIP", "ROXY", "DAIZY", "MOJO", "FIZZ", "SANDY", "STAR", "BUB", "GREEDY", "ZAP", "RUND" };
    // A smashy's slot on the chooser, and the smashy in each slot: STAR (7) takes the last slot,
    // which the chooser adds only once STAR is unlocked.
    public static int[] smashysort = { 0, 1, 2, 3, 4, 5, 6, 11, 7, 8, 9, 10 };
    /// <summary>
    /// Undoes smashysort: reversesort[smashysort[k]] == k for each k. For example, slot 7 holds
    /// smashysort[7] = 11 (RUND), and reversesort[11] = 7.
    /// </summary>
    public static int[] reversesort = { 0, 1, 2, 3, 4, 5, 6, 8, 9, 10, 11, 7 };

    public static bool[] boughtsmashies = new bool[smashies.Length];
    public static float recentAd;

    // The smashy whose challenge sits on each level, -1 for none: five levels for each smashy
    // but BALL and GREEDY, the first five of every nine levels.
    public static int[,] CHALLENGES = challenges();

    public static int[,] stars;
    public static int[,] highscores;
    public static bool[,] watched_ad;
    public static int last_ad;
    public static DateTime revive_timer;
    public static int[,,] smashystars;
    public static int[] smashyhearts;
    public static int currentworld;
    public static int[] currentlevel;
    public static int coins;
    public static int currentSmashy;
    public static int coinsSpentOnPachinko;
    public static bool[] unlockedsmashies;
    public static bool[] unlockedworlds;
    public static bool[,] unlockedlevels;
    public static bool[] settings;
    public static bool[] tutorials;
    public static int adAccumulator;
    public static int pachinkoSmashy;
    public static int[] achievements;
    public static bool viewed_cutscene;
    public static int[] activeChallenges;

    /// <summary>
    /// The save file path, rebuilt from persistentDataPath on each use.
    /// </summary>
    static string path { get { return Path.Combine(Application.persistentDataPath, "gamedata.dat"); } }

    /// <summary>
    /// A level's challenge is still open while its smashy has fewer than 3 stars there.
    /// </summary>
    public static bool[,] currentChallenges
    {
        get
        {
            bool[,] open = new bool[WORLDS, LEVELS];
            for (int w = 0; w < WORLDS; w++)
            {
                for (int l = 0; l < LEVELS; l++)
                {
                    // smashystars is indexed by smashy, world and level, so this reads the
                    // challenger's own stars on that level; the && stops a -1 entry from being
                    // used as an index.
                    open[w, l] = CHALLENGES[w, l] >= 0 && smashystars[CHALLENGES[w, l], w, l] < 3;
                }
            }
            return open;
        }
    }

    static int[,] challenges()
    {
        int[] challengers = { 1, 2, 3, 4, 5, 6, 7, 8, 10, 11 };
        int[,] table = new int[WORLDS, LEVELS];
        for (int i = 0; i < WORLDS * LEVELS; i++)
        {
            // The counter runs over all 90 levels in one line, so blocks of nine cross world
            // edges: i from 27 to 31 gives challengers[3], MOJO (4), to world 0 levels 27 to 29
            // and world 1 levels 0 and 1, and i from 32 to 35 gives -1. i / 9 tops out at 9 for i
            // = 89, the last of the ten challengers.
            table[i / LEVELS, i % LEVELS] = i % 9 < 5 ? challengers[i / 9] : -1;
        }
        return table;
    }

    public static void Save()
    {
        GameData data = new GameData();
        foreach (FieldInfo field in typeof(GameData).GetFields())
        {
            // Each GameData field needs a public static GameManager field of the same name and
            // type; otherwise GetField gives null, or SetValue rejects the value, and Save throws.
            field.SetValue(data, typeof(GameManager).GetField(field.Name).GetValue(null));
        }
        // Makes the folder if it is missing; File.Create then replaces any earlier save whole.
        Directory.CreateDirectory(Application.persistentDataPath);
        using (FileStream file = File.Create(path))
        {
            new BinaryFormatter().Serialize(file, data);
        }
    }

    public static void Load()
    {
        // Fresh defaults are the fallback: with no save file, these are what gets copied in.
        GameData data = newGame();
        if (File.Exists(path))
        {
            using (FileStream file = File.OpenRead(path))
            {
                data = (GameData)new BinaryFormatter().Deserialize(file);
            }
        }
        foreach (FieldInfo field in typeof(GameData).GetFields())
        {
            // Copies in the opposite direction from Save, so the same name-and-type rule holds
            // here.
            typeof(GameManager).GetField(field.Name).SetValue(null, field.GetValue(data));
        }
    }

    static GameData newGame()
    {
        // Arrays are sized from WORLDS, LEVELS and smashies.Length, and achievements matches the
        // 25 slots of the achievement table. revive_timer starts at DateTime.MinValue, which
        // LevelManager.forceLose reads as no timer running.
        GameData data = new GameData
        {
            stars = new int[WORLDS, LEVELS],
            highscores = new int[WORLDS, LEVELS],
            watched_ad = new bool[WORLDS, LEVELS],
            revive_timer = DateTime.MinValue,
            smashystars = new int[smashies.Length, WORLDS, LEVELS],
            smashyhearts = Enumerable.Repeat(3, smashies.Length).ToArray(),
            currentlevel = new int[WORLDS],
            unlockedsmashies = new bool[smashies.Length],
            unlockedworlds = new bool[WORLDS],
            unlockedlevels = new bool[WORLDS, LEVELS],
            settings = new bool[2],
            tutorials = new bool[3],
            achievements = new int[25],
            activeChallenges = new int[smashies.Length]
        };
        // A new game opens only BALL, world 0 and that world's first level.
        data.unlockedsmashies[0] = true;
        data.unlockedworlds[0] = true;
        data.unlockedlevels[0, 0] = true;
        return data;
    }

    public static int totalStars()
    {
        // Cast flattens the 2-D array, so Sum adds the stars of every world and level.
        return stars.Cast<int>().Sum();
    }

    public static void refreshAllHearts()
    {
        for (int i = 0; i < smashyhearts.Length; i++)
        {
            smashyhearts[i] = 3;
        }
    }

    public static int getSmashiesAlive()
    {
        // Only unlocked smashies count here, so a locked smashy is neither alive nor dead.
        return Enumerable.Range(0, smashies.Length).Count(i => unlockedsmashies[i] && smashyhearts[i] > 0);
    }

    public static int getSmashiesDead()
    {
        return Enumerable.Range(0, smashies.Length).Count(i => unlockedsmashies[i] && smashyhearts[i] <= 0);
    }

    public static int getLevelsBeat()
    {
        // A level counts as beaten when its high score is above 0.
        return highscores.Cast<int>().Count(score => score > 0);
    }

    public static int howManySmashiesUnlocked()
    {
        return unlockedsmashies.Count(unlocked => unlocked);
    }

    public static int totalSmashies()
    {
        return howManySmashiesUnlocked();
    }

    // Every smashy that Pachinko can give: all but GREEDY, which is only bought.
    public static bool areAllSmashiesUnlocked()
    {
        return Enumerable.Range(0, smashies.Length).All(i => i == 9 || unlockedsmashies[i]);
    }

    public static int adPressedPct(int world)
    {
        // Integer division rounds down: 7 of 30 levels watched gives 700 / 30 = 23.
        return Enumerable.Range(0, LEVELS).Count(l => watched_ad[world, l]) * 100 / LEVELS;
    }

    public static int levelsSinceAd()
    {
        return last_ad;
    }

    public static void addCoin()
    {
        coins++;
    }

    public static void addCoins(int amount)
    {
        coins += amount;
    }
}
