/*
 * Checks the end-of-level tally and the bars it offers. Most tests call clear, which loads a
 * level, ends it with a score, a count of trampolines left and an optional "ace", and waits ten
 * seconds for the tally to finish. They then read the saved stars, high scores, unlocks, coins and
 * achievement progress, the shown texts, and the analytics and Everyplay lines in the captured
 * log. Presses on AdButton, PachinkoButton, WorldBar, CheevoBar and Replay test what each bar
 * does.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class EndLevelTests : Play
{
    [Fact]
    public void theTallyCountsStarsKeepsThemAndOpensTheNextLevel()
    {
        // 3500 with 2 trampolines left is saved as 4500, and "1000 1 ace" below as 1000 + 500 +
        // the 1001 ace bonus = 2501, so each trampoline left adds 500.
        clear("Level_1_4", "3500 2");
        // Level_1_4 sits at world index 0, level index 3, and clearing it unlocks level index 4.
        Assert.Equal(3, GameManager.stars[0, 3]);
        Assert.Equal(3, GameManager.smashystars[0, 0, 3]);
        Assert.Equal(4500, GameManager.highscores[0, 3]);
        Assert.Equal("4500", text("MyScore"));
        Assert.True(GameManager.unlockedlevels[0, 4]);
        Assert.Contains(text("Header"), EndLevelUI.instance.smash3);
        Assert.All(EndLevelUI.instance.stars, star => Assert.Contains("start", star.triggers));
        Assert.Contains("Analytics: BeatLevel {Tries: 1 tries, Level: Lv 1_04, Stars: 3 stars, Smashy: BALL", log.ToString());
        Assert.Equal("BALL", Everyplay.metadata["smashy"]);
        Assert.NotNull(find("Replay"));
        Assert.NotNull(find("AdBar"));
        Assert.Contains("popup", find("NextBar").GetComponent<Animator>().triggers);
        Assert.Equal(new Vector3(0, 4, -1.5f), find("0").transform.position);

        // A weaker second result keeps both the better high score and the 3 stars.
        GameManager.highscores[0, 3] = 9000;
        clear("Level_1_4", "500 1");
        Assert.Equal(9000, GameManager.highscores[0, 3]);
        Assert.Equal(3, GameManager.stars[0, 3]);
    }

    [Theory]
    [InlineData(499, 0)]
    [InlineData(500, 1)]
    [InlineData(1500, 2)]
    [InlineData(2500, 3)]
    public void starsComeAtTheirThresholds(int score, int stars)
    {
        clear("Level_1_4", score + " 1");
        Assert.Equal(stars, EndLevelUI.instance.STARS);
        Assert.Equal(stars, GameManager.stars[0, 3]);
    }

    /// <summary>
    /// A clear with no trampolines left earns CLUTCH +1000 and achievement 3; the ace flag earns
    /// ACE +1001 and achievement 2; both bonuses go into the high score.
    /// </summary>
    [Theory]
    [InlineData("1000 0", 2000, "Clutch", "CLUTCH: +1000", 3)]
    [InlineData("1000 1 ace", 2501, "Ace", "ACE: +1001", 2)]
    public void clutchAndAceBonuses(string result, int points, string label, string bonus, int achievement)
    {
        clear("Level_1_4", result);
        Assert.Equal(points, GameManager.highscores[0, 3]);
        Assert.Equal(bonus, text(label));
        Assert.Equal(1, GameManager.achievements[achievement]);
    }

    [Fact]
    public void aTapSkipsTheTallysPauses()
    {
        // Only 2.5 seconds pass in all, so the tap 1.2 seconds in has to bring the header forward.
        run("scene Level_1_4", "clear 3500 2", "wait 1.2", "tap", "wait 1.3");
        Assert.True(EndLevelUI.instance.header.enabled);
    }

    [Fact]
    public void theAdBarPaysCoinsForAnAd()
    {
        clear("Level_1_4", "3500 2");
        int coins = GameManager.coins;
        // The ad pays 75 coins, records the level in watched_ad, counts achievement 12 and removes
        // its bar.
        run("press AdButton", "wait 1.5");
        Assert.Equal(coins + 75, GameManager.coins);
        Assert.True(GameManager.watched_ad[0, 3]);
        Assert.Equal(1, GameManager.achievements[12]);
        Assert.Null(find("AdBar"));

        clear("Level_1_5", "3500 2");
        // With no ad ready, pressing the ad button must still leave Replay working.
        Advertisement.ready = false;
        run("press AdButton", "wait 1.5", "press Replay");
        Assert.Contains("Everyplay: share replay", log.ToString());
    }

    [Fact]
    public void thePachinkoBarLoadsPachinko()
    {
        GameManager.coins = 60;
        clear("Level_1_1", "1000 1");
        run("press PachinkoButton", "wait 1.2");
        Assert.Equal("pachinko", Application.loadedLevelName);
    }

    /// <summary>
    /// Nineteen levels at 3 stars give 57; clearing the thirtieth with 3 more makes the 60 that
    /// world 2 needs, as the BeatWorld0 line reports.
    /// </summary>
    static void clearWorldOne()
    {
        for (int i = 0; i < 19; i++)
        {
            GameManager.stars[0, i] = 3;
        }
        clear("Level_1_30", "3500 2");
    }

    [Fact]
    public void theWorldBarGoesToTheNewWorld()
    {
        clearWorldOne();
        Assert.True(GameManager.unlockedworlds[1]);
        Assert.Equal("WORLD 2 UNLOCKED!", text("WorldBarText"));
        run("press WorldBar", "wait 0.2");
        Assert.Equal("worlds", Application.loadedLevelName);
        Assert.Equal("World 2", text("Header"));
        Assert.Contains("Analytics: BeatWorld0 {Smashies: 1, WatchedAdsPct: 0, Stars: 60, Coins: 1, AchievementsUnlocked: 0}", log.ToString());
    }

    [Fact]
    public void leavingReportsWhetherTheAdOfferWasWatched()
    {
        clearWorldOne();
        run("press WorldBar");
        Assert.Contains("Analytics: AdPassedWin", log.ToString());
        // last_ad becomes 1 when the ad offer was passed over, and 0 after it was watched.
        Assert.Equal(1, GameManager.last_ad);

        GameManager.achievements[0] = -1;
        GameManager.achievements[2] = -1;
        GameManager.coins = 40;
        clear("Level_1_4", "3500 2");
        run("press AdButton", "wait 2.5", "press PachinkoButton");
        Assert.Contains("Analytics: AdWatchedWin", log.ToString());
        Assert.Equal(0, GameManager.last_ad);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(40, true)]
    public void redeemingAnAchievementPaysOnceAndRemovesOrTurnsItsBar(int coins, bool pachinko)
    {
        // Progress 1 makes achievement 12 redeemable: redeeming pays 25 and sets it to -1, so a
        // second redeem pays nothing. A PachinkoButton exists afterwards only in the 40-coin case.
        GameManager.achievements[12] = 1;
        GameManager.coins = coins;
        clear("Level_1_4", "3500 2");
        Assert.Equal("SPONSORED", text("CheevoTitle"));
        int before = GameManager.coins;
        run("press CheevoBar", "wait 1.5");
        Assert.Equal(before + 25, GameManager.coins);
        Assert.Equal(-1, GameManager.achievements[12]);
        Assert.Null(find("CheevoBar").GetComponent<Button>());
        Assert.Equal(pachinko, find("PachinkoButton") != null);
        Achievements.redeemAchievement();
        Assert.Equal(before + 25, GameManager.coins);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(-1, -1)]
    public void achievementsCountUntilDone(int progress, int after)
    {
        // Clearing a level counts achievement 0 up from 0 to 1; at -1 it is finished and stays
        // there.
        GameManager.achievements[0] = progress;
        clear("Level_1_3", "1000 1");
        Assert.Equal(after, GameManager.achievements[0]);
    }

    [Fact]
    public void theReplayIsShared()
    {
        clear("Level_1_4", "3500 2");
        run("press Replay");
        Assert.Contains("Everyplay: share replay {level_name: 4, stars: 3, flavor: " + text("Header") + ", world: 1, smashy: BALL}", log.ToString());
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 0)]
    public void threeStarsWithTheLevelsChallengeSmashyCountOnceStarIsUnlocked(bool star, int progress)
    {
        // Three stars with smashy 1 on Level_1_1 advance challenge 1 and show its bar only if
        // smashy 7 is unlocked.
        unlock(1);
        GameManager.unlockedsmashies[7] = star;
        GameManager.currentSmashy = 1;
        clear("Level_1_1", "3500 2");
        Assert.Equal(progress, GameManager.activeChallenges[1]);
        Assert.Equal(star, find("ChallengeBar") != null);
    }

    [Fact]
    public void crossing270StarsOpensStarsChallenge()
    {
        // Ninety levels at 3 stars make 270; zeroing [0,3] drops the total to 267, and clearing
        // that level with 3 stars crosses 270 again, which sets challenge 7 to 5.
        for (int i = 0; i < 90; i++)
        {
            GameManager.stars[i / 30, i % 30] = 3;
        }
        GameManager.stars[0, 3] = 0;
        clear("Level_1_4", "3500 2");
        Assert.Equal(5, GameManager.activeChallenges[7]);
    }
}
