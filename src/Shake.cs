/*
 * Jitters the transform's local x and y by random offsets each frame for the given seconds,
 * through a coroutine started by shake, then puts it back at its starting position.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on.
/// </summary>
public class Shake : MonoBehaviour
{
    public static Shake instance; // static instance

    void Awake()
    {
        instance = this;
    }

    public void shake(float amount, float seconds)
    {
        StartCoroutine(shaking(amount, seconds));
    }

    IEnumerator shaking(float amount, float seconds)
    {
        Vector3 origin = transform.localPosition;
        float time = 0;
        while (time < seconds)
        {
            // Offsets are scaled by 0.1, so an amount of 5 keeps each offset within ±0.5 and z
            // does not move.
            transform.localPosition = origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0) * 0.1f;
            time += Time.deltaTime;
            yield return null;
        }
        // put it back
        transform.localPosition = origin;
    }
}
