using UnityEngine;

/// <summary>
/// Plays the game's particle effects.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager instance; // static instance

    public GameObject coinBreak; // the coin-break effect

    void Awake()
    {
        instance = this;
    }

    public void breakCoin(Vector3 pos)
    {
        GameObject effect = Instantiate(coinBreak, pos, Quaternion.identity) as GameObject;
        // removed once it has played
        Destroy(effect, 1);
    }
}
