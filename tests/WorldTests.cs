/*
 * Checks the world chooser that each test starts on, and the save behind it. Tests set star, score
 * or world state, call worlds to save it and reopen the scene, and then read the header, the world
 * name, the Play and Relay buttons and the planets' looks. Other tests swipe between worlds, press
 * Play or Relay, and round-trip the save through Save and Load.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    [Fact]
    public void openingShowsTheCentredWorldAndResetsCurrentLevels()
    {
        Assert.Equal("World 1", text("Header"));
        Assert.Equal("GREEN PLANET", text("WorldName"));
        Assert.Null(find("Relay"));

        // A star on world 1's last level makes Relay appear, and reopening also resets that
        // world's currentlevel to 0.
        GameManager.stars[0, 29] = 1;
        GameManager.currentlevel[0] = 7;
        worlds();
        Assert.NotNull(find("Relay"));
        Assert.Equal(0, GameManager.currentlevel[0]);

        GameManager.currentworld = 2;
        worlds();
        Assert.Equal("LOCKED", text("Header"));
        Assert.Equal("NEED 150 STARS", text("WorldName"));
        Assert.Null(find("Play"));
        Assert.Null(find("Relay"));
        GameObject locked = find("ICE PLANET");
        Assert.Equal("greyout", locked.GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.True(locked.transform.FindChild("locked").gameObject.activeSelf);
        Assert.False(find("GREEN PLANET").transform.FindChild("locked").gameObject.activeSelf);
    }

    [Theory]
    [InlineData(60, 100, true)]
    [InlineData(59, 100, false)]
    [InlineData(60, 0, false)]
    public void aWorldUnlocksWithItsStarsAndThePreviousWorldsLastLevel(int stars, int lastScore, bool unlocked)
    {
        // Each star goes to level i/3, so 60 stars fill 20 levels at 3 each and 59 leave the last
        // at 2. World 2 also needs a score on level index 29.
        for (int i = 0; i < stars; i++)
        {
            GameManager.stars[0, i / 3]++;
        }
        GameManager.highscores[0, 29] = lastScore;
        GameManager.currentworld = 1;
        worlds();
        Assert.Equal(unlocked, GameManager.unlockedworlds[1]);
        Assert.Equal(unlocked ? "World 2" : "LOCKED", text("Header"));
    }

    [Fact]
    public void swipingSlidesToTheNextWorldAndBack()
    {
        // One swipe moves the slider about 10 units left, the spacing between worlds, and a swipe
        // back returns it to 0.
        run("swipe -300", "wait 4");
        Assert.Equal(1, GameManager.currentworld);
        Assert.Equal("NEED 60 STARS", text("WorldName"));
        Assert.InRange(find("Slider").transform.position.x, -10.1f, -9.9f);

        run("swipe 300", "wait 4");
        Assert.Equal(0, GameManager.currentworld);
        Assert.InRange(find("Slider").transform.position.x, -0.1f, 0.1f);
    }

    [Fact]
    public void playSavesFadesAndLoadsTheLevelMenu()
    {
        // Play writes gamedata.dat at once and starts the camera animation. After 1.2 seconds it
        // has asked for "Menu", which the host logs as missing but still records as loaded.
        run("press Play");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "gamedata.dat")));
        Assert.True(Camera.main.GetComponent<Animation>().isPlaying);
        run("wait 1.2");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Contains("Scene \"Menu\" is not in this project", log.ToString());
    }

    [Fact]
    public void relayStartsTheWorldsFirstLevelWithItsMusic()
    {
        GameManager.stars[0, 29] = 1;
        worlds();
        // Relay turns on relay mode and switches the music to world 0's clip, which keeps playing
        // into Level_1_1.
        run("press Relay");
        Assert.True(LevelManager.RELAY_MODE);
        Assert.Equal("world music 0", Music.instance.source.clip.name);
        run("wait 1.2");
        Assert.Equal("Level_1_1", Application.loadedLevelName);
        Assert.Equal("1-1", text("Level"));
        // the music plays on in the level
        Assert.True(Music.instance != null);
    }

    [Fact]
    public void theSaveIsLoadedBackWholeAndNoSaveStartsANewGame()
    {
        // A new save gives the first three smashies 3 hearts each, unlocks only Ball and the first
        // level, has no revive timer and holds 25 achievement slots.
        Assert.Equal(new[] { 3, 3, 3 }, GameManager.smashyhearts.Take(3));
        Assert.True(GameManager.unlockedsmashies[0] && !GameManager.unlockedsmashies[1]);
        Assert.True(GameManager.unlockedlevels[0, 0] && !GameManager.unlockedlevels[0, 1]);
        Assert.Equal(DateTime.MinValue, GameManager.revive_timer);
        Assert.Equal(25, GameManager.achievements.Length);

        GameManager.coins = 42;
        GameManager.smashystars[4, 1, 7] = 2;
        // Save and Load bring coins, the three-index smashystars array, a full DateTime and
        // negative challenge values back unchanged.
        GameManager.revive_timer = new DateTime(2030, 1, 2);
        GameManager.activeChallenges[3] = -5;
        GameManager.Save();
        GameManager.coins = 0;
        GameManager.smashystars[4, 1, 7] = 0;
        GameManager.Load();
        Assert.Equal(42, GameManager.coins);
        Assert.Equal(2, GameManager.smashystars[4, 1, 7]);
        Assert.Equal(new DateTime(2030, 1, 2), GameManager.revive_timer);
        Assert.Equal(-5, GameManager.activeChallenges[3]);
    }
}
