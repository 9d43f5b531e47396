using UnityEngine;

/// <summary>
/// Its play logic is not in these files; the scripts here read only its static value.
/// </summary>
public class SmashyBully : MonoBehaviour
{
    public static bool achievement; // RUND's bullying in Over the Rainbow
}
