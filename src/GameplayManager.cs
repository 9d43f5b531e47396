using UnityEngine;

/// <summary>
/// The level's play: the score, the trampolines left and the balls in play. The brick and
/// trampoline play that changes them is not in these files.
/// </summary>
public class GameplayManager : MonoBehaviour
{
    public static GameplayManager instance; // static instance
    public static bool ace;

    public int score;
    public int trampolinesLeft;
    public int totalbricks;
    public Color multiplierColor;

    void Awake()
    {
        instance = this;
        ace = false;
    }

    void Start()
    {
        trampolinesLeft = LevelManager.instance.trampolines;
        totalbricks = GameObject.FindGameObjectsWithTag("brick").Length;
    }

    /// <summary>
    /// Puts the current smashy into play.
    /// </summary>
    public void spawnBall()
    {
        // Resource names are two digits below 10, such as "03", but index 0 is "0".
        string zero = "";
        if (GameManager.currentSmashy > 0 && GameManager.currentSmashy < 10)
        {
            zero = "0";
        }

        GameObject ball = Instantiate(Resources.Load("SmashyMeshes/" + zero + GameManager.currentSmashy)) as GameObject;
        ball.tag = "circle";
        LevelManager.instance.balls++;
        LevelManager.instance.start = true;
    }
}
