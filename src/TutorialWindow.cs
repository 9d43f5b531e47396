using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial of world 1's first three levels, shown once each.
/// </summary>
public class TutorialWindow : MonoBehaviour
{
    public Text[] tutorials; // one for each of the first three levels

    public void BuildTutorial()
    {
        for (int i = 0; i < tutorials.Length; i++)
        {
            tutorials[i].gameObject.SetActive(i == GameManager.currentlevel[0]);
        }
    }

    public void pressClose()
    {
        GameManager.tutorials[GameManager.currentlevel[0]] = true;
        GUIManager.smashymenu = false;
        // the chooser left the input off while the tutorial showed
        LevelManager.instance.active = true;
        GameManager.Save();
        Destroy(gameObject);
    }
}
