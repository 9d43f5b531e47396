/*
 * Runs the character picker. Start loads every model under the SmashyMeshes resources onto a
 * horizontal slider, greys out and freezes the locked ones and those dead in relay mode, and
 * freezes the ones with no hearts. Update turns swipes into force on the slider's rigidbody and
 * springs it back toward the current pick when untouched. When a different child becomes closest,
 * Update calls changeCenterObject, which sets GameManager.currentSmashy, the labels, the heart
 * icons and which of the play, pay, ad and coin buttons show. An ad revive, a coin revive or a
 * finished purchase rebuilds the current model through resetSmashy and then reset. pressButton
 * starts a one-second coroutine that spawns the ball, activates the level and destroys this menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Analytics = UnityEngine.Analytics.Analytics;

public class ChooseSmashy : MonoBehaviour
{
    /// <summary>
    /// Coins one single-character revive costs. pressCOIN only proceeds at or above it, and Start
    /// and delayTheCoinALittleBit grey the coin button below it.
    /// </summary>
    private const int revive_coins = 25;
    /// <summary>
    /// Static flag that makes pressButton log a DifferentSmashyChosenOnDeath event when it is set.
    /// Selecting, an ad revive and a coin revive all clear it.
    /// </summary>
    public static bool recentdeath = false;
    public Transform slider;
    public Rigidbody2D sliderrigid;
    float prevpoint = 0;

    public Text text;
    public Material greyout;
    public GameObject button;
    public GameObject paybutton;
    public GameObject adbutton;
    public GameObject coinbutton;

    GameObject centerObject;
    public AudioClip menuScrollSFX;
    public AudioClip buttonFX;
    public AudioClip cash;
    public AudioClip[] sounds;
    public Text flavor;

    public string[] flavorText;

    /// <summary>
    /// Drag copied from the rigidbody in Start. Update restores it while a finger moves and
    /// switches to 12 once the finger lifts.
    /// </summary>
    float friction = 0;

    public MeshRenderer[] hearts;

    public Color yellow;
    public Color grey;
    public Color pink;
    public Color green;

    public Text price;
    public ParticleSystem greedy;

    public Material brokenheart;
    public Material beatingheart;
    public ParticleSystem exclusive;
    public Text revivetext;

    private void Awake()
    {
        if (LevelManager.instance != null)
        {
            // Pauses the level while the menu is open. pbutton sets it back to true after a pick,
            // unless a tutorial window opened.
            LevelManager.instance.active = false;
        }
    }

    /// <summary>
    /// Set once a character is selected. After that Update stops reading touches and
    /// changeCenterObject ignores new centers.
    /// </summary>
    bool chosen = false;

    // Use this for initialization
    void Start()
    {
        print(GameManager.revive_timer);
        print(DateTime.UtcNow);

        // Assigning null drops every handler already on the event, so after the next line only
        // this instance's onMarketPurchase is attached.
        StoreEvents.OnMarketPurchase = null;
        // connect to the Market purchasing event
        StoreEvents.OnMarketPurchase += onMarketPurchase;

        // Convert.ToDateTime(null) gives DateTime.MinValue, which serves as the "no timer" value.
        // When a timer is set and already past, all hearts are refilled and the timer is cleared.
        if (!GameManager.revive_timer.Equals(Convert.ToDateTime(null)) && DateTime.Compare(GameManager.revive_timer, DateTime.UtcNow) < 0)
        {
            print("revive!");
            GameManager.revive_timer = Convert.ToDateTime(null);
            GameManager.refreshAllHearts();
        }

        LevelManager.instance.balls = 0;
        // Puts the current pick at world x = 0. Children are 1.2 apart, so slot 3 puts the slider
        // at -3.6.
        slider.transform.position = new Vector3(-GameManager.smashysort[GameManager.currentSmashy] * 1.2f, 0, 0);
        chosen = false;

        // Get all Smashie models
        UnityEngine.Object[] smashmesh = Resources.LoadAll("SmashyMeshes");
        // Slider slot i holds resource reversesort[i] at local x 1.2·i. Slot 11 is skipped unless
        // unlockedsmashies[7] is true.
        for (int i = 0; i < smashmesh.Length; i++)
        {
			if ((i != 11) || GameManager.unlockedsmashies[7]) {
            GameObject obj = Instantiate(smashmesh[GameManager.reversesort[i]]) as GameObject;
            obj.transform.parent = slider;
            obj.transform.localPosition = new Vector3(1.2f * i, 0, -4);
			}
        }
        // reset looks up the children just added, so it must come after the instantiation loop.
        reset();
        int index = 0;
        friction = sliderrigid.drag;
        // With fewer coins than a revive costs, the button starts greyed with its lock icon shown.
        if (GameManager.coins < revive_coins)
        {
            coinbutton.GetComponent<Image>().color = Color.grey;
            coinbutton.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        }
        // index follows the slider's child order, and reversesort maps each slot back to a
        // character index.
        foreach (Transform child in slider)
        {
            
            // Locked characters, and ones already dead in a relay, get greyout on every material
            // slot of every mesh and skinned mesh, and their animators are frozen.
            if (!GameManager.unlockedsmashies[GameManager.reversesort[index]] || (LevelManager.RELAY_MODE && LevelManager.RELAY_DEAD[GameManager.reversesort[index]]))
            {
                MeshRenderer[] renderers = child.transform.GetComponentsInChildren<MeshRenderer>();

                if (renderers.Length > 0)
                {
                    for (int i = 0; i < renderers.Length; i++)
                    {
                        int size = renderers[i].materials.Length;
                        // A new array is built and assigned because Renderer.materials returns a
                        // copy, so editing its elements in place would not change the renderer.
                        Material[] mats = new Material[size];

                        for (int j = 0; j < size; j++)
                        {
                            mats[j] = greyout;
                        }

                        renderers[i].materials = mats;
                    }
                }

                SkinnedMeshRenderer[] srenderers = child.transform.GetComponentsInChildren<SkinnedMeshRenderer>();

                if (srenderers.Length > 0)
                {
                    for (int i = 0; i < srenderers.Length; i++)
                    {
                        int size = srenderers[i].materials.Length;
                        Material[] mats = new Material[size];

                        for (int j = 0; j < size; j++)
                        {
                            mats[j] = greyout;
                        }

                        srenderers[i].materials = mats;
                    }
                }

                Animator[] anims = child.transform.GetComponentsInChildren<Animator>();

                if (anims.Length > 0)
                {
                    for (int i = 0; i < anims.Length; i++)
                    {
                        anims[i].speed = 0;
                    }
                }
            }
            else if (GameManager.smashyhearts[GameManager.reversesort[index]] <= 0)
            {
                Animator[] anims = child.transform.GetComponentsInChildren<Animator>();

                if (anims.Length > 0)
                {
                    for (int i = 0; i < anims.Length; i++)
                    {
                        anims[i].speed = 0;
                    }
                }
            }



            index++;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (!chosen)
        {
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Moved)
                {
                    // Get movement of the finger since last frame
                    Vector2 touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                    float deltax = touchDeltaPosition.x;
                    // The pixel delta already grows with the resolution, so force scales with 800
                    // over the screen width and a swipe moves the slider about as far on any screen.
                    sliderrigid.AddForce(new Vector2(deltax * 800 / Screen.width, 0));
                    sliderrigid.drag = friction;
                }
            }
            else
            {
                // With no touch, velocity is nudged by 0.2 per frame toward the current pick's
                // slot, with a 0.05 dead zone, and drag 12 damps any overshoot. For example, slot
                // 2 targets -2.4, so a slider at -2.6 is pushed right.
                if (slider.transform.position.x < (-GameManager.smashysort[GameManager.currentSmashy] * 1.2f) - 0.05f)
                {
                    sliderrigid.velocity += new Vector2(0.2f, 0);
                }
                else if (slider.transform.position.x > (-GameManager.smashysort[GameManager.currentSmashy] * 1.2f) + 0.05f)
                {
                    sliderrigid.velocity -= new Vector2(0.2f, 0);
                }
                sliderrigid.drag = 12;
            }
        }

        // Scans the slider for the child to center. When it differs from centerObject, the
        // selection moves to that child's slot.
        float record = 10000;
        Transform closest = null;
        if (centerObject != null)
        {
            closest = centerObject.transform;
            // i counts children in slider order, which is the slot index changeCenterObject
            // expects.
            int i = 0, index = 0;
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

            if (centerObject != null && !closest.Equals(centerObject.transform))
            {
                changeCenterObject(closest.gameObject, index);
            }
        }
        else
        {
            // With no center yet, reset centers the current pick.
            reset();
        }

        // Keeps the slider between 0.5 and -(count·1.2 - 0.5) and bounces it back at speed 3. With
        // 10 characters the left bound is -(12 - 0.5) = -11.5.
        if (slider.transform.position.x > 0.5f)
        {
            slider.transform.position = new Vector2(0.5f, 0);
            sliderrigid.velocity = new Vector2(-3, 0);
        }
        else if (slider.transform.position.x < -(GameManager.smashies.Length * 1.2f - 0.5f))
        {
            slider.transform.position = new Vector2(-(GameManager.smashies.Length * 1.2f - 0.5f), 0);
            sliderrigid.velocity = new Vector2(3, 0);
        }
    }

    /// <summary>
    /// Replaces the current character's slider model with a fresh instance, so greyed materials and
    /// frozen animators are gone, and keeps its position and sibling index so slot lookups still
    /// match. Names are zero-padded for indices 1 to 9: index 4 loads SmashyMeshes/04, while 0 and
    /// 10 upward load unpadded names.
    /// </summary>
    private void resetSmashy()
    {
        Transform old = slider.GetChild(GameManager.smashysort[GameManager.currentSmashy]);
        string zero = "";

        if (GameManager.currentSmashy > 0 && GameManager.currentSmashy < 10)
        {
            zero = "0";
        }

        GameObject go = Instantiate(Resources.Load("SmashyMeshes/" + zero + GameManager.currentSmashy)) as GameObject;
        go.name = this.name;
        go.transform.SetParent(old.parent);
        go.transform.localPosition = old.localPosition;
        go.transform.SetSiblingIndex(old.GetSiblingIndex());

        // SetSiblingIndex put the new model at the old slot and pushed the old one a place later.
        // GetChild on that slot therefore returns the new model even before Destroy takes effect
        // at frame end.
        Destroy(old.gameObject);
    }

    public void reset()
    {
        // Passes the current pick's slot as the index, and changeCenterObject maps it back through
        // reversesort.
        changeCenterObject(slider.GetChild(GameManager.smashysort[GameManager.currentSmashy]).gameObject, GameManager.smashysort[GameManager.currentSmashy]);
    }

    /// <summary>
    /// Takes a slider slot, clamps it to the last character, maps it through reversesort and makes
    /// that character current. It then sets the screen tint, price, name and flavor text, the heart
    /// icons and the button states. It does nothing once a choice is made.
    /// </summary>
    private void changeCenterObject(GameObject newCO, int i)
    {
        if (i >= GameManager.smashies.Length)
        {
            i = GameManager.smashies.Length - 1;
        }

        i = GameManager.reversesort[i];

        if (!chosen)
        {
            if (centerObject != null)
            {
                // Shrinks the previous center back to normal size. grow enlarges the new one.
                centerObject.transform.localScale = new Vector3(1, 1, 1);
            }

            AudioManager.instance.playSound(menuScrollSFX);
            centerObject = newCO;

            string price_string = "$0.99";

            // Greedy is most expensive
            if (i == 9)
            {
                transform.FindChild("screen").GetComponent<SpriteRenderer>().color = green;
                greedy.enableEmission = true;
                exclusive.enableEmission = true;
                price_string = "$2.99";
            }
            // The rest of the smashies are the same
            else
            {
                transform.FindChild("screen").GetComponent<SpriteRenderer>().color = pink;
                greedy.enableEmission = false;
                greedy.Clear();
                exclusive.enableEmission = false;
                exclusive.Clear();
            }

            price.text = price_string;

            if (GameManager.unlockedsmashies[i] && GameManager.smashyhearts[i] > 0)
            {
                text.text = GameManager.smashies[i];
                flavor.text = flavorText[i];
            }
            else if (GameManager.unlockedsmashies[i] && GameManager.smashyhearts[i] <= 0)
            {
                transform.FindChild("screen").GetComponent<SpriteRenderer>().color = grey;
                text.text = "HEARTBROKEN";
                flavor.text = "Pay coins to revive " + GameManager.smashies[i] + " or watch an ad to revive everyone";
            }
            else
            {
                text.text = "LOCKED";

                if (i == 9)
                {
                    flavor.text = "Greedy has unlimited hearts and can only be unlocked with your hard earned dollars";
                }
                else
                {
                    flavor.text = "Try Pachinko to unlock smashies! Or unlock " + GameManager.smashies[i] + " for " + price_string;
                }
            }

            // Written before checkHearts and the button states, because both read currentSmashy.
            GameManager.currentSmashy = i;
            checkHearts();
            // Play shows for unlocked, living characters not dead in a relay. Pay shows for locked
            // ones with hearts, and ad for heartless ones.
            button.SetActive(GameManager.unlockedsmashies[i] && !LevelManager.RELAY_DEAD[i] && GameManager.smashyhearts[GameManager.currentSmashy] > 0);
            paybutton.SetActive(!GameManager.unlockedsmashies[i] && GameManager.smashyhearts[GameManager.currentSmashy] > 0);
            adbutton.SetActive(GameManager.smashyhearts[GameManager.currentSmashy] <= 0);
            adbutton.GetComponent<Animator>().SetTrigger("popup");
            revivetext.text = "revive " + GameManager.smashies[i];
            // The coin button is hidden at once for living characters. For heartless ones,
            // delayTheCoinALittleBit shows it a quarter second later.
            if (GameManager.smashyhearts[GameManager.currentSmashy] > 0)
            {
                coinbutton.SetActive(false);
            }
            Invoke("delayTheCoinALittleBit", 0.25f);

            if (GameManager.smashyhearts[i] > 0)
            {
                // Only living characters grow. The coroutine ends on its own when the selection
                // moves.
                StartCoroutine(grow(centerObject.transform, i));
            }
        }
    }

    /// <summary>
    /// Runs through Invoke 0.25 s after a center change. It shows the coin button for a heartless
    /// pick, sets its greyout flag when coins are short and plays its popup.
    /// </summary>
    private void delayTheCoinALittleBit()
    {
        if (GameManager.smashyhearts[GameManager.currentSmashy] <= 0)
        {
            coinbutton.SetActive(true);
        }
        if (GameManager.coins < revive_coins)
        {
            coinbutton.GetComponent<Animator>().SetBool("greyout", true);
        }
        coinbutton.GetComponent<Animator>().SetTrigger("popup");
    }

    /// <summary>
    /// Heart icons show only for unlocked characters other than index 0 that were not bought. Of
    /// those, the first smashyhearts icons beat and the rest break at normal scale, so 1 heart with
    /// 3 icons gives one beating icon and two broken ones.
    /// </summary>
    private void checkHearts()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            if (!(GameManager.unlockedsmashies[GameManager.currentSmashy] && GameManager.currentSmashy != 0 && !GameManager.boughtsmashies[GameManager.currentSmashy]))
            {
                hearts[i].enabled = false;
            }
            else
            {
                hearts[i].enabled = true;
                if (GameManager.smashyhearts[GameManager.currentSmashy] > i)
                {
                    hearts[i].material = beatingheart;
                    hearts[i].GetComponent<Animation>().Play();
                }
                else
                {
                    hearts[i].material = brokenheart;
                    hearts[i].GetComponent<Animation>().Stop();
                    hearts[i].transform.localScale = new Vector3(1f, 1f, 1f);
                }
            }


        }
    }

    /// <summary>
    /// Scales t by 1.05 per frame while x is below 2, which takes about 15 frames from 1 (1.05^15 ≈
    /// 2.08), then snaps it to exactly 2. If the selection moved away, it sets scale 1 instead. The
    /// null checks cover a model destroyed by resetSmashy midway.
    /// </summary>
    IEnumerator grow(Transform t, int i)
    {
        while (t != null && t.localScale.x < 2 && GameManager.currentSmashy == i)
        {
            t.localScale *= 1.05f;
            yield return null;
        }

        if (t != null)
        {
            if (GameManager.currentSmashy == i)
            {
                t.localScale = new Vector3(2, 2, 2);
            }
            else
            {
                t.localScale = new Vector3(1, 1, 1);
            }
        }
    }

    /// <summary>
    /// Locks in the current character if its index is valid. Later calls do nothing because chosen
    /// stays true until this menu is destroyed.
    /// </summary>
    public void pressButton()
    {
        // Select the smashy
        if (!chosen && GameManager.smashies.Length > GameManager.currentSmashy)
        {
            chosen = true;

            if (recentdeath)
            {
                int alive = GameManager.getSmashiesAlive();
                int dead = GameManager.getSmashiesDead();

                Analytics.CustomEvent("DifferentSmashyChosenOnDeath", new Dictionary<string, object>
                {
                    { "Coins", GameManager.coins },
                    { "Alive Smashies", alive },
                    { "Dead Smashies", dead }
                });
            }

            recentdeath = false;

            // Stops the slider so the pick stays centered during the one-second delay.
            sliderrigid.velocity = Vector2.zero;
            AudioManager.instance.playSound(buttonFX);
            Animator a = slider.GetChild(GameManager.smashysort[GameManager.currentSmashy]).GetComponentInChildren<Animator>();

            if (a != null)
            {
                a.SetTrigger("jump");
            }

            button.GetComponent<Animation>().Play();
            StartCoroutine(pbutton());
        }
    }

    /// <summary>
    /// Plays the character's sound, waits one second, then spawns the ball, leaves menu mode,
    /// starts the level or resets the tutorial flashing, fades in, saves and destroys this menu.
    /// </summary>
    IEnumerator pbutton()
    {
        // Flavor SFX
        if (sounds.Length >= GameManager.smashies.Length && sounds[GameManager.currentSmashy] != null)
        {
            AudioManager.instance.playSound(sounds[GameManager.currentSmashy]);
        }

        sliderrigid.velocity = Vector2.zero;

        // Wait one second
        yield return new WaitForSeconds(1);

        Trampoline.killspeed = 7;
        GameplayManager.instance.spawnBall();
        GUIManager.smashymenu = false;

        if (!GUIManager.instance.showTutorialWindow())
        {
            LevelManager.instance.active = true;
        }
        else
        {
            GUIManager.instance.flashing = false;
            GUIManager.instance.chooseSmashyButton.GetComponent<Animation>().Play("flashreset");
        }

        GUIManager.instance.fadeIn();
        GameManager.Save();

        Destroy(gameObject);
    }

    /// <summary>
    /// Starts a store purchase for a locked current character. onMarketPurchase and waitForPurchase
    /// handle the result.
    /// </summary>
    public void pressPAYBUTTON()
    {
        AudioManager.instance.playSound(buttonFX);
        if (!GameManager.unlockedsmashies[GameManager.currentSmashy])
        {
            IAPManager.instance.purchase(GameManager.currentSmashy);
        }
    }

    /// <summary>
    /// Reports revenue using the prices shown on screen: 2.99 for item id Greedy and 0.99 for any
    /// other. It then waits for the unlock before refreshing the menu.
    /// </summary>
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // The prices shown on screen
        decimal price = 0.99m;

        if(pvi.ItemId == "Greedy")
        {
            price = 2.99m;
        }

        // event for revenue tracking
        Analytics.Transaction(pvi.ItemId, price, "USD");
        
        // event for any other smashy inapps
        Analytics.CustomEvent("SmashyPurchased", new Dictionary<string, object>
        {
            { "Bought Smashy", pvi.ItemId },
            { "Levels Beat", GameManager.getLevelsBeat() },
            { "Current Smashies", GameManager.howManySmashiesUnlocked() }
        });

        // wait for the smashy to actually be unlocked and then reload the menu
        StartCoroutine(waitForPurchase());
    }

    /// <summary>
    /// Polls each frame until the current character is unlocked, then rebuilds and re-centers it so
    /// the text and play button reflect the purchase. If currentSmashy changes while waiting, the
    /// loop watches the new character.
    /// </summary>
    IEnumerator waitForPurchase()
    {
        while(!GameManager.unlockedsmashies[GameManager.currentSmashy])
        {
            yield return null;
        }

        resetSmashy();
        reset();
        slider.GetChild(GameManager.smashysort[GameManager.currentSmashy]).GetComponent<Animation>().Play();
    }

    public void pressAD()
    {
        AudioManager.instance.playSound(19);
        loadAdvertisement2();
    }

    /// <summary>
    /// Shows the rewarded video when it is ready. Otherwise the ad button becomes a greyed NO
    /// INTERNET CONNECTION label, and no retry is made.
    /// </summary>
    void loadAdvertisement2()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            adbutton.GetComponentInChildren<Text>().fontSize = 30;
            adbutton.GetComponent<Animator>().SetBool("greyout", true);
            adbutton.GetComponentInChildren<Text>().text = "NO INTERNET CONNECTION";
        }
    }

    /// <summary>
    /// Only Finished grants the reward: all hearts refilled, the revive timer cleared, and the
    /// current model rebuilt, re-centered and animated again. Skipped and Failed only log.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                recentdeath = false;
                int alive = GameManager.getSmashiesAlive();
                int dead = GameManager.getSmashiesDead();

                Analytics.CustomEvent("ReviveAllPressed", new Dictionary<string, object>
                {
                    { "Coins", GameManager.coins },
                    { "Alive Smashies", alive },
                    { "Dead Smashies", dead }
                });

                for (int i = 0; i < hearts.Length; i++)
                {
                    hearts[i].material = beatingheart;
                    hearts[i].GetComponent<Animation>().Play();
                }

                GameManager.refreshAllHearts();

                GameManager.revive_timer = Convert.ToDateTime(null);

                resetSmashy();
                reset();
                slider.GetChild(GameManager.smashysort[GameManager.currentSmashy]).GetComponent<Animation>().Play();

                Debug.Log("The ad was successfully shown.");
                // centerObject is the model reset just centered, so its animators are set back to
                // full speed.
                Animator[] anims = centerObject.transform.GetComponentsInChildren<Animator>();

                if (anims.Length > 0)
                {
                    for (int i = 0; i < anims.Length; i++)
                    {
                        anims[i].speed = 1;
                    }
                }

                // Records the time and count of watched ads and adds one to achievement 12.
                GameManager.recentAd = Time.time;
                GameManager.adAccumulator++;
                Achievements.addToAchievement(12, 1);

                GameManager.Save();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// When the current character is unlocked and its activeChallenges entry is 5 or -5, the sign
    /// is flipped and the model rebuilt. Otherwise the character's sound plays.
    /// </summary>
    public void pressChallenge()
    {
        if (Mathf.Abs(GameManager.activeChallenges[GameManager.currentSmashy]) == 5 && GameManager.unlockedsmashies[GameManager.currentSmashy])
        {
            GameManager.activeChallenges[GameManager.currentSmashy] = -GameManager.activeChallenges[GameManager.currentSmashy];
            resetSmashy();
        }
        else
        {
            AudioManager.instance.playSound(sounds[GameManager.currentSmashy]);
        }
    }

    public void pressCOIN()
    {
        // Does nothing below revive_coins.
        if (GameManager.coins >= revive_coins)
        {
            recentdeath = false;
            int alive = GameManager.getSmashiesAlive();
            int dead = GameManager.getSmashiesDead();

            Analytics.CustomEvent("ReviveSmashyPressed", new Dictionary<string, object>
            {
                { "Smashy", GameManager.smashies[GameManager.currentSmashy] },
                { "Coins", GameManager.coins },
                { "Alive Smashies", alive },
                { "Dead Smashies", dead }
            });

            // Pays revive_coins, restores 3 hearts and then starts play right away through
            // pressButton.
            GUIManager.instance.addCoin(-revive_coins);
            AudioManager.instance.playSound(12);
            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].material = beatingheart;
                hearts[i].GetComponent<Animation>().Play();
            }

            Animator[] anims = centerObject.transform.GetComponentsInChildren<Animator>();

            if (anims.Length > 0)
            {
                for (int i = 0; i < anims.Length; i++)
                {
                    anims[i].speed = 1;
                }
            }

            // With the timer cleared, Start will not refill all hearts on a later visit.
            GameManager.revive_timer = Convert.ToDateTime(null);
            GameManager.smashyhearts[GameManager.currentSmashy] = 3;
            AudioManager.instance.playSound(cash);
            resetSmashy();
            reset();
            // This must follow reset, because pressButton sets chosen and changeCenterObject
            // ignores calls after that.
            pressButton();
            StartCoroutine(grow(centerObject.transform, GameManager.currentSmashy));
            slider.GetChild(GameManager.smashysort[GameManager.currentSmashy]).GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Clears the menu flag however the menu goes away, not only through pbutton.
    /// </summary>
    private void OnDestroy()
    {
        GUIManager.smashymenu = false;
    }
}
