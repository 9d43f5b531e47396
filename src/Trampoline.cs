using UnityEngine;

/// <summary>
/// Its play logic is not in these files; the scripts here read only its static value.
/// </summary>
public class Trampoline : MonoBehaviour
{
    public static float killspeed; // set to 7 by the smashy chooser when a ball goes into play
}
