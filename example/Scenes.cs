/*
 * Builds each scene by name out of plain objects and components, filling the fields the game's
 * scripts read and hooking each button to the method it calls. build is the entry point: it
 * accepts the menu scene "worlds" and scenes named like Level_2_15, and rejects every other name.
 * Both kinds of scene start with common, which makes the camera and the sound player. A level
 * scene then adds the level, play and interface managers. Two helper builders return the smashy
 * chooser and the end-of-level screen as objects for the interface and level managers to hold.
 */
using System;
using System.Linq;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes as Unity would load them from their scene files, which are not here:
/// every object and field that the scripts use, with each button wired to the method it calls.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Returns whether the name was known; on false nothing is built, so the caller can tell a real
    /// scene from a bad name.
    /// </summary>
    public static bool build(string name)
    {
        // For "Level_2_15" the parts are Level, 2 and 15, so world 2 and level 15 pass the checks
        // against 1..WORLDS and 1..LEVELS; "Level_4_1" fails on the world range and "Level_2"
        // fails on the part count.
        string[] parts = name.Split('_');
        int world, level;
        if (name == "worlds")
        {
            worlds();
        }
        else if (parts.Length == 3 && parts[0] == "Level" && int.TryParse(parts[1], out world) && int.TryParse(parts[2], out level)
            && world >= 1 && world <= GameManager.WORLDS && level >= 1 && level <= GameManager.LEVELS)
        {
            levelScene(world, level);
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Makes an object with the given components and hangs it under parent's transform, or at the
    /// root when parent is null.
    /// </summary>
    static GameObject make(string name, Component parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent == null ? null : parent.transform);
        return go;
    }

    /// <summary>
    /// Puts T ahead of the other component types, so the GetComponent&lt;T&gt; on the new object
    /// returns the T just made and a caller can build and grab it in one step.
    /// </summary>
    static T add<T>(string name, Component parent, params Type[] types) where T : Component
    {
        return make(name, parent, types.Prepend(typeof(T)).ToArray()).GetComponent<T>();
    }

    /// <summary>
    /// Returns the object rather than the Button, because the fields that keep buttons hold
    /// objects; the listener is attached as the button is made.
    /// </summary>
    static GameObject button(string name, Component parent, UnityAction click, params Type[] types)
    {
        Button button = add<Button>(name, parent, types);
        button.onClick.AddListener(click);
        return button.gameObject;
    }

    /// <summary>
    /// Sets asset on the object and returns it, so a builder can mark and assign it in one
    /// expression.
    /// </summary>
    static GameObject prefab(GameObject go)
    {
        go.asset = true;
        return go;
    }

    /// <summary>
    /// Makes one clip per index, named with the base name and that index: clips("star", 3) gives
    /// star 0, star 1 and star 2, which AudioManager.playStars picks by star number.
    /// </summary>
    static AudioClip[] clips(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new AudioClip(name + " " + i)).ToArray();
    }

    static void common()
    {
        // The camera gets the MainCamera tag, the tag Unity uses to find the main camera.
        GameObject camera = make("Main Camera", null, typeof(Camera), typeof(Animation), typeof(Shake));
        camera.tag = "MainCamera";
        AudioManager audio = add<AudioManager>("AudioManager", null, typeof(AudioSource));
        // AudioManager plays everything through this source, so it is wired to the AudioSource on
        // its own object.
        audio.source = audio.GetComponent<AudioSource>();
        audio.sounds = clips("sound", 26);
        audio.starSounds = clips("star", 3);
    }

    static void worlds()
    {
        common();
        // The sprite starts fully transparent, the same alpha that the fade coroutine in Fade
        // begins from.
        Fade fade = add<Fade>("Fade", null, typeof(SpriteRenderer));
        fade.sprite = fade.GetComponent<SpriteRenderer>();
        fade.sprite.color = new Color(0, 0, 0, 0);
        Music music = add<Music>("Music", null, typeof(AudioSource));
        music.source = music.GetComponent<AudioSource>();
        music.source.clip = new AudioClip("menu music");

        ChooseWorld chooser = add<ChooseWorld>("ChooseWorld", null);
        // The slider is a Rigidbody2D child of the chooser; its transform becomes slider, and the
        // drag slows the body once it moves.
        chooser.sliderrigid = add<Rigidbody2D>("Slider", chooser);
        chooser.sliderrigid.drag = 1.5f;
        chooser.slider = chooser.sliderrigid.transform;
        chooser.distanceBetween = 10;
        string[] names = { "GREEN PLANET", "SAND PLANET", "ICE PLANET" };
        // Planets sit distanceBetween apart along the slider's x, so with 10 they land at 0, 10
        // and 20; each gets an inactive locked child.
        for (int i = 0; i < names.Length; i++)
        {
            GameObject planet = make(names[i], chooser.slider, typeof(MeshRenderer));
            planet.transform.localPosition = new Vector3(chooser.distanceBetween * i, 0, 0);
            make("locked", planet.transform).SetActive(false);
        }
        chooser.text = add<Text>("WorldName", chooser);
        chooser.header = add<Text>("Header", chooser);
        chooser.greyout = new Material("greyout");
        chooser.button = button("Play", chooser, chooser.pressButton, typeof(Animation));
        chooser.relaybutton = button("Relay", chooser, chooser.pressRelay, typeof(Animation));
        chooser.menuScrollSFX = new AudioClip("scroll");
        chooser.buttonFX = new AudioClip("button");
        // One music clip per world name, so the clip count stays in step with the planets.
        chooser.music = clips("world music", names.Length);
    }

    static void levelScene(int world, int level)
    {
        common();
        add<IAPManager>("IAPManager", null);
        add<ParticleManager>("ParticleManager", null).coinBreak = prefab(make("CoinBreak", null, typeof(ParticleSystem)));

        LevelManager levelManager = add<LevelManager>("LevelManager", null);
        levelManager.world = world;
        levelManager.level = level;
        // GameplayManager.Start copies this trampoline count into trampolinesLeft.
        levelManager.trampolines = 5;
        levelManager.twoStars = 2;
        levelManager.threeStars = 4;
        levelManager.brickMultiplier = 1;
        add<GameplayManager>("GameplayManager", null).multiplierColor = new Color(1, 0.8f, 0);
        // Makes ten objects tagged brick; GameplayManager.Start counts objects with that tag into
        // totalbricks, so it reads 10 here.
        GameObject bricks = make("Bricks", null);
        for (int i = 0; i < 10; i++)
        {
            make("Brick", bricks.transform).tag = "brick";
        }

        GUIManager gui = add<GUIManager>("GUIManager", null);
        gui.coin = add<Text>("Coins", gui, typeof(Animation));
        gui.coinAnim = gui.coin.GetComponent<Animation>();
        gui.trampolines = add<Text>("TrampolineCount", gui, typeof(Canvas), typeof(Animator));
        add<Text>("Score", gui);
        gui.level = add<Text>("Level", gui);
        // Value changes of the Pause toggle go to pauseButton; Program's toggle command finds it
        // by that name and flips isOn.
        gui.pause = add<Toggle>("Pause", gui);
        gui.pause.onValueChanged.AddListener(gui.pauseButton);
        gui.pausewindow = make("PauseWindow", gui);
        gui.pauseRESTART = button("Restart", gui.pausewindow.transform, gui.restart);
        gui.pauseMENU = button("PauseMenu", gui.pausewindow.transform, gui.menu);
        // PauseMenu is switched off inside a window that is also off, so showing the window alone
        // still leaves that button hidden.
        gui.pauseMENU.SetActive(false);
        gui.pausewindow.SetActive(false);
        gui.chooseSmashyButton = button("SmashyButton", gui, gui.changeSmashy, typeof(RectTransform), typeof(Animator), typeof(Animation));
        gui.chooseSmashyButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.3f, 0);
        gui.menuButton = button("MenuButton", gui, gui.menu, typeof(RectTransform));
        gui.menuButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-2.3f, 0);
        gui.def = Color.white;
        gui.pink = new Color(1, 0.4f, 0.7f);
        gui.notifySFX = new AudioClip("notify");
        // Points is a template with a Text child, kept at the root rather than under the
        // interface.
        gui.points = prefab(make("Points", null, typeof(Animation)));
        add<Text>("Text", gui.points.transform);
        gui.chooseSmashy = chooseSmashy();
        TutorialWindow tutorial = add<TutorialWindow>("TutorialWindow", null);
        string[] lessons = { "Tap to smash the bricks!", "Trampolines bounce your smashy back up.", "Trampolines left at the end earn more stars." };
        // Select's index names the texts Tutorial1 to Tutorial3; the loop after it fills each with
        // its lesson, so the two arrays must stay the same length.
        tutorial.tutorials = lessons.Select((words, i) => add<Text>("Tutorial" + (i + 1), tutorial)).ToArray();
        for (int i = 0; i < lessons.Length; i++)
        {
            tutorial.tutorials[i].text = lessons[i];
        }
        button("CloseTutorial", tutorial, tutorial.pressClose);
        // The tutorial window is marked as an asset only after its close button is wired, so the
        // object the interface holds is complete.
        gui.tutorialWindow = prefab(tutorial.gameObject);

        // The end screen is built last and comes back inactive; LevelManager.win turns it on.
        levelManager.endLevel = endLevel();
    }

    static GameObject chooseSmashy()
    {
        ChooseSmashy chooser = add<ChooseSmashy>("ChooseSmashy", null);
        chooser.sliderrigid = add<Rigidbody2D>("SmashySlider", chooser);
        chooser.sliderrigid.drag = 3;
        chooser.slider = chooser.sliderrigid.transform;
        chooser.text = add<Text>("SmashyName", chooser);
        chooser.flavor = add<Text>("Flavor", chooser);
        chooser.price = add<Text>("Price", chooser);
        chooser.revivetext = add<Text>("ReviveText", chooser);
        chooser.greyout = new Material("greyout");
        chooser.brokenheart = new Material("broken heart");
        chooser.beatingheart = new Material("beating heart");
        // Play, Pay, Ad and Coin are kept in fields, while Challenge is only wired to its method.
        chooser.button = button("Play", chooser, chooser.pressButton, typeof(Animation));
        chooser.paybutton = button("Pay", chooser, chooser.pressPAYBUTTON);
        chooser.adbutton = button("Ad", chooser, chooser.pressAD, typeof(Animator));
        add<Text>("AdText", chooser.adbutton.transform).text = "WATCH AD TO REVIVE ALL";
        chooser.coinbutton = button("Coin", chooser, chooser.pressCOIN, typeof(Image), typeof(Animator));
        // The coin button holds CoinIcon, which in turn holds an inactive Lock.
        make("Lock", make("CoinIcon", chooser.coinbutton.transform).transform).SetActive(false);
        button("Challenge", chooser, chooser.pressChallenge);
        make("screen", chooser, typeof(SpriteRenderer));
        chooser.greedy = add<ParticleSystem>("GreedyParticles", chooser);
        chooser.exclusive = add<ParticleSystem>("ExclusiveParticles", chooser);
        chooser.hearts = Enumerable.Range(1, 3).Select(i => add<MeshRenderer>("Heart" + i, chooser, typeof(Animation))).ToArray();
        // One sound per smashy, sized from GameManager.smashies, so indexes by smashy number stay
        // in range.
        chooser.sounds = clips("smashy", GameManager.smashies.Length);
        chooser.menuScrollSFX = new AudioClip("scroll");
        chooser.buttonFX = new AudioClip("button");
        chooser.cash = new AudioClip("cash");
        // Twelve lines, as many as there are entries in GameManager.smashies.
        chooser.flavorText = new[] { "The one that started it all.", "Small, quick and bouncy.", "Rolls with style.", "A good dog who loves to fetch bricks.",
            "Heavy hitter.", "Pops and sparkles.", "Slow and steady smashes the level.", "Made of stardust.", "Hops across trampolines.",
            "Unlimited hearts, unlimited greed.", "Fast as lightning.", "Bullies the bricks." };
        chooser.yellow = new Color(1, 0.9f, 0.2f);
        chooser.grey = Color.grey;
        chooser.pink = new Color(1, 0.4f, 0.7f);
        chooser.green = new Color(0.3f, 0.9f, 0.3f);
        // The chooser is returned as an asset at the root, for GUIManager.chooseSmashy.
        return prefab(chooser.gameObject);
    }

    static GameObject endLevel()
    {
        EndLevelUI end = add<EndLevelUI>("EndLevel", null);
        make("Bars", end);
        // Three star animators and two dial transforms, numbered from 1 in their names.
        end.stars = Enumerable.Range(1, 3).Select(i => add<Animator>("Star" + i, end)).ToArray();
        end.dials = Enumerable.Range(1, 2).Select(i => make("Dial" + i, end).transform).ToArray();
        end.replayButton = button("Replay", end, end.loadReplay);
        // Replay is built hidden, and the Header text below is disabled, so Program's show
        // command, which lists only enabled texts with text, leaves the header out.
        end.replayButton.SetActive(false);
        end.nextBar = make("NextBar", end, typeof(Animator));
        end.MYmath = add<Text>("MyScore", end);
        end.header = add<Text>("Header", end);
        end.header.enabled = false;
        end.ace = add<Text>("Ace", end);
        end.clutch = add<Text>("Clutch", end);
        end.pointsbar = make("PointsBar", end, typeof(RectTransform)).GetComponent<RectTransform>();
        end.sparkle = add<ParticleSystem>("Sparkle", end);
        end.smash3 = new[] { "SMASHING!", "PERFECT!" };
        end.smash2 = new[] { "GREAT!", "NICE ONE!" };
        end.smash1 = new[] { "NOT BAD!" };
        end.smash0 = "TRY AGAIN!";
        end.chaching = new AudioClip("chaching");
        end.dading = new AudioClip("dading");
        end.coinConfetti = prefab(make("CoinConfetti", null, typeof(ParticleSystem)));

        // The following bars are templates made at the root, not under the end screen, each with
        // its own text or button children.
        end.pachinkoBar = prefab(make("PachinkoBar", null, typeof(Animator)));
        add<Button>("PachinkoButton", end.pachinkoBar.transform);
        end.showAdBar = prefab(make("AdBar", null, typeof(Animator)));
        add<Button>("AdButton", end.showAdBar.transform);
        add<Text>("AdBarText", end.showAdBar.transform);
        // The achievement bar is an AchievementNode whose three texts Spawn fills from a Cheevo.
        AchievementNode cheevo = add<AchievementNode>("CheevoBar", null, typeof(Button), typeof(Animator));
        cheevo.title = add<Text>("CheevoTitle", cheevo);
        cheevo.description = add<Text>("CheevoDescription", cheevo);
        cheevo.reward = add<Text>("CheevoReward", cheevo);
        end.cheevoBar = prefab(cheevo.gameObject);
        end.worldbar = prefab(make("WorldBar", null, typeof(Button), typeof(Animator)));
        add<Text>("WorldBarText", end.worldbar.transform);
        make("PlanetHolder", end.worldbar.transform);
        end.challengeBar = prefab(make("ChallengeBar", null, typeof(Animator)));
        add<Text>("ChallengeText", end.challengeBar.transform);
        add<Text>("ChallengeCount", end.challengeBar.transform);

        // Built inactive, so it shows only once LevelManager.win activates it.
        end.gameObject.SetActive(false);
        return end.gameObject;
    }
}
