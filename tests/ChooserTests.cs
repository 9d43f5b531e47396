/*
 * Checks the smashy chooser through the same command host a player would use. Each test sets
 * static GameManager, LevelManager or store state first, then calls open, which loads Level_1_4
 * with that smashy current, presses SmashyButton and returns the chooser. Assertions then read the
 * shown texts and buttons, the slider's children and the hearts, as well as the saved arrays that
 * Play, Pay, Ad, Coin or Challenge change. The state must be set before open, because the chooser
 * reads it while opening. The last three tests instead lose a level with forceLose and watch
 * hearts, the revive timer and relay deaths.
 */
using System;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChooserTests : Play
{
    /// <summary>
    /// Setting currentSmashy before the scene loads makes the chooser open centred on that smashy;
    /// the half-second wait lets it appear.
    /// </summary>
    static ChooseSmashy open(int smashy)
    {
        GameManager.currentSmashy = smashy;
        run("scene Level_1_4", "press SmashyButton", "wait 0.5");
        return UnityEngine.Object.FindObjectsOfType<ChooseSmashy>()[0];
    }

    [Fact]
    public void browsingShowsTheSmashiesInDisplayOrder()
    {
        ChooseSmashy chooser = open(0);
        // While smashy 7 is locked, the slider holds 11 children and index 7 is named "08"; once 7
        // is unlocked, there are 12 and "07" comes last, at index 11.
        Assert.Equal(11, chooser.slider.childCount);
        Assert.Equal("BALL", text("SmashyName"));
        Assert.Equal("The one that started it all.", text("Flavor"));
        Assert.False(chooser.hearts[0].enabled);
        Assert.Equal("greyout", chooser.slider.GetChild(1).GetComponent<MeshRenderer>().materials[0].name);
        Assert.Equal("0", chooser.slider.GetChild(0).name);
        Assert.Equal("08", chooser.slider.GetChild(7).name);

        // A swipe of -300 followed by three seconds moves the slider one place, to smashy 1, which
        // is still locked and priced at $0.99.
        run("swipe -300", "wait 3");
        Assert.Equal(1, GameManager.currentSmashy);
        Assert.Equal("LOCKED", text("SmashyName"));
        Assert.Equal("$0.99", text("Price"));

        GameManager.unlockedsmashies[7] = true;
        chooser = open(9);
        Assert.Equal(12, chooser.slider.childCount);
        Assert.Equal("07", chooser.slider.GetChild(11).name);
        Assert.Equal("$2.99", text("Price"));
        Assert.True(chooser.greedy.enableEmission);
    }

    /// <summary>
    /// For smashy 1: locked with 3 hearts offers only Pay; unlocked with 0 hearts reads HEARTBROKEN
    /// and offers Ad and Coin; unlocked with 2 hearts offers Play.
    /// </summary>
    [Theory]
    [InlineData(false, 3, "LOCKED", false, true, false)]
    [InlineData(true, 0, "HEARTBROKEN", false, false, true)]
    [InlineData(true, 2, "PIP", true, false, false)]
    public void theButtonsFollowTheCentredSmashy(bool unlocked, int hearts, string name, bool play, bool pay, bool revive)
    {
        GameManager.unlockedsmashies[1] = unlocked;
        GameManager.smashyhearts[1] = hearts;
        ChooseSmashy chooser = open(1);
        Assert.Equal(name, text("SmashyName"));
        Assert.Equal(play, find("Play") != null);
        Assert.Equal(pay, find("Pay") != null);
        Assert.Equal(revive, find("Ad") != null);
        Assert.Equal(revive, find("Coin") != null);
        Assert.Equal(unlocked, chooser.hearts[2].enabled);
        if (unlocked)
        {
            // hearts[1] is the second heart: it beats while 2 or more hearts remain and shows
            // broken at 0.
            Assert.Equal(hearts > 1 ? "beating heart" : "broken heart", chooser.hearts[1].material.name);
        }
        // fewer than 25 coins: the coin button is greyed
        Assert.Equal(Color.grey, chooser.coinbutton.GetComponent<Image>().color);
        Assert.True(chooser.coinbutton.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void anExpiredReviveTimerRevivesEverySmashy()
    {
        unlock(1, 0);
        unlock(2, 0);
        // A timer one minute in the past has expired, so opening the chooser gives every smashy 3
        // hearts again and resets the timer to DateTime.MinValue.
        GameManager.revive_timer = DateTime.UtcNow.AddMinutes(-1);
        open(1);
        Assert.Equal(3, GameManager.smashyhearts[2]);
        Assert.Equal(DateTime.MinValue, GameManager.revive_timer);
        Assert.Equal("PIP", text("SmashyName"));
    }

    [Fact]
    public void choosingPutsTheSmashyIntoPlay()
    {
        unlock(1);
        // recentdeath marks the choice as one made after a death, which is what produces the
        // analytics line checked below.
        ChooseSmashy.recentdeath = true;
        open(1);
        run("press Play");
        Assert.Contains("jump", find("01").GetComponent<Animator>().triggers);
        // The 1.2-second wait lets the chooser close and the ball named "01" enter play.
        run("wait 1.2");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ChooseSmashy>());
        GameObject ball = GameObject.FindGameObjectsWithTag("circle")[0];
        Assert.Equal("01", ball.name);
        Assert.True(LevelManager.instance.start && LevelManager.instance.active);
        Assert.Equal(1, LevelManager.instance.balls);
        Assert.Contains("Analytics: DifferentSmashyChosenOnDeath", log.ToString());
        run("wait 1");
        Assert.Equal(2.3f, GUIManager.instance.chooseSmashyButton.GetComponent<RectTransform>().anchoredPosition.x, 0.3f);
        GameManager.Load();
        Assert.Equal(1, GameManager.currentSmashy);
    }

    [Fact]
    public void aLockedSmashyIsBoughtOnlyWhenTheStoreAnswersPaid()
    {
        open(1);
        // answerPaid starts false, so this first purchase is refused and logged; the second, made
        // after it is set, unlocks smashy 1 and marks it bought.
        run("press Pay", "wait 0.5");
        Assert.False(GameManager.unlockedsmashies[1]);
        Assert.Contains("the purchase of Pip was not paid", log.ToString());

        StoreInventory.answerPaid = true;
        run("press Pay", "wait 0.5");
        Assert.True(GameManager.unlockedsmashies[1] && GameManager.boughtsmashies[1]);
        Assert.Contains("Analytics: Transaction Pip 0.99 USD", log.ToString());
        Assert.Equal("PIP", text("SmashyName"));
        Assert.NotNull(find("Play"));
    }

    [Fact]
    public void anAdRevivesEverySmashy()
    {
        unlock(1, 0);
        unlock(2, 0);
        // With twenty minutes still to run, the timer has not expired, so only the ad does the
        // reviving here; the ad also counts achievement 12.
        GameManager.revive_timer = DateTime.UtcNow.AddMinutes(20);
        open(1);
        run("press Ad", "wait 0.2");
        Assert.Equal(new[] { 3, 3, 3 }, GameManager.smashyhearts[0..3]);
        Assert.Equal(DateTime.MinValue, GameManager.revive_timer);
        Assert.Equal(1, GameManager.achievements[12]);
        Assert.Equal("PIP", text("SmashyName"));
    }

    [Fact]
    public void coinsReviveOneSmashyAndPlayIt()
    {
        unlock(1, 0);
        unlock(2, 0);
        // Reviving with coins costs 25, so 30 leaves 5. Only smashy 1 gets its 3 hearts back,
        // while smashy 2 stays at 0, and the level starts.
        GameManager.coins = 30;
        ChooseSmashy chooser = open(1);
        Assert.Equal(Color.white, chooser.coinbutton.GetComponent<Image>().color);
        run("press Coin", "wait 1.2");
        Assert.Equal(5, GameManager.coins);
        Assert.Equal(3, GameManager.smashyhearts[1]);
        Assert.Equal(0, GameManager.smashyhearts[2]);
        Assert.True(LevelManager.instance.start);
    }

    [Fact]
    public void aWonChallengeSkinSwitchesOnAndOff()
    {
        unlock(1);
        // Each press flips a positive value to its negative and back, so 5 goes to -5 and then to
        // 5 again; 3 is left as it is.
        GameManager.activeChallenges[1] = 5;
        open(1);
        run("press Challenge");
        Assert.Equal(-5, GameManager.activeChallenges[1]);
        run("press Challenge");
        Assert.Equal(5, GameManager.activeChallenges[1]);

        GameManager.activeChallenges[1] = 3;
        run("press Challenge");
        Assert.Equal(3, GameManager.activeChallenges[1]);
    }

    /// <summary>
    /// Ball (smashy 0) and a bought smashy keep all 3 hearts after a loss, while an unlocked smashy
    /// that was not bought drops from 3 to 2.
    /// </summary>
    [Theory]
    [InlineData(0, false, 3)]
    [InlineData(1, true, 3)]
    [InlineData(1, false, 2)]
    public void onlyUnlockedUnboughtSmashiesButBallLoseHearts(int smashy, bool bought, int hearts)
    {
        unlock(smashy);
        GameManager.boughtsmashies[smashy] = bought;
        GameManager.currentSmashy = smashy;
        run("scene Level_1_4");
        LevelManager.instance.forceLose();
        Assert.Equal(hearts, GameManager.smashyhearts[smashy]);
    }

    [Fact]
    public void theLastHeartBreaksAndStartsTheReviveTimer()
    {
        // Losing with 1 heart leaves 0 and sets revive_timer about 30 minutes ahead; the
        // 29-to-31-minute window allows for the time the test itself takes.
        unlock(1, 1);
        GameManager.currentSmashy = 1;
        run("scene Level_1_4");
        LevelManager.instance.forceLose();
        Assert.Equal(0, GameManager.smashyhearts[1]);
        Assert.InRange(GameManager.revive_timer, DateTime.UtcNow.AddMinutes(29), DateTime.UtcNow.AddMinutes(31));
    }

    [Fact]
    public void aRelayDeathKeepsTheSmashyOutOfPlay()
    {
        unlock(1);
        GameManager.currentSmashy = 1;
        // In relay mode, a loss marks the smashy in RELAY_DEAD; the chooser then greys it out and
        // offers no Play.
        LevelManager.RELAY_MODE = true;
        run("scene Level_1_4");
        LevelManager.instance.forceLose();
        Assert.True(LevelManager.RELAY_DEAD[1]);
        ChooseSmashy chooser = open(1);
        Assert.Null(find("Play"));
        Assert.Equal("greyout", chooser.slider.GetChild(1).GetComponent<MeshRenderer>().materials[0].name);
    }
}
