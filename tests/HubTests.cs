/*
 * Runs scene 0, the hub, where the player flies into mode balloons, touches the shark, lands on
 * locked red platforms, presses reset buttons and opens the quit prompt. Manager finds the hub's
 * GameSelectManager on each access. ReloadWithPlayed writes the played flags to PlayerPrefsX and
 * rebuilds the hub. SlideTowardTheShark reports which scene is active after a slide, so a test can
 * tell whether the red platforms block the way.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HubTests
{
    static GameSelectManager Manager => Play.Find<GameSelectManager>("GameSelectScreenManager");

    // Marks those modes played and builds the hub again, so that its Start reads them.
    static void ReloadWithPlayed(params int[] indices)
    {
        foreach (int i in indices)
        {
            // Each mode has a key made of the prefix and its index; for example, mode 2 uses
            // "GameHasBeenPlayed2", the key set after loading scene 3.
            PlayerPrefsX.SetBool("GameHasBeenPlayed" + i, true);
        }
        Engine.Load(0);
    }

    // Slides the player along the floor into the shark's cage; returns the scene then loaded.
    static int SlideTowardTheShark(Game game)
    {
        Play.Put("Player", 13, -1);
        // At 3 units per second for 90 steps (1.5 s), the player covers about 4.5 units from x =
        // 13, past the 15.8 where the shark is touched.
        Play.Find<PlayerControl>("Player").velocity = new Vector2(3, 0);
        game.Command("90");
        return SceneManager.GetActiveScene().buildIndex;
    }

    [Fact]
    public void FlyingIntoAModeBalloonAndThenTheLoaderPlaysThatMode()
    {
        var game = Play.Start(0);
        game.Command("10");
        Play.Put("Player", -6, 3.5f);
        // Flapping at (-6, 3.5) enters a mode balloon.
        game.Command("10 SingleFlap");
        Assert.Equal("TRIPPY", Play.Find<Text>("TopScoreText").text);
        Assert.Equal("30%", Play.Find<Text>("RankText").text);
        Assert.NotNull(GameObject.Find("SceneLoadingBalloon1"));
        // Choosing a mode shows its name and percentage, spawns the loading balloon and turns off
        // ModeBalloon3's collider.
        Assert.False(Play.Find<BoxCollider2D>("ModeBalloon3").enabled);

        Play.Put("Player", 0, 8);
        game.Command("1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        // Mode index 2 loads build index 3, so the scene number is the mode index plus one.
        Assert.True(PlayerPrefsX.GetBool("GameHasBeenPlayed2"));
    }

    [Fact]
    public void TouchingTheSharkLoadsSharkAttack()
    {
        var game = Play.Start(0);
        game.Command("10");
        // The shark sits at x = 15.8, and touching it loads build index 9.
        Play.Put("Player", 15.8f, -1);
        game.Command("1");
        Assert.Equal(9, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PlayedModesShowTheirCheckMarksAndTheRedPlatformsStay()
    {
        var game = Play.Start(0);
        ReloadWithPlayed(0, 2);
        game.Command("300");
        // Only modes 0 and 2 show check marks.
        Assert.Equal(new[] { true, false, true, false, false, false, false, false }, Manager.checkMarkSprites.Select(s => s.enabled));
        Assert.All(Manager.redPlatforms, p => Assert.True(p.GetComponent<BoxCollider2D>().enabled));
        Assert.False(Play.Find<SpriteRenderer>("flapOutline").enabled);
        // The red platforms still block the cage, so the hub stays loaded.
        Assert.Equal(0, SlideTowardTheShark(game));
    }

    [Fact]
    public void OnceEveryModeIsPlayedTheRedPlatformsGoOneBySecondThenTheOutlineShows()
    {
        var game = Play.Start(0);
        ReloadWithPlayed(0, 1, 2, 3, 4, 5, 6, 7);
        game.Command("61");
        // After 61 steps only the first red platform has vanished, one per second.
        Assert.Equal(new[] { false, true, true }, Manager.redPlatforms.Select(p => p.GetComponent<SpriteRenderer>().enabled));
        Assert.False(Play.Find<SpriteRenderer>("flapOutline").enabled);
        game.Command("130");
        Assert.All(Manager.redPlatforms, p => Assert.False(p.GetComponent<BoxCollider2D>().enabled));
        Assert.True(Play.Find<SpriteRenderer>("flapOutline").enabled);
        // With the platforms gone, the slide reaches the shark and loads scene 9.
        Assert.Equal(9, SlideTowardTheShark(game));
    }

    [Fact]
    public void LandingOnALockedRedPlatformSaysLocked()
    {
        var game = Play.Start(0);
        game.Command("10");
        // (17, 1.8) is above a red platform, and the player lands on it.
        Play.Put("Player", 17, 1.8f);
        game.Command("2");
        Assert.Equal("Locked...", Play.Find<Text>("TopScoreText").text);
        Assert.Equal("??", Play.Find<Text>("RankText").text);
        Assert.True(Play.Find<PlayerControl>("Player").onTopOfPlatform);
    }

    [Fact]
    public void ThreeResetButtonsWipeProgressAndSetEveryHighScoreTo25000()
    {
        var game = Play.Start(0);
        PlayerPrefs.SetInt("HighScore1", 40000);
        ReloadWithPlayed(0, 1, 2, 3, 4, 5, 6, 7);
        // Two of the three buttons held for 5 steps reset nothing.
        game.Command("5 Reset1 Reset2");
        Assert.True(PlayerPrefsX.GetBool("GameHasBeenPlayed7"));
        game.Command("1 Reset1 Reset2 Reset3");
        Assert.All(Enumerable.Range(0, 8), i => Assert.False(PlayerPrefsX.GetBool("GameHasBeenPlayed" + i)));
        // All three buttons together clear the eight played flags and set HighScore0 through
        // HighScore9 to 25000, overwriting the stored 40000.
        Assert.All(Enumerable.Range(0, 10), i => Assert.Equal(25000, PlayerPrefs.GetInt("HighScore" + i)));
        game.Command("1");
        Assert.All(Manager.checkMarkSprites, s => Assert.False(s.enabled));
    }

    [Fact]
    public void AResetDuringTheRemovalLetsItGoOn()
    {
        var game = Play.Start(0);
        ReloadWithPlayed(0, 1, 2, 3, 4, 5, 6, 7);
        game.Command("61");
        Manager.ResetGame();
        // A reset during removal shows the first platform again but leaves destroyRedPlats true,
        // so the removal carries on.
        Assert.True(Manager.redPlatforms[0].GetComponent<SpriteRenderer>().enabled);
        Assert.True(Manager.destroyRedPlats);
        game.Command("180");
        Assert.True(Play.Find<SpriteRenderer>("flapOutline").enabled);

        // Once removal has finished, a reset clears the flag and hides the outline again.
        Manager.ResetGame();
        Assert.False(Manager.destroyRedPlats);
        Assert.False(Play.Find<SpriteRenderer>("flapOutline").enabled);
    }

    [Fact]
    public void IdleForResetTimerOGReloadsTheHub()
    {
        var output = new StringWriter();
        var game = Play.Start(0, output);
        game.Command("3590");
        // The SingleFlap input restarts the idle count, so the first 3590 steps do not reload.
        game.Command("5 SingleFlap");
        game.Command("3590");
        Assert.Single(output.ToString().Split('\n'), l => l == "scene 0 loaded");
        game.Command("20");
        // The reload comes between 3591 and 3610 idle steps, about a minute.
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "scene 0 loaded"));
    }

    [Theory]
    [InlineData("", "Pause", "Quit?\nESC: Not Yet\nJ: Right now")]
    [InlineData("Xbox One Controller", "PauseX", "Quit?\nStart: Not Yet\nA: Right now")]
    [InlineData("Wireless Controller", "Pause", "Quit?\nOptions: Not Yet\nX: Right now")]
    public void PauseShowsTheQuitPromptForTheDeviceAndClosesAgain(string pad, string pause, string prompt)
    {
        var game = Play.Start(0);
        game.Command("pad " + pad);
        // 130 steps let the device check settle before pausing.
        game.Command("130");
        game.Command("1 " + pause);
        game.Command("60");
        Text text = Play.Find<Text>("GameOverText");
        Assert.True(text.enabled);
        Assert.Equal(prompt, text.text);
        Assert.True(Play.Find<Image>("PauseImage").enabled);

        game.Command("1 " + pause);
        // Pausing again closes the prompt within 100 steps without quitting.
        game.Command("100");
        Assert.False(text.enabled);
        Assert.False(Play.Find<Image>("PauseImage").enabled);
        Assert.False(game.quit);
    }

    [Fact]
    public void SingleFlapWhileTheQuitPromptShowsQuits()
    {
        var game = Play.Start(0);
        game.Command("1 Pause");
        game.Command("60");
        // SingleFlap answers the prompt's "Right now" option.
        game.Command("1 SingleFlap");
        Assert.True(game.quit);
    }
}
