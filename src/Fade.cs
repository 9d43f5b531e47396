using System.Collections;
using UnityEngine;

/// <summary>
/// A full-screen sprite that fades the screen to black.
/// </summary>
public class Fade : MonoBehaviour
{
    public static Fade instance; // static instance

    public SpriteRenderer sprite;

    void Awake()
    {
        instance = this;
    }

    public void fadeToBlack()
    {
        StartCoroutine(fade());
    }

    IEnumerator fade()
    {
        float alpha = 0;
        // about a second from clear to black
        while (alpha < 1)
        {
            alpha = Mathf.Min(1, alpha + Time.deltaTime);
            sprite.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
    }
}
