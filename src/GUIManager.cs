using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

/// <summary>
/// The GUIManager takes care of all the GUI related things, such as updating the text area when a player collects a coin.
/// There's also the code for the Toggle event in the Controls. You can check it here on whenever the player pauses/resumes the game.
/// </summary>
public class GUIManager : MonoBehaviour
{

    public static GUIManager instance; // static instance

    [HideInInspector] public static bool smashymenu;

    public GameObject pausewindow;
    public GameObject pauseRESTART;
    public GameObject pauseMENU;

    public static bool newSmashy;

    public GameObject tutorialWindow;

    public GameObject points; // indicator of point

    public Text coin; // text area for coin
    public Text trampolines; // text area for trampolines left

    public Text level; // text area for level
    public Text tutorial1, tutorial2;

    public Toggle pause; // toggle for pausing
    private float timeScale = 1; // one shouldn't even trust the scaling factor set by the player. Storing in this float will ensure no errors.

    public GameObject chooseSmashy;
    public GameObject chooseSmashyButton;
    public GameObject menuButton;

    [HideInInspector]
    public Animator tramanim; // cache the animator
    [HideInInspector]
    public bool flashing; // is the textbox for trampolines currently flashing? (turning red)

    public Color def, pink; // default color, color for flashing stuff

    public AudioClip notifySFX;

    public Animation coinAnim;
    public Queue<GameObject> pointQueue; // a queue (or bucket) to contain all the point objects



    /// <summary>
    /// Let's initialize the points queue, plus it caches the GUIManager for other classes to refer to.
    /// </summary>
    void Awake()
    {
        instance = this; // cache yourself for other classes to refer to
        pointQueue = new Queue<GameObject>(); // create the bucket
        smashymenu = false;
    }

    /// <summary>
    /// Let's give the coin to whatever it is supposed to be, plus cache the trampoline animator for convenience.
    /// </summary>
    void Start()
    {
        coin.text = "" + GameManager.coins; // "" converts the number to a string
        trampolines.text = "" + LevelManager.instance.trampolines; // trampolines should always equal LevelManager's trampoline count from the start

        tramanim = trampolines.gameObject.GetComponent<Animator>(); // cache the animator

        if (level != null)
        {
            level.text = "" + LevelManager.instance.world + "-" + LevelManager.instance.level; // show the world-level combo
        }

        if (LevelManager.RELAY_MODE)
        {
            pauseRESTART.SetActive(false);
            pauseMENU.SetActive(true);
        }

        if (newSmashy)
        {
            chooseSmashyButton.GetComponent<Animator>().SetTrigger("flash");
            AudioManager.instance.playSound(notifySFX);
        }
    }

    public void checkTutorialWindow()
    {
        // The level number indexes GameManager.tutorials, so this check is only made for the first
        // three levels of world 0.
        if (GameManager.currentworld == 0 && GameManager.currentlevel[GameManager.currentworld] < 3 && !GameManager.tutorials[GameManager.currentlevel[GameManager.currentworld]] && !smashymenu)
        {
            smashymenu = true;
        }
    }

    public bool showTutorialWindow()
    {
        if (GameManager.currentworld == 0 && GameManager.currentlevel[GameManager.currentworld] < 3 && !GameManager.tutorials[GameManager.currentlevel[GameManager.currentworld]])
        {
            smashymenu = true;
            // The delay lets the level settle before the window shows. smashymenu is set straight
            // away, which stops menu and changeSmashy from acting during the wait.
            Invoke("showTutorialWindow2", 1.5f);
            return true;
        }
        return false;
    }

    void showTutorialWindow2()
    {
        AudioManager.instance.playSound(notifySFX);
        GameObject twindow = Instantiate(tutorialWindow) as GameObject;
        twindow.GetComponent<TutorialWindow>().BuildTutorial();
    }


