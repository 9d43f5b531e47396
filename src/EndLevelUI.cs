/*
 * Runs the end-of-level results screen. Half a second after the scene starts, the level score
 * counts up into a points bar and stars are awarded as it crosses thresholds. Bonuses are then
 * added for leftover trampolines, a clutch finish and an ace. The result is written into
 * GameManager's static progress: high score, stars, challenge count, unlocked levels and worlds,
 * and achievements. Analytics are sent, and banner bars are stacked down the panel. Tapping after
 * the first wait sets loaded, which skips the remaining pauses. While a button's scene load or ad
 * is under way, outro blocks the other buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class EndLevelUI : MonoBehaviour {
	/// <summary>
	/// Keys of banners; spawnBar uses Dictionary.Add, so each type can be present once at a time
	/// and a second Add of the same type throws.
	/// </summary>
	private enum BarType { Pachinko, Advert, Cheevo, Next, World, Challenge }
	/// <summary>
	/// Static ad flags: showed_the_ad is set when the advert bar spawns, watched_the_ad when the
	/// video finishes; dip reports both and clears them.
	/// </summary>
	public static bool watched_the_ad;
	public static bool showed_the_ad = false;

	public static EndLevelUI instance;
	/// <summary>
	/// Static, so it survives scene reloads; scoreRaise increments it and evaluateStars resets it
	/// to zero right after analytics reports it.
	/// </summary>
	public static int tries;
	public Animator[] stars;
	public Transform[] dials;
	/// <summary>
	/// Current star count; checkStars raises it one step at a time, each step only from the value
	/// just below.
	/// </summary>
	public int STARS;

	public GameObject replayButton;
	public GameObject nextBar;
	public GameObject worldbar;
	public GameObject pachinkoBar;
	public GameObject showAdBar;
	public GameObject cheevoBar;
	public GameObject challengeBar;
	[HideInInspector]
	public bool win;
	[HideInInspector]
	public Text score;
	Text math;
	public Text MYmath;
	public Text header;
	public Text ace;
	public Text clutch;
	public RectTransform pointsbar;
	/// <summary>
	/// Header lines picked at random by final star count; each array reached must hold at least one
	/// entry or the index is out of range.
	/// </summary>
	public string[] smash3;
	public string[] smash2;
	public string[] smash1;
	public string smash0;

	public ParticleSystem sparkle;
	public AudioClip chaching;
	public AudioClip dading;

	public GameObject coinConfetti;

	/// <summary>
	/// Running total shown in MYmath, also read by addScore, checkStars and achievementCheck.
	/// </summary>
	int points;
	/// <summary>
	/// One-star threshold; two stars and three stars are derived from it in checkStars.
	/// </summary>
	int minPoints;
	/// <summary>
	/// Bonus per leftover trampoline.
	/// </summary>
	int points_per_tram;
	/// <summary>
	/// Set when a button starts a scene load or an ad, so the other handlers ignore taps.
	/// </summary>
	bool outro;
	/// <summary>
	/// Once true, the coroutine's optional pauses are skipped and Update stops reacting to taps.
	/// </summary>
	bool loaded;
	/// <summary>
	/// Set once a pachinko bar is shown or scheduled, so no second one is spawned.
	/// </summary>
	bool showpachinko;
	/// <summary>
	/// Taps count only after scoreRaise's first half-second wait has passed.
	/// </summary>
	bool activeload;
	bool firsttime;
	static int world;
	static int level;
	Cheevo cheevo;
	bool freemoney;
	/// <summary>
	/// Last world unlocked by evaluateStars; 0 means none, since the unlock loop starts at world 1.
	/// </summary>
	int unlockworld;
	bool challengecomplete;

	private Dictionary<BarType, GameObject> banners;
	void Awake() {
		instance = this;
		banners = new Dictionary<BarType, GameObject>();

		// Static copies taken once here; later code mostly rereads
		// GameManager.currentlevel[world].
		world = GameManager.currentworld;
		level = GameManager.currentlevel[world];
		score = GameObject.Find ("TrampolineCount").GetComponent<Text>();
		score.GetComponent<Canvas> ().sortingOrder = 100;
		math = GameObject.Find("Score").GetComponent<Text>();
		// activate starts the scoring coroutine after this delay, and only if score was found.
		Invoke ("activate", 0.5f);
		points = 0;
		// For example, a multiplier of 1 with 40 bricks gives minPoints 4000. With threeStars 4,
		// points_per_tram is 4000*2/4 = 2000, using integer division. So finishing at minPoints
		// with threeStars trampolines left adds 2*minPoints and lands on the three-star mark of
		// 3*minPoints. threeStars must not be zero.
		minPoints = (int)(LevelManager.instance.brickMultiplier * 100f * GameplayManager.instance.totalbricks);
		points_per_tram = minPoints * 2 / LevelManager.instance.threeStars;

		// Dial 0 sits at the bar's left edge, and dial 1 at the fraction twoStars/threeStars
		// across the 3.5-unit width. For example, twoStars 2 and threeStars 4 put it at x = 0.
		dials[0].transform.localPosition = new Vector3 (-1.75f, 0.32f, 0f);
		dials[1].transform.localPosition = new Vector3 (-1.75f + 3.5f * ((float)LevelManager.instance.twoStars / LevelManager.instance.threeStars), 0.32f, 0f);

		// The next level opens only when this one is first finished. On the last level, level+1
		// runs past the array, so the level counts as new while it has no high score.
		try {
			firsttime = !GameManager.unlockedlevels[world, level+1];
		} catch {
			firsttime = GameManager.highscores[world, level] == 0;
		}
		print ("First time?" + firsttime);
	}

	void Update() {
		if (!loaded) {
			// A tap after activeload skips the remaining pauses, and only the first such tap
			// shakes.
			if (activeload && Input.GetMouseButtonDown (0)) {
				loaded = true;
				Shake.instance.shake (1f, 1f);
			}
		}
	}

	void activate() {
		if (score != null)
			StartCoroutine (scoreRaise ());
	}
	IEnumerator scoreRaise() {
		score.color = Color.white;
		tries++;
		score.gameObject.layer = LayerMask.NameToLayer("UI");
		yield return new WaitForSeconds (0.5f);
		activeload = true;
		int scoreint = GameplayManager.instance.score;
		int tramsleft = GameplayManager.instance.trampolinesLeft;
		float time = 0f;

		// time goes from 0 to 1 in about half a second. With scoreint 5000 and time 0.4, points is
		// 2000 and the Score label shows 3000 left. The last pass can push time past 1, so points
		// is set to exactly scoreint after the loop.
		while (time < 1) {
			time += Time.deltaTime * 2f;
			points = (int)(time * scoreint);
			addScore (3);
			math.text = "" + Mathf.Max (0, scoreint - points);
			MYmath.text = "" + points;
			// checkStars grants at most one star per call. If a frame jumps past two thresholds,
			// the next frame awards the second.
			if (checkStars (points) && !loaded) {
				yield return new WaitForSeconds (0.5f);
			}
			yield return null;
		}
		points = scoreint;
		math.text = "";
		MYmath.text = "" + points;



		if (tramsleft == 0) {
			if (!loaded) {
				yield return new WaitForSeconds (0.5f);
			}
			AudioManager.instance.playSound (0);
			Shake.instance.shake (1f, 1f);
			// The label shows the points added below: two trampolines' worth.
			clutch.text = "CLUTCH: +" + points_per_tram * 2;
			points += points_per_tram * 2;
			MYmath.text = "" + points;
			Achievements.addToAchievement(3, 1);
			addScore(30);
			if (checkStars(points) && !loaded) {
				yield return new WaitForSeconds (0.5f);
			}
		}

		// Each leftover trampoline adds points_per_tram and the counter ticks down. For example, 3
		// left at 2000 each adds 6000 while the label shows 2, 1, 0.
		while (tramsleft > 0) {

			tramsleft--;
			score.text = "" + tramsleft;
			points += points_per_tram;
			MYmath.text = "" + points;
			addScore(30);
			if (checkStars(points) && !loaded) {
				yield return new WaitForSeconds (0.5f);
			}
			AudioManager.instance.playSound (0);

			if (!loaded)
				yield return new WaitForSeconds (0.1f);
			
		}


		if (GameplayManager.ace) {
			if (!loaded) {
				yield return new WaitForSeconds (0.5f);
			}
			AudioManager.instance.playSound (0);
			// The ace bonus is two trampolines' worth plus one point, for example 4001 at 2000 per
			// trampoline.
			ace.text = "ACE: +" + (points_per_tram * 2 + 1);
			
			points += points_per_tram*2 + 1;
			MYmath.text = "" + points;
			Achievements.addToAchievement(2, 1);
			addScore(30);
			if (checkStars(points) && !loaded) {
				yield return new WaitForSeconds (0.5f);
			}
		}

		// Only a better total replaces the stored high score.
		GameManager.highscores[world, level] = Mathf.Max(GameManager.highscores[world, level], points);

		// Both run once here with the final STARS, after every bonus has been counted.
		challengecomplete = checkChallenge (STARS);
		evaluateStars (STARS);


		achievementCheck();

		 // May be null; the achievement bar below is only spawned when it is not.
		 cheevo = Achievements.showAchievement();

		if (!loaded) {
			yield return new WaitForSeconds (1f);
		}
		score.gameObject.SetActive(false);

		header.enabled = true;
		if (STARS == 3) {
			header.text = smash3[UnityEngine.Random.Range(0, smash3.Length)];
		} else if (STARS == 2) {
			header.text = smash2[UnityEngine.Random.Range(0, smash2.Length)];
		} else if (STARS == 1) {
			header.text = smash1[UnityEngine.Random.Range(0, smash1.Length)];
		} else {
			header.text = smash0;
		}
		
		if (!loaded) {
			AudioManager.instance.playSound (5);
		}


		// Stops the recording with level metadata, shows the replay button and swaps every ball
		// for a 1.8x mesh of the current smashy.
		if (Everyplay.IsSupported() || Application.isEditor) {
			Everyplay.SetMetadata("level_name", GameManager.currentlevel[world] + 1 );
			Everyplay.SetMetadata("stars", STARS );
			Everyplay.SetMetadata("flavor", header.text);
			Everyplay.SetMetadata("world", world + 1);
            Everyplay.SetMetadata("smashy", GameManager.smashies[GameManager.currentSmashy]);


			Everyplay.StopRecording();
			
			yield return new WaitForSeconds (0.3f);

			replayButton.SetActive (true);

			string zero = "";
            AudioManager.instance.playSound(0);
            // Smashy ids 1 to 9 are zero-padded, so 7 loads "SmashyMeshes/07", while 0 and 10 and
            // above are used as is.
            if (GameManager.currentSmashy > 0 && GameManager.currentSmashy < 10) {
				zero = "0";
			}

			GameObject[] ball = GameObject.FindGameObjectsWithTag("circle");
			for (int i = 0; i < ball.Length; i++) { //destroy all balls
				Destroy(ball[i]);
			}

			GameObject smashy = Instantiate(Resources.Load("SmashyMeshes/" + zero + GameManager.currentSmashy, typeof(GameObject))) as GameObject;
			smashy.transform.position = new Vector3(0f, 4f, -1.5f);
			smashy.transform.Rotate(-5f, -15f, 3f);
			smashy.transform.localScale = smashy.transform.localScale * 1.8f;
		}
		yield return new WaitForSeconds (0.3f);


		// The advert bar needs this level's ad not yet watched, an ad ready, a level past the
		// first three of world 0, and three stars. The pachinko bar is offered only when there is
		// no advert bar.
		bool advertbar = false;
		if (!GameManager.watched_ad [world, level] && Advertisement.IsReady()) {
			if (level > 2 || world > 0) {
				if (STARS > 2) {
					yield return new WaitForSeconds(0.5f);
					spawnBar(BarType.Advert);
					advertbar = true;
				}
			}
		}

		if (!advertbar && GameManager.coins >= 50 && !GameManager.areAllSmashiesUnlocked()) {
			yield return new WaitForSeconds(0.5f);
			spawnBar(BarType.Pachinko);
		}

		if (cheevo != null) {
			// The achievement bar is skipped on level indices 0 and 1 of world 0.
			if (GameManager.currentworld != 0 || GameManager.currentlevel[GameManager.currentworld] > 1) {
				yield return new WaitForSeconds (0.5f);
				spawnBar (BarType.Cheevo);
			}
		}
		print (unlockworld + "WOW");
		if (unlockworld > 0) {
			yield return new WaitForSeconds (0.5f);
			spawnBar (BarType.World);
		}
		if (challengecomplete) {
			yield return new WaitForSeconds (0.5f);
			spawnBar (BarType.Challenge);
		}

		// Marks the sequence as finished before the last bar, so later taps in Update do nothing.
		loaded = true;

		yield return new WaitForSeconds(0.3f);
		// nextBar is an existing scene object, not a copy, and is placed below all other bars.
		spawnBar (BarType.Next);

		yield return new WaitForSeconds (0.3f);
	}

	/// <summary>
	/// Returns true only when smashy 7 is unlocked, three stars were earned, this level's challenge
	/// names the current smashy and that challenge is active. In that case it increments the
	/// smashy's challenge counter, which the challenge bar shows out of 5.
	/// </summary>
	bool checkChallenge(int starcount) {
		if (GameManager.unlockedsmashies[7]) {
			if (starcount == 3) {
				if (GameManager.CHALLENGES[world, GameManager.currentlevel[world]] == GameManager.currentSmashy) {
					if (GameManager.currentChallenges[world, GameManager.currentlevel[world]]) {
						GameManager.activeChallenges[GameManager.currentSmashy]++;
						return true;
					}
				}
			}
		}
		return false;
	}

	void evaluateStars(int starcount) {
		// Totals are taken before and after the updates, so only newly earned stars count toward
		// achievement group 1.
		int prechecktotal = GameManager.totalStars ();

		if (GameManager.stars [world, GameManager.currentlevel [world]] < starcount) {
			GameManager.stars [world, GameManager.currentlevel [world]] = starcount;
		}

		// Keeps the stored best at most 3.
		if (GameManager.stars [world, GameManager.currentlevel [world]] > 3) {
			GameManager.stars [world, GameManager.currentlevel [world]] = 3;
		}

		if (GameManager.smashystars [GameManager.currentSmashy, world, GameManager.currentlevel [world]] < starcount) {
			GameManager.smashystars [GameManager.currentSmashy, world, GameManager.currentlevel [world]] = starcount;
		}


		int aftertotal = GameManager.totalStars ();

		if (aftertotal > prechecktotal) {
			Achievements.addToAchievementGroup(1, aftertotal - prechecktotal);
			if (prechecktotal < 270 && aftertotal >= 270) {
				GameManager.activeChallenges[7] = 5;
				GameManager.Save();
			}
		}
		// A world opens when the star total reaches its requirement and the previous world's level
		// index 29 has a nonzero high score. unlockworld holds the highest such world.
		for (int i = 1; i < GameManager.UNLOCKSTARS.Length; i++) {
			if (!GameManager.unlockedworlds[i] && aftertotal >= GameManager.UNLOCKSTARS[i]) {
				if (GameManager.highscores[i-1, 29] > 0) {
					GameManager.unlockedworlds[i] = true;
					unlockworld = i;
				}
			}
		}

		GameManager.unlockedlevels [world, GameManager.currentlevel [world]] = true;
		// Unlocks the following level, except after level index 29.
		if (GameManager.currentlevel [world] < 29) {
			GameManager.unlockedlevels [world, GameManager.currentlevel [world] + 1] = true;
		}


		analytics (starcount);
		tries = 0;
	}

	void spawnBar(BarType type) {
		// Stacks bars 1.65 apart by how many are already listed: 0.48, then -1.17, then -2.82.
		spawnBar (type, 0.48f + -1.65f * banners.Count);
	}

	void spawnBar(BarType type, float ypos) {
		GameObject obj = null;

		if (type == BarType.Pachinko) {
			obj = Instantiate(pachinkoBar) as GameObject;
			obj.GetComponentInChildren<Button>().onClick.AddListener(loadPachinko);
			AudioManager.instance.playSound(chaching);
			showpachinko = true;
		} else if (type == BarType.Advert) {
			obj = Instantiate (showAdBar) as GameObject;
			obj.GetComponentInChildren<Button> ().onClick.AddListener (loadAdvertisement);
			// 50 coins plus 25 per star above two; since the advert bar only spawns at three
			// stars, this reads 75.
			obj.GetComponentInChildren<Text>().text = "Watch ad for " + (50 + (STARS-2) * 25) + " coins";
			showed_the_ad = true;
			AudioManager.instance.playSoundNoPitch(25);
		} else if (type == BarType.Cheevo) {
			obj = Instantiate (cheevoBar) as GameObject;
			obj.GetComponentInChildren<Button> ().onClick.AddListener (tapAchievement);
			obj.GetComponent<AchievementNode> ().Spawn(cheevo);
			AudioManager.instance.playSound(dading);
		} else if (type == BarType.Next) {
			obj = nextBar;
		} else if (type == BarType.World) {
			obj = Instantiate (worldbar) as GameObject;
			obj.GetComponent<Button>().onClick.AddListener(loadWorld);
			obj.GetComponentInChildren<Text>().text = "WORLD " + (unlockworld + 1) + " UNLOCKED!";
			// The planet preview is loaded by the unlocked world's one-based number and placed
			// under the bar's second child.
			GameObject planetpreview = Instantiate(Resources.Load("Planets/" + (unlockworld+1))) as GameObject;
			planetpreview.transform.SetParent(obj.transform.GetChild(1));
			planetpreview.transform.localScale = new Vector3(1f, 1f, 1f);
			planetpreview.transform.localPosition = Vector3.zero;
			AudioManager.instance.playSound(dading);
		} else if (type == BarType.Challenge) {
			obj = Instantiate (challengeBar) as GameObject;
			// At 5 completions the bar announces the skin instead of a plain completion.
			if (GameManager.activeChallenges[GameManager.currentSmashy] == 5) {
				obj.transform.GetChild(0).GetComponent<Text>().text = "SKIN UNLOCKED: " + GameManager.smashies[GameManager.currentSmashy];
			} else
			{
				obj.transform.GetChild(0).GetComponent<Text>().text = "CHALLENGE COMPLETE!";
			}
			obj.transform.GetChild(1).GetComponent<Text>().text = "" + GameManager.activeChallenges[GameManager.currentSmashy] + "/5";
		}
		// Bars pop in under the panel's first child, at x -12 and the given height.
		if (obj != null) {
			obj.GetComponent<Animator> ().SetTrigger ("popup");
			obj.transform.SetParent(transform.GetChild(0));
			obj.transform.localPosition = new Vector3(-12, ypos, 0);

		}
		// Added even when obj is null.
		banners.Add(type, obj);
	}

	void replaceBar(BarType oldbar, BarType newbar) {
		bool gotit = false;
		float oldypos = 0f;
		// Takes the old bar's height so the new bar fills the same slot; if the old type is not
		// listed, nothing happens.
		foreach (BarType bartype in banners.Keys) {
			if (oldbar == bartype) {
				oldypos = banners[bartype].transform.localPosition.y;
				gotit = true;
			}
		}
		if (gotit) {
			banners.Remove(oldbar);
			spawnBar(newbar, oldypos);
		}
	}

	/// <summary>
	/// The type must be listed or the lookup throws. Bars lower on screen than the removed one
	/// slide up one slot.
	/// </summary>
	void removeBar(BarType bar) {
		Transform barpos = banners [bar].transform;
		banners.Remove (bar);
		foreach (BarType barname in banners.Keys) {
			if (barpos != null && banners[barname] != null) {
				if (banners[barname].transform.position.y < barpos.position.y) { //this bar must move up
					StartCoroutine(moveUp(banners[barname].transform));
				}
			}
		}
	}

	IEnumerator moveUp(Transform bar) {
		// Lower bars wait longer before moving, so they ripple upward; for example, world y -3
		// waits 0.3 s.
		yield return new WaitForSeconds(bar.position.y * -0.1f);
		float time = 0;
		float ypos = bar.transform.localPosition.y;
		while(time < 1){
			// Moves 1.65 units, one slot, over about a sixth of a second, then snaps to the exact
			// end height.
			time += Time.deltaTime * 6;
			bar.transform.localPosition = new Vector3(0, ypos + time * 1.65f, 0);
			yield return null;
		}
		bar.transform.localPosition = new Vector3(0, ypos + 1.65f, 0);

	}

	void achievementCheck() {
		//Secret achievements
		if (GameManager.currentlevel [world] == 2) {
			Achievements.addToAchievement(0, 1);
		}

		switch (GameManager.currentSmashy) {
		case 0: //BALL: suicideball on world 2 level 21 for at least 300 points
			// Level checks use zero-based indices, so index 20 is the level numbered 21 in the
			// comment above.
			if (world == 1 && GameManager.currentlevel [world] == 20 && points >= 30000) {
				Achievements.addToAchievement(14, 1);
			}
			break;
		case 3: //DAIZY: dog on world 1 level 8 for at least 200 points
			if (world == 0 && GameManager.currentlevel [world] == 7 && points >= 20000) {
				Achievements.addToAchievement(16, 1);
			}
			break;
		case 6: //SANDY: turtle on world 1 level 13 four trams left (Aspirational Journey)
			if (world == 0 && GameManager.currentlevel [world] == 12 && GameplayManager.instance.trampolinesLeft == 4) {
				Achievements.addToAchievement(15, 1);
			}
			break;
		case 8: //BUB: bunny after bouncing across five trampolines
			if (SmashyBunny.achievement && world == 0 && GameManager.currentlevel[world] == 24) {
				Achievements.addToAchievement(20, 1);
			}
			break;
		case 11: //RUND: bully in Over the Rainbow
			if (SmashyBully.achievement && world == 1 && GameManager.currentlevel[world] == 4) {
				Achievements.addToAchievement(19, 1);
			}
			break;
		default:
			break;
		}

		Achievements.checkCoinAchievement ();


		// analytics counts negative entries as unlocked, so progress is added only while this one
		// is still zero or above; the amount is the number of objects still tagged "coin".
		if (GameManager.achievements [24] >= 0) { //See and bounce 200 coins
			Achievements.addToAchievement(24, GameObject.FindGameObjectsWithTag("coin").Length);
		}

		Achievements.Initialize();
		GameManager.Save();
	}

	void analytics(int starcount) {
		// The world-completion event fires only on level index 29.
		if (GameManager.currentlevel [world] == 29) {
			string eventname = "BeatWorld" + world;
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add("Smashies", GameManager.totalSmashies());
			dict.Add("WatchedAdsPct", GameManager.adPressedPct(world));
			dict.Add("Stars", GameManager.totalStars());
			dict.Add("Coins", GameManager.coins);
			dict.Add("AchievementsUnlocked", Array.FindAll(GameManager.achievements, a => a < 0).Length);
			Analytics.CustomEvent(eventname, dict);
		}


		string triestext = "" + tries + " tries";
		// Tries above 3 are grouped into one bucket.
		if (tries > 3) {
			triestext = "4+ tries";
		}
		string leveladd = "" + (GameManager.currentlevel[GameManager.currentworld] + 1);
		// Level numbers below 10 are zero-padded, so world 0 level index 4 reports "Lv 1_05".
		if (GameManager.currentlevel[GameManager.currentworld] + 1 < 10) {
			leveladd = "0" + leveladd;
		}
		Dictionary<string, object> dict2 = new Dictionary<string, object>();
		dict2.Add("Tries", triestext);
		dict2.Add("Level", "Lv " + (GameManager.currentworld + 1) + "_" + leveladd);
		dict2.Add("Stars", starcount + " stars");
		dict2.Add("Smashy", GameManager.smashies[GameManager.currentSmashy]);
		dict2.Add("FirstTime", firsttime);


		Analytics.CustomEvent("BeatLevel", dict2);

	}

	void addScore(int spark) {
		// Width is 5.25 times points over three-star points, so three stars fill 5.25 and the
		// width reaches 7 at 4*minPoints. After that, each call pays a coin instead of growing the
		// bar.
		if (pointsbar.sizeDelta.x < 7) {
			pointsbar.sizeDelta = new Vector2(5.25f * points / (minPoints*3), 0.3f);
			sparkle.transform.localPosition = new Vector3(-3.5f + 5.25f* points / (minPoints*3), 0.32f);
			if (pointsbar.sizeDelta.x >= 7f) {
				pointsbar.sizeDelta = new Vector2(7f, 0.3f);
				sparkle.transform.localPosition = new Vector3(3.2f, 0.32f);
			}
		} else {
			GUIManager.instance.addCoin();
			AudioManager.instance.playSound(12);
			pointsbar.sizeDelta = new Vector2(7f, 0.3f);
		}
		sparkle.Emit (spark);
	}

	bool checkStars(int x) {
		// With minPoints 4000, twoStars 2 and threeStars 4, the marks are 4000, 8000 and 12000.
		// Each branch also requires the star count just below, so only one star is given per call.
		if (x >= minPoints * 3 && STARS == 2) {
			STARS++;
			trigger(stars[2]);
			AudioManager.instance.playStars(2);
			return true;
		} else if (x >= minPoints + (minPoints * 2) * (float)LevelManager.instance.twoStars / LevelManager.instance.threeStars && STARS == 1) {
			STARS++;
			trigger(stars[1]);
			AudioManager.instance.playStars(1);
			return true;
		} else if (x >= minPoints && STARS == 0) {
			STARS++;
			trigger(stars[0]);
			AudioManager.instance.playStars(0);
			return true;
		}
		return false;
	}
	
	void trigger(Animator star) {
		// The coin burst is placed 2 units nearer the camera than the star.
		ParticleManager.instance.breakCoin (star.transform.position + new Vector3 (0, 0, -2));
		star.SetTrigger ("start");
	}

	//BUTTON FUNCTIONS

	public void loadReplay() {
		if (!outro) {
			Everyplay.ShowSharingModal();
		}
	} 

	/// <summary>
	/// Called on every exit through pachinko or a new world. It counts one more level since the
	/// last ad, reports watched or passed only when the advert bar was shown, and resets the
	/// counter on a watch. It clears both flags for the next results screen.
	/// </summary>
	public static void dip() {
		GameManager.last_ad++;
		if (showed_the_ad) {
			if (watched_the_ad) {

				string eventname = "AdWatchedWin";
				Dictionary<string, object> dict = new Dictionary<string, object>();
				dict.Add("Current Coins", GameManager.coins);
				dict.Add("LEVELSSINCELASTADWATCH", GameManager.levelsSinceAd());
				dict.Add("Current Smashies", GameManager.howManySmashiesUnlocked());
				Analytics.CustomEvent(eventname, dict);
				GameManager.last_ad = 0;
			} else {
				string eventname = "AdPassedWin";
				Dictionary<string, object> dict = new Dictionary<string, object>();
				dict.Add("Current Coins", GameManager.coins);
				dict.Add("LEVELSSINCELASTADWATCH", GameManager.levelsSinceAd());
				dict.Add("Current Smashies", GameManager.howManySmashiesUnlocked());
				Analytics.CustomEvent(eventname, dict);
			}
		}
		showed_the_ad = false;
		watched_the_ad = false;
	}
	public void loadPachinko() {
		if (!outro) {
			dip();
			AudioManager.instance.playSound(19);
			// The confetti system is stopped, the bar widens and moves to the front, and the scene
			// loads one second later so the animation can play.
			if (coinConfetti != null)
				coinConfetti.GetComponent<ParticleSystem> ().Stop ();
			banners[BarType.Pachinko].GetComponent<Animator>().SetTrigger("widen");
			banners[BarType.Pachinko].transform.SetAsLastSibling();
			outro = true;
			Invoke("loadPachinko2", 1f);
		}
	}
	void loadPachinko2() {
		Application.LoadLevel ("pachinko");
	}
	public void loadWorld() {
		// Unlike the other buttons, this does not check outro; it saves the new current world and
		// loads at once.
		dip();
		AudioManager.instance.playSound(19);
		outro = true;
		GameManager.currentworld = unlockworld;
		GameManager.Save ();
		Application.LoadLevel ("worlds");
	}
	public void tapAchievement() {
		if (!outro) {
			AudioManager.instance.playSound(chaching);
			Achievements.redeemAchievement();
			GameObject confetti = Instantiate (coinConfetti, banners [BarType.Cheevo].transform.position + new Vector3 (0, 0, -2), Quaternion.identity) as GameObject;
			Destroy (confetti, 3);
			banners [BarType.Cheevo].GetComponent<Animator> ().SetTrigger ("cheevo");
			// Removing the Button stops the bar from being redeemed twice. It then either turns
			// into the pachinko bar after a second or leaves and lets lower bars slide up.
			Destroy (banners [BarType.Cheevo].GetComponent<Button> ());
			if (GameManager.coins >= 50 && !GameManager.areAllSmashiesUnlocked() && !showpachinko) {
				Invoke ("tapCheevoToPachinko", 1f);
			} else {
				removeBar(BarType.Cheevo);
			}
		}
	}

	void tapCheevoToPachinko() {
		// Set before the swap, so tapAchievement cannot schedule a second one.
		showpachinko = true;
		replaceBar(BarType.Cheevo, BarType.Pachinko);
	}

	public void loadAdvertisement() {
		// freemoney is never set, so only the first branch runs here.
		if (!outro && !freemoney) {
			// outro is set first to block double taps; the video is requested once the widen
			// animation has had a second.
			outro = true;
			AudioManager.instance.playSound(19);
			banners[BarType.Advert].GetComponent<Animator>().SetTrigger("widen");
			banners[BarType.Advert].transform.SetAsLastSibling();
			Invoke ("loadAdvertisement2", 1f);
		} else if (freemoney) {
			if (GUIManager.instance != null) {
				GUIManager.instance.addCoin(25);
			} else {
				GameManager.addCoins(25);
			}
			if (GameManager.coins >= 50 && !GameManager.areAllSmashiesUnlocked() && !showpachinko) {
				replaceBar(BarType.Advert, BarType.Pachinko);
			}

			AudioManager.instance.playSound(chaching);

			GameObject confetti = Instantiate (coinConfetti, banners[BarType.Advert].transform.position + new Vector3 (0, 0, -2), Quaternion.identity) as GameObject;
			Destroy (confetti, 3);

		}
	}
	/// <summary>
	/// The bar is hidden even if no video is ready; outro is then cleared so the other buttons work
	/// again.
	/// </summary>
	void loadAdvertisement2() {
		if (Advertisement.IsReady("rewardedVideo")) {
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		} else {
			outro = false;
		}
		banners[BarType.Advert].SetActive(false);
	}
	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		// The reward matches the advert label. Marking the level's ad as watched keeps the advert
		// bar from appearing on this level again.
		case ShowResult.Finished:
			AudioManager.instance.playSound(chaching);
			
			GameObject confetti = Instantiate (coinConfetti, new Vector3 (0, 0, -2), Quaternion.identity) as GameObject;
			Destroy (confetti, 3);
			Debug.Log("The ad was successfully shown.");
			GameManager.watched_ad[world, level] = true;
			watched_the_ad = true;
			if (GUIManager.instance != null) {
				GUIManager.instance.addCoin (50 + (STARS-2) * 25);
			} else {
				GameManager.addCoins(50 + (STARS-2) * 25);
			}
			if (GameManager.coins >= 50 && !GameManager.areAllSmashiesUnlocked() && !showpachinko) {
				replaceBar(BarType.Advert, BarType.Pachinko);
			} else {
				removeBar(BarType.Advert);
			}

			GameManager.recentAd = Time.time;
			GameManager.adAccumulator ++;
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
		// Cleared for every result, so the remaining buttons respond after finished, skipped or
		// failed videos alike.
		outro = false;
	}
}
