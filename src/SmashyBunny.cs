using UnityEngine;

/// <summary>
/// Its play logic is not in these files; the scripts here read only its static value.
/// </summary>
public class SmashyBunny : MonoBehaviour
{
    public static bool achievement; // BUB bounced across five trampolines
}