    /// <summary>
    /// Spawns the points.
    /// </summary>
    /// <param name="pos">Position to appear</param>
    /// <param name="score">The score.</param>
    public void spawnPoints(Vector3 pos, int score)
    {
        GameObject p = null;
        // Pooled popups are reused oldest-first, and only once the front one's text child has gone
        // inactive, which is taken as the sign its animation has finished. Otherwise a new one is
        // created, so the pool grows with how many popups are on screen at once.
        if (pointQueue.Count > 0 && pointQueue.Peek().transform.GetChild(0).gameObject.activeSelf == false)
        {
            p = pointQueue.Dequeue();
            // The -1 on z places the popup in front of the object that scored.
            p.transform.position = pos + new Vector3(0, 0, -1);
            p.GetComponent<Animation>().Play();
        }
        else
        {
            p = Instantiate(points, pos + new Vector3(0, 0, -1), Quaternion.identity) as GameObject;

            // organize it
            p.transform.SetParent(transform);
        }

        // get the text object
        Text text = p.transform.GetChild(0).GetComponent<Text>();
        // color it

        if (score == 300) { text.color = GameplayManager.instance.multiplierColor; }
        else { text.color = Color.white; }
        text.text = "" + score; // update stuff
        // Integer division keeps the size stepwise: a score of 100 gives 14 + 8 = 22, and 300
        // gives 14 + 25 = 39.
        text.fontSize = 14 + (score / 12); // font size proportional to the score
        // Reused and new popups both go to the back of the queue, so the front always holds the
        // one spawned longest ago.
        pointQueue.Enqueue(p); // put it in
    }

    public void killPointQueue()
    {
        // Destroying every pooled popup leaves the queue empty, and the next spawnPoints call
        // builds new ones.
        while (pointQueue.Count > 0)
        {
            Destroy(pointQueue.Dequeue());
        }
    }

    public void updateTrampolines()
    {
        tramanim.SetTrigger("pulse");
        // The text changes 0.3 s after the pulse starts, so the new count appears mid-animation.
        Invoke("updateTrampolinesInvoke", 0.3f);
    }

    void updateTrampolinesInvoke()
    {
        trampolines.text = "" + GameplayManager.instance.trampolinesLeft;
        if (GameplayManager.instance.trampolinesLeft == 1)
        {
            // The red tint is only applied here and never cleared in this class.
            trampolines.color = new Color(1, 0.1f, 0.1f, 0.6f);
        }
    }

    public void changeSmashy()
    {
        // smashymenu guards against opening a second chooser while one is open.
        if (!smashymenu)
        {
            chooseSmashyButton.GetComponent<Animator>().SetTrigger("stop");
            Instantiate(chooseSmashy);
            newSmashy = false;
            smashymenu = true;

            // The balls in play, tagged "circle", are removed while the chooser is open.
            GameObject[] smashies = GameObject.FindGameObjectsWithTag("circle");
            for (int i = 0; i < smashies.Length; i++) Destroy(smashies[i]);

            fadeOut();
        }
    }

    public void fadeOut()
    {
        StartCoroutine(fadeout(menuButton));
        StartCoroutine(fadeout(chooseSmashyButton));
    }

    public void fadeOutAndDie()
    {
        StartCoroutine(fadeoutanddie(menuButton));
        StartCoroutine(fadeoutanddie(chooseSmashyButton));
    }

    public void fadeIn()
    {
        StartCoroutine(fadein(menuButton));
        StartCoroutine(fadein(chooseSmashyButton));
    }

    /// <summary>
    /// Adds the coin.
    /// </summary>
    public void addCoin()
    {
        GameManager.addCoin();

        coin.text = "" + GameManager.coins; // update text area

        coinAnim.Play();
    }

    public void addCoin(int coins)
    {
        GameManager.addCoins(coins);
        coin.text = "" + GameManager.coins; // update text area

        coinAnim.Play();
    }

    public void subtractCoin(int coins)
    {
        GameManager.addCoins(-coins);

        coin.text = "" + GameManager.coins; // update text area

        coinAnim.Play();
    }

