using UnityEngine;

/// <summary>
/// The one music player, which lives across scene loads.
/// </summary>
public class Music : MonoBehaviour
{
    public static Music instance; // static instance

    public AudioSource source;

    void Awake()
    {
        // A scene that holds another player keeps the one already playing.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
