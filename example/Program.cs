using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: starts the game with the scene "worlds", then plays it from commands,
/// one a line, until the input ends.
/// </summary>
public static class Host
{
    public static void Main()
    {
        start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            command(line);
        }
    }

    public static void start()
    {
        Engine.sceneBuilder = Scenes.build;
        SceneManager.LoadScene("worlds");
        // the scene loads at the end of the first frame, and starts in the next
        Engine.frame();
        Engine.frame();
    }

    public static void command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words.Skip(1));
        float number;
        if (words.Length == 0)
        {
            return;
        }
        else if (words[0] == "scene" && words.Length > 1)
        {
            SceneManager.LoadScene(rest);
            // the scene loads at the end of this frame, and starts in the next
            Engine.frame();
        }
        else if (words[0] == "swipe" && float.TryParse(rest, out number))
        {
            Input.feed(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(number, 0) });
        }
        else if (words[0] == "tap" && words.Length == 1)
        {
            Input.click();
        }
        else if (words[0] == "press" && find<Button>(rest) != null)
        {
            find<Button>(rest).onClick.Invoke();
        }
        else if (words[0] == "toggle" && find<Toggle>(rest) != null)
        {
            find<Toggle>(rest).isOn = !find<Toggle>(rest).isOn;
        }
        else if (words[0] == "wait" && float.TryParse(rest, out number))
        {
            Engine.run(number);
            return;
        }
        else if (words[0] == "show" && words.Length == 1)
        {
            show();
            return;
        }
        else if (words[0] == "clear" && words.Length > 2 && GameplayManager.instance != null)
        {
            // stands in for the brick-and-trampoline play that these files don't hold
            GameplayManager.instance.score = int.Parse(words[1]);
            GameplayManager.instance.trampolinesLeft = int.Parse(words[2]);
            GameplayManager.ace = words.Length > 3 && words[3] == "ace";
            LevelManager.instance.win();
        }
        else if (words[0] == "press" || words[0] == "toggle")
        {
            Console.WriteLine("No active " + (words[0] == "press" ? "button" : "toggle") + " named \"" + rest + "\"");
            return;
        }
        else
        {
            Console.WriteLine("Unknown command: " + line);
            return;
        }
        Engine.frame();
    }

    static T find<T>(string name)
    {
        GameObject go = GameObject.Find(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }

    static void show()
    {
        Console.WriteLine("Scene: " + Application.loadedLevelName);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            Console.WriteLine("  " + text.name + ": " + text.text);
        }
        Console.WriteLine("Coins: " + GameManager.coins);
    }
}