    /// <summary>
    /// Toggle event for the Pause button.
    /// It can be: PAUSED (true) or RESUMED (false)
    /// When the game's paused, the timescale = 0. Otherwise, it goes back to its previous scaling factor
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    public void pauseButton(bool paused)
    {
        // Pause and resume only act while the level has started, has not ended, and
        // SmashyTouchEvent.loaded is false.
        if (LevelManager.instance.start && !LevelManager.instance.end && !SmashyTouchEvent.loaded)
        {
            if (paused)
            { // if the toggle is on, we pause the scene
                if (LevelManager.instance.active)
                {
                    // The current scale is stored so resuming brings back the speed that was
                    // active, not a fixed 1.
                    timeScale = Time.timeScale; // buffer the time scale
                    Time.timeScale = 0; // if the time scale is 0, everything pauses


                    AudioManager.instance.playSound(2); // play a sound
                    // Clearing active is what blocks gameplay input while paused. The active check
                    // above also stops a second pause from overwriting the stored scale with 0.
                    LevelManager.instance.active = false; // disable user input
                    pausewindow.SetActive(true);
                }
            }
            else
            { // else we set it back
                AudioManager.instance.playSound(2); // play a sound

                pausewindow.SetActive(false);
                // Setting isOn to false may fire this toggle handler again with paused = false,
                // which repeats the resume branch.
                pause.isOn = false; // this will get to pause again... unless. sec.

                if (!LevelManager.instance.end)
                {
                    LevelManager.instance.active = true;
                }
                Time.timeScale = timeScale; // set the time scale back
            }
        }
    }

    /// <summary>
    /// Notifies the trampoline counter. Starts notifyTrampoline2(), which triggers the animation after a certain amount of time.
    /// </summary>
    public void notifyTrampoline()
    {
        StartCoroutine(notifyTrampoline2());
    }

    IEnumerator notifyTrampoline2()
    {
        yield return new WaitForSeconds(0.4f);
        tramanim.SetTrigger("notice");
    }

    public void restart()
    {
        pausewindow.SetActive(false);
        pause.isOn = false; // this will get to pause again... unless. sec.

        if (!LevelManager.instance.end)
        {
            LevelManager.instance.active = true;
        }
        // Restart forces the scale back to 1 instead of the stored value, because forceLose has to
        // run at normal speed.
        Time.timeScale = 1; // set the time scale back

        AudioManager.instance.playSound(19); // play a sound

        LevelManager.instance.forceLose();
    }

    public void menu()
    {
        // The time scale is reset before the smashymenu check, so even a blocked menu call
        // unpauses time.
        Time.timeScale = 1;
        if (!smashymenu)
        {
            AudioManager.instance.playSound(19); // play a sound

            LevelManager.RELAY_MODE = false;
            // Relay deaths are cleared with one slot per character before saving and leaving.
            LevelManager.RELAY_DEAD = new bool[GameManager.smashies.Length];

            GameManager.Save();
            Application.LoadLevel("menu"); // load the menu
        }
    } // directly goes to the menu scene

    IEnumerator fadeout(GameObject button)
    {
        RectTransform rect = button.GetComponent<RectTransform>();


        float sign = Mathf.Sign(rect.anchoredPosition.x);
        // The button slides outward along the sign of its x position at 10 units per second until
        // |x| reaches 4.5. A button at x = 0 gets sign 1 and moves right.
        while (Mathf.Abs(rect.anchoredPosition.x) < 4.5f)
        {
            rect.anchoredPosition += new Vector2(Time.deltaTime * sign * 10, 0);
            yield return null;
        }
    }
    IEnumerator fadeoutanddie(GameObject button)
    {
        RectTransform rect = button.GetComponent<RectTransform>();

        float sign = Mathf.Sign(rect.anchoredPosition.x);
        while (Mathf.Abs(rect.anchoredPosition.x) < 4.5f)
        {
            rect.anchoredPosition += new Vector2(Time.deltaTime * sign * 10, 0);
            yield return null;

        }

        Destroy(button);
    }

    IEnumerator fadein(GameObject button)
    {
        RectTransform rect = button.GetComponent<RectTransform>();

        float sign = Mathf.Sign(rect.anchoredPosition.x);
        // The button jumps to the off-screen edge first, then slides inward at 8 units per second
        // until |x| is no more than 2.3.
        rect.anchoredPosition = new Vector2(4.5f * sign, rect.anchoredPosition.y);
        // The null check ends the loop if the button is destroyed partway, for example by
        // fadeOutAndDie.
        while (rect != null && Mathf.Abs(rect.anchoredPosition.x) > 2.3f)
        {
            rect.anchoredPosition += new Vector2(Time.deltaTime * sign * -8f, 0);
            yield return null;
        }
        yield break;
    }
}
