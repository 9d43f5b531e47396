using UnityEngine;

/// <summary>
/// Its play logic is not in these files; the scripts here read only its static value.
/// </summary>
public class SmashyTouchEvent : MonoBehaviour
{
    public static bool loaded; // while it is set, the HUD's pause toggle does nothing
}
