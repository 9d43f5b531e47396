/*
 * Keeps a fixed table of achievements and tracks each one's progress in GameManager.achievements
 * by its id. Progress grows through addToAchievement, through addToAchievementGroup for each entry
 * of a group, or through checkCoinAchievement. showAchievement finds the first achievement at its
 * goal, and redeemAchievement pays it, marks it -1 and saves. Each entry point runs Initialize
 * first, either directly or through showAchievement. Initialize builds the table once and keeps
 * the progress array the same length as the table.
 */
using System;

/// <summary>
/// The table of achievements. Progress is GameManager.achievements[id]; a negative value marks an
/// achievement done, once its coins are redeemed.
/// </summary>
public static class Achievements
{
    private const int COINS = 7; // the achievement that follows the coins held

    static Cheevo[] cheevos;

    public static void Initialize()
    {
        if (cheevos == null)
        {
            // Slots are indexed by id, up to 24; ids that are not listed stay null, which is why
            // the loops skip nulls.
            cheevos = new Cheevo[25];
            add(new Cheevo(0, "GETTING STARTED", "Reach level 3", 1, 25, 0));
            // Group 1 holds the four star achievements, so addToAchievementGroup(1, n) moves them
            // together: after 10 stars STARGAZER is at its goal while the other three go on
            // counting.
            add(new Cheevo(1, "STARGAZER", "Earn 10 stars", 10, 25, 1));
            add(new Cheevo(2, "ACE", "Ace a level", 1, 50, 0));
            add(new Cheevo(3, "CLUTCH", "Win with no trampolines left", 1, 50, 0));
            add(new Cheevo(4, "STAR COLLECTOR", "Earn 60 stars", 60, 50, 1));
            add(new Cheevo(5, "SUPERSTAR", "Earn 150 stars", 150, 100, 1));
            add(new Cheevo(6, "ALL STARS", "Earn 270 stars", 270, 200, 1));
            add(new Cheevo(COINS, "PIGGY BANK", "Hold 500 coins", 500, 50, 0));
            add(new Cheevo(12, "SPONSORED", "Watch an ad", 1, 25, 0));
            add(new Cheevo(14, "SUICIDE BALL", "Score 30000 with BALL on world 2 level 21", 1, 100, 0));
            add(new Cheevo(15, "ASPIRATIONAL JOURNEY", "Clear world 1 level 13 with SANDY and four trampolines left", 1, 100, 0));
            add(new Cheevo(16, "DOG DAYS", "Score 20000 with DAIZY on world 1 level 8", 1, 100, 0));
            add(new Cheevo(19, "OVER THE RAINBOW", "Clear world 2 level 5 with RUND's bullying", 1, 100, 0));
            add(new Cheevo(20, "HOPPER", "Bounce BUB across five trampolines on world 1 level 25", 1, 100, 0));
            add(new Cheevo(24, "COIN SPOTTER", "See and bounce 200 coins", 200, 100, 0));
        }

        if (GameManager.achievements.Length != cheevos.Length)
        {
            // Array.Resize keeps the existing progress and pads any new slots with 0.
            Array.Resize(ref GameManager.achievements, cheevos.Length);
        }
    }

    static void add(Cheevo cheevo)
    {
        // A second entry with the same id would replace the first.
        cheevos[cheevo.id] = cheevo;
    }

    public static void addToAchievement(int id, int amount)
    {
        Initialize();
        // a done achievement counts no more
        if (GameManager.achievements[id] >= 0)
        {
            // Progress may pass the goal; showAchievement tests with >=, so an overshoot still
            // counts as reached.
            GameManager.achievements[id] += amount;
        }
    }

    public static void addToAchievementGroup(int group, int amount)
    {
        Initialize();
        foreach (Cheevo cheevo in cheevos)
        {
            if (cheevo != null && cheevo.group == group)
            {
                addToAchievement(cheevo.id, amount);
            }
        }
    }

    public static void checkCoinAchievement()
    {
        Initialize();
        // This only raises the progress: with 300 recorded and 450 coins it becomes 450, and a
        // later drop to 100 coins leaves it at 450.
        if (GameManager.achievements[COINS] >= 0 && GameManager.achievements[COINS] < GameManager.coins)
        {
            GameManager.achievements[COINS] = GameManager.coins;
        }
    }

    /// <summary>
    /// An achievement that reached its goal and is not yet redeemed, or null.
    /// </summary>
    public static Cheevo showAchievement()
    {
        Initialize();
        foreach (Cheevo cheevo in cheevos)
        {
            // Every goal in the table is at least 1, so a redeemed -1 never matches; among reached
            // achievements, the lowest id wins.
            if (cheevo != null && GameManager.achievements[cheevo.id] >= cheevo.goal)
            {
                return cheevo;
            }
        }
        return null;
    }

    /// <summary>
    /// Pays the achievement that showAchievement gives and marks it done.
    /// </summary>
    public static void redeemAchievement()
    {
        Cheevo cheevo = showAchievement();
        if (cheevo != null)
        {
            // Marked -1 before paying, so the next showAchievement moves on to another one; each
            // call pays at most one achievement.
            GameManager.achievements[cheevo.id] = -1;
            // When an interface is in the scene the coins go through it; otherwise they go
            // straight to the total.
            if (GUIManager.instance != null)
            {
                GUIManager.instance.addCoin(cheevo.coins);
            }
            else
            {
                GameManager.addCoins(cheevo.coins);
            }
            GameManager.Save();
        }
    }
}
