/*
 * Runs the world picker. Start loads saved data, works out which worlds are unlocked from total
 * stars and the previous world's scores, greys out locked world models and centers the slider on
 * the current world. Update turns swipes into slider force, springs it back toward the current
 * world when idle, re-centers on the closest child, spins an unlocked center and keeps the slider
 * within its ends. pressButton loads the Menu scene and pressRelay loads the world's first level
 * in relay mode, each one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseWorld : MonoBehaviour
{
    public Transform slider;
    public Rigidbody2D sliderrigid;
    float prevpoint = 0;

    public Text text;
    public Text header;
    public Material greyout;
    public GameObject button;
    public GameObject relaybutton;

    GameObject centerObject;

    /// <summary>
    /// Spacing between world models. World n is centered when the slider sits at x =
    /// -n·distanceBetween.
    /// </summary>
    public int distanceBetween;
    /// <summary>
    /// Static switch for swipe and spring input. The center search, spin and clamping in Update run
    /// regardless.
    /// </summary>
    public static bool able = true;

    public AudioClip menuScrollSFX;
    public AudioClip buttonFX;

    public SpriteRenderer title;

    public AudioClip[] music;

    void Awake()
    {
        // Load runs in Awake so saved stars and scores are in place before Start reads them.
        GameManager.Load();
    }

    // Use this for initialization
    void Start()
    {
        // For transition purposes
        if (GameObject.Find("Title") != null)
        {
            // When an object named Title exists, this title sprite stays hidden for one second
            // before activate shows it.
            title.enabled = false;
            Invoke("activate", 1);
        }

        GameManager.unlockedworlds[0] = true;
        int stars = GameManager.totalStars();

        // World i unlocks when total stars reach UNLOCKSTARS[i] and world i-1 has a nonzero high
        // score at level index 29. World 0 is always unlocked. For example, with UNLOCKSTARS[1] =
        // 40 and 45 stars, world 1 opens only once world 0's level 29 has a score.
        for (int i = 1; i < GameManager.UNLOCKSTARS.Length; i++)
        {
            GameManager.unlockedworlds[i] = GameManager.UNLOCKSTARS[i] <= stars && GameManager.highscores[i - 1, 29] > 0;
        }

        slider.transform.position = new Vector3(-GameManager.currentworld * distanceBetween, 0, 0);
        changeCenterObject(slider.GetChild(GameManager.currentworld).gameObject, GameManager.currentworld);
        int index = 0;
        foreach (Transform child in slider)
        {
            if (!GameManager.unlockedworlds[index])
            {
                MeshRenderer[] a = child.GetComponentsInChildren<MeshRenderer>();
                for (int i = 0; i < a.Length; i++)
                {
                    a[i].sharedMaterial = greyout;
                }
                child.FindChild("locked").gameObject.SetActive(true);
            }

            index++;
        }

        // Also reset the current levels for each world!
        for (int i = 0; i < GameManager.WORLDS; i++)
        {
            // Each world's level choice restarts from level 0.
            GameManager.currentlevel[i] = 0;
        }
    }

    private void activate()
    {
        title.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (able)
        {

            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Moved)
                {
                    // Get movement of the finger since last frame
                    Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                    float deltax = touchDeltaPosition.x;

                    // Scales with the screen width over 500, while the character slider scales
                    // with 800 over the width.
                    sliderrigid.AddForce(new Vector2(deltax * Screen.width / 500, 0));

                }
            }
            else
            {
                // With no touch, velocity is nudged by 0.2 per frame toward the current world's
                // position, with a 0.05 dead zone.
                if (slider.transform.position.x < (-GameManager.currentworld * distanceBetween) - 0.05f)
                {
                    sliderrigid.velocity += new Vector2(0.2f, 0);
                }
                else if (slider.transform.position.x > (-GameManager.currentworld * distanceBetween) + 0.05f)
                {
                    sliderrigid.velocity -= new Vector2(0.2f, 0);
                }
            }

        }

        float record = 10000;
        Transform closest = centerObject.transform;
        // After the loop, i equals the child count, which sets the left bound below.
        int i = 0;
        int index = 0;
        foreach (Transform child in slider)
        {
            float diff = Mathf.Abs(child.position.x);
            if (child.position.x < record)
            {
                record = diff;
                closest = child;
                index = i;
            }

            i++;
        }

        if (!closest.Equals(centerObject.transform))
        {
            if (AudioManager.instance != null)
            {
                AudioManager.instance.playSound(2);
            }
            changeCenterObject(closest.gameObject, index);
        }

        if (centerObject != null && GameManager.unlockedworlds[GameManager.currentworld])
        {
            // Only unlocked worlds spin, by 0.1 and 0.3 degrees per frame on x and y.
            centerObject.transform.Rotate(new Vector3(0.1f, 0.3f, 0));
        }


        if (slider.transform.position.x > 0.5f)
        {
            slider.transform.position = new Vector2(0.5f, 0);
            sliderrigid.velocity = new Vector2(-3, 0);
        }
        else if (slider.transform.position.x < -distanceBetween * (i - 1) - 0.5f)
        {
            slider.transform.position = new Vector2(-distanceBetween * (i - 1) - 0.5f, 0);
            sliderrigid.velocity = new Vector2(3, 0);
        }
    }

    /// <summary>
    /// Makes world i current. It shows the name and "World i+1" when the world is unlocked, or
    /// LOCKED and its star requirement otherwise. The relay button shows only for an unlocked world
    /// that has stars at level index 29.
    /// </summary>
    private void changeCenterObject(GameObject newCO, int i)
    {
        centerObject = newCO;
        GameManager.currentworld = i;

        if (GameManager.unlockedworlds[GameManager.currentworld])
        {
            text.text = centerObject.name;
            header.text = "World " + (i + 1);
            button.SetActive(true);
        }
        else
        {
            header.text = "LOCKED";
            text.text = "NEED " + GameManager.UNLOCKSTARS[i] + " STARS";
            button.SetActive(false);
        }

        if (GameManager.stars[GameManager.currentworld, 29] > 0 && GameManager.unlockedworlds[GameManager.currentworld])
        {
            relaybutton.SetActive(true);
        }
        else
        {
            relaybutton.SetActive(false);
        }
    }

    public void pressButton()
    {
        GameManager.Save();
        button.GetComponent<Animation>().Play();

        if (AudioManager.instance != null)
        {
            AudioManager.instance.playSound(buttonFX);
        }
        Camera.main.GetComponent<Animation>().Play();
        Fade.instance.fadeToBlack();
        // The one-second delay lets the fade and camera animation play before the scene changes.
        Invoke("loadMenu", 1f);
    }

    public void pressRelay()
    {
        GameManager.Save();
        // Static relay flag that makes the character picker grey out and block characters already
        // dead in the relay.
        LevelManager.RELAY_MODE = true;

        relaybutton.GetComponent<Animation>().Play();

        // Swaps in this world's track only when a different clip is loaded, so the same track is
        // not restarted.
        if ((Music.instance != null) && (!Music.instance.source.clip.Equals(music[GameManager.currentworld])))
        {
            Music.instance.source.clip = music[GameManager.currentworld];
            Music.instance.source.Play();
        }

        if (AudioManager.instance != null)
        {
            AudioManager.instance.playSound(buttonFX);
        }
        Camera.main.GetComponent<Animation>().Play();
        Invoke("loadRelay", 1);
    }

    private void loadMenu()
    {
        Destroy(GameObject.Find("Bricks"));
        Destroy(GameObject.Find("StarryNight"));
        Application.LoadLevel("Menu");
    }

    private void loadRelay()
    {
        Destroy(GameObject.Find("Bricks"));
        Destroy(GameObject.Find("StarryNight"));
        // Builds the scene name from the world number and level 1, so world index 2 loads
        // Level_3_1.
        Application.LoadLevel("Level_" + (GameManager.currentworld + 1) + "_" + 1);
    }
}
