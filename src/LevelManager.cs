using System;
using UnityEngine;

/// <summary>
/// One in each level scene "Level_world_level". It holds the level's settings and whether play is
/// on, and it wins or loses the level.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager instance; // static instance

    public static bool RELAY_MODE;
    public static bool[] RELAY_DEAD = new bool[GameManager.smashies.Length]; // a flag per smashy that died in this relay

    public int world, level; // 1-based, as in the scene name
    public int trampolines;
    public int twoStars, threeStars;
    public float brickMultiplier;
    public GameObject endLevel; // the end-of-level screen, shown when the level is won

    [HideInInspector]
    public bool active; // is the player's input on?
    [HideInInspector]
    public bool start; // is a ball in play?
    [HideInInspector]
    public bool end;
    [HideInInspector]
    public int balls;

    void Awake()
    {
        instance = this;
        GameManager.currentworld = world - 1;
        GameManager.currentlevel[world - 1] = level - 1;
    }

    public void win()
    {
        end = true;
        active = false;
        endLevel.SetActive(true);
    }

    public void forceLose()
    {
        active = false;
        int smashy = GameManager.currentSmashy;

        // Only unlocked smashies other than BALL that were not bought keep hearts, as the chooser
        // shows them.
        if (GameManager.unlockedsmashies[smashy] && smashy != 0 && !GameManager.boughtsmashies[smashy])
        {
            GameManager.smashyhearts[smashy]--;
            if (GameManager.smashyhearts[smashy] <= 0 && GameManager.revive_timer.Equals(DateTime.MinValue))
            {
                GameManager.revive_timer = DateTime.UtcNow.AddMinutes(30);
            }
        }

        if (RELAY_MODE)
        {
            RELAY_DEAD[smashy] = true;
        }

        ChooseSmashy.recentdeath = true;
        GameManager.Save();
        Invoke("reload", 1);
    }

    void reload()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }
}
