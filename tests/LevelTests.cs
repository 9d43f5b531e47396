/*
 * Checks the in-level interface and level flow. Tests load a level scene, often put a ball in play
 * with choose, and then drive pause, restart, the menu, the chooser button, point popups, the coin
 * and trampoline counters, the button slides and the tutorial through GUIManager and LevelManager.
 * They assert on static state, Time.timeScale and which objects are shown.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void theHudShowsTheLevelAndRelayModeAndFlashesForANewSmashy()
    {
        GameManager.coins = 12;
        // Level_2_5 shows "2-5" and starts with 5 trampolines; without newSmashy, the chooser
        // button does not flash.
        run("scene Level_2_5");
        Assert.Equal("12", text("Coins"));
        Assert.Equal("5", text("TrampolineCount"));
        Assert.Equal("2-5", text("Level"));
        Assert.DoesNotContain("flash", find("SmashyButton").GetComponent<Animator>().triggers);

        // In relay mode, the pause window offers the menu but no restart.
        LevelManager.RELAY_MODE = true;
        GUIManager.newSmashy = true;
        run("scene Level_2_5");
        GUIManager gui = GUIManager.instance;
        Assert.False(gui.pauseRESTART.activeSelf);
        Assert.True(gui.pauseMENU.activeSelf);
        Assert.Contains("flash", find("SmashyButton").GetComponent<Animator>().triggers);
    }

    [Fact]
    public void pauseActsOnlyWhileABallIsInPlay()
    {
        // Before any ball is in play, pausing leaves time running and the pause window closed.
        run("scene Level_1_4", "toggle Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GUIManager.instance.pausewindow.activeSelf);

        // This second toggle turns the pause toggle back off; the toggle fires only on a change,
        // so the next toggle, once a ball is in play, must be the one that switches it on.
        run("toggle Pause");
        choose();
        run("toggle Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(LevelManager.instance.active);
        Assert.NotNull(find("PauseWindow"));
        run("toggle Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(LevelManager.instance.active);
        Assert.Null(find("PauseWindow"));
    }

    [Fact]
    public void restartLosesTheLevelAndLoadsItAgain()
    {
        unlock(1);
        GameManager.currentSmashy = 1;
        run("scene Level_1_4");
        LevelManager first = LevelManager.instance;
        choose();
        // Restart resumes time, costs smashy 1 a heart (3 to 2) and marks a recent death; 1.2
        // seconds later the same level is loaded with a new LevelManager.
        run("toggle Pause", "press Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, GameManager.smashyhearts[1]);
        Assert.True(ChooseSmashy.recentdeath);
        run("wait 1.2");
        Assert.NotSame(first, LevelManager.instance);
        Assert.Equal("Level_1_4", Application.loadedLevelName);
    }

    [Fact]
    public void menuLeavesRelayModeSavesAndLoadsTheMenu()
    {
        LevelManager.RELAY_MODE = true;
        run("scene Level_1_4");
        LevelManager.RELAY_DEAD[3] = true;
        GameManager.coins = 7;
        // Leaving by the menu clears relay mode and RELAY_DEAD and saves the game, so the 7 coins
        // survive Load.
        run("press MenuButton");
        Assert.False(LevelManager.RELAY_MODE);
        Assert.False(LevelManager.RELAY_DEAD[3]);
        Assert.Equal("menu", Application.loadedLevelName);
        GameManager.Load();
        Assert.Equal(7, GameManager.coins);
    }

    [Fact]
    public void theSmashyButtonOpensOneChooserRemovesBallsAndSlidesTheButtonsOut()
    {
        run("scene Level_1_4");
        choose();
        Assert.Single(GameObject.FindGameObjectsWithTag("circle"));
        // Two quick presses still open a single chooser, and the ball in play is removed.
        run("wait 1", "press SmashyButton", "press SmashyButton", "wait 1");
        Assert.Single(Object.FindObjectsOfType<ChooseSmashy>());
        Assert.Empty(GameObject.FindGameObjectsWithTag("circle"));
        Assert.True(find("SmashyButton").GetComponent<RectTransform>().anchoredPosition.x >= 4.5f);
        Assert.True(find("MenuButton").GetComponent<RectTransform>().anchoredPosition.x <= -4.5f);
    }

    [Fact]
    public void pointPopupsArePooledAndCleared()
    {
        run("scene Level_1_4");
        GUIManager gui = GUIManager.instance;
        // The head of the queue is the first popup, 300, whose text is 39 points, in the
        // multiplier colour, at z -1.
        gui.spawnPoints(new Vector3(1, 2, 0), 300);
        gui.spawnPoints(Vector3.zero, 100);
        Text first = gui.pointQueue.Peek().transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("300", first.text);
        Assert.Equal(39, first.fontSize);
        Assert.Equal(GameplayManager.instance.multiplierColor, first.color);
        Assert.Equal(-1f, gui.pointQueue.Peek().transform.position.z);

        // Switching its text off frees that popup, so the next spawn reuses it: the queue stays at
        // 2 and the text becomes 100.
        gui.pointQueue.Peek().transform.GetChild(0).gameObject.SetActive(false);
        gui.spawnPoints(Vector3.zero, 100);
        Assert.Equal(2, gui.pointQueue.Count);
        Assert.Equal("100", first.text);

        // killPointQueue needs 0.1 seconds to empty the queue and destroy every popup text.
        gui.killPointQueue();
        run("wait 0.1");
        Assert.Empty(gui.pointQueue);
        Assert.DoesNotContain(Object.FindObjectsOfType<Text>(), t => t.name == "Text");
    }

    [Fact]
    public void coinsAndTheTrampolineCounterFollowThePlay()
    {
        run("scene Level_1_4");
        GUIManager gui = GUIManager.instance;
        // addCoin() adds 1, so starting from 0 the count is 1 + 10 - 4 = 7.
        gui.addCoin();
        gui.addCoin(10);
        gui.subtractCoin(4);
        Assert.Equal(7, GameManager.coins);
        Assert.Equal("7", text("Coins"));

        // The counter still shows 5 right after notifyTrampoline and changes to 1 only after half
        // a second, in translucent red; the animator gets pulse and then notice.
        GameplayManager.instance.trampolinesLeft = 1;
        gui.updateTrampolines();
        gui.notifyTrampoline();
        Assert.Equal("5", text("TrampolineCount"));
        run("wait 0.5");
        Assert.Equal("1", text("TrampolineCount"));
        Assert.Equal(new Color(1, 0.1f, 0.1f, 0.6f), gui.trampolines.color);
        Assert.Equal(new[] { "pulse", "notice" }, gui.tramanim.triggers.ToArray());
    }

    [Fact]
    public void buttonsSlideOutInAndAway()
    {
        run("scene Level_1_4");
        GUIManager gui = GUIManager.instance;
        // fadeOut slides the chooser button to about 4.5 and fadeIn brings it back to about 2.3,
        // each within a second; fadeOutAndDie removes both buttons.
        gui.fadeOut();
        run("wait 1");
        Assert.Equal(4.5f, gui.chooseSmashyButton.GetComponent<RectTransform>().anchoredPosition.x, 0.4f);
        gui.fadeIn();
        run("wait 1");
        Assert.Equal(2.3f, gui.chooseSmashyButton.GetComponent<RectTransform>().anchoredPosition.x, 0.3f);
        gui.fadeOutAndDie();
        run("wait 1");
        Assert.Null(find("SmashyButton"));
        Assert.Null(find("MenuButton"));
    }

    [Fact]
    public void theTutorialShowsOnWorldOnesFirstLevelsUntilSeen()
    {
        // On Level_1_2, the second tutorial appears 1.5 seconds into play and holds the level
        // inactive until it is closed. Closing records tutorials[1], so the next visit skips it.
        run("scene Level_1_2");
        choose();
        run("wait 1.5");
        Assert.NotNull(find("Tutorial2"));
        Assert.Null(find("Tutorial1"));
        Assert.False(LevelManager.instance.active);
        run("press CloseTutorial");
        Assert.True(GameManager.tutorials[1]);
        Assert.True(LevelManager.instance.active);
        Assert.False(GUIManager.smashymenu);

        run("scene Level_1_2");
        choose();
        run("wait 1.5");
        Assert.Null(find("TutorialWindow"));
        Assert.True(LevelManager.instance.active);
    }
}
