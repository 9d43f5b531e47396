using System;
using System.IO;
using Soomla.Store;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's host, as a player would, on a new save in a temporary
/// folder, with the log captured.
/// </summary>
public abstract class Play
{
    protected StringWriter log = new StringWriter();

    protected Play()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "smashy-tests", Guid.NewGuid().ToString());
        Console.SetOut(log);
        Time.timeScale = 1;
        LevelManager.RELAY_MODE = false;
        LevelManager.RELAY_DEAD = new bool[GameManager.smashies.Length];
        GUIManager.newSmashy = false;
        ChooseSmashy.recentdeath = false;
        StoreInventory.answerPaid = false;
        Advertisement.ready = true;
        EndLevelUI.showed_the_ad = false;
        EndLevelUI.watched_the_ad = false;
        GameManager.boughtsmashies = new bool[GameManager.smashies.Length];
        Host.start();
    }

    protected static void run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.command(command);
        }
    }

    // Saves what a test set, then opens the world chooser, which loads it.
    protected static void worlds()
    {
        GameManager.Save();
        run("scene worlds");
    }

    protected static void choose()
    {
        run("press SmashyButton", "press Play", "wait 1.2");
    }

    // A level cleared with that score and trampolines left, and its tally run through.
    protected static void clear(string level, string result)
    {
        run("scene " + level, "clear " + result, "wait 10");
    }

    protected static GameObject find(string name)
    {
        return GameObject.Find(name);
    }

    protected static string text(string name)
    {
        return find(name).GetComponent<Text>().text;
    }

    protected static void unlock(int smashy, int hearts = 3)
    {
        GameManager.unlockedsmashies[smashy] = true;
        GameManager.smashyhearts[smashy] = hearts;
    }
}
