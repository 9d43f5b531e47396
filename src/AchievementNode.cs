using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievement bar of the end-of-level screen.
/// </summary>
public class AchievementNode : MonoBehaviour
{
    public Text title;
    public Text description;
    public Text reward;

    public void Spawn(Cheevo cheevo)
    {
        title.text = cheevo.title;
        description.text = cheevo.description;
        reward.text = "+" + cheevo.coins;
    }
}
