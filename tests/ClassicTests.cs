/*
 * Runs scene 1, the scrolling balloon game, through a Game object driven by text commands. Each
 * test starts the scene with Play.Start and advances it with Command strings: a step count,
 * optionally followed by inputs held for those steps. It then checks Player, GM, camera and UI
 * state. The tests treat steps as 60 per second, as the gravity check shows. Many tests teleport
 * the player or write GM fields directly to reach a state quickly, then step once so the scene
 * reacts.
 */
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ClassicTests
{
    /// <summary>
    /// Also used with "Untagged" to reach spawner objects, which carry no tag.
    /// </summary>
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Picks the balloon with the largest x. First throws InvalidOperationException if no balloon
    /// is tagged, so callers step the scene at least once beforehand.
    /// </summary>
    static GameObject Balloon => Tagged("Balloon").OrderByDescending(b => b.transform.position.x).First();

    /// <summary>
    /// Only moves the player onto the target's centre. The overlap is handled on the next Command,
    /// not here.
    /// </summary>
    static void Touch(GameObject target) => Player.transform.position = target.transform.position;

    [Fact]
    public void SingleFlapFlapsOnceAndHeldMultiFlapEveryFlapCD()
    {
        var game = Play.Start(1);
        // Thirty steps are enough for the player to fall onto the start platform.
        game.Command("30");
        Assert.True(Player.onTopOfPlatform);
        game.Command("1 SingleFlap");
        Assert.Equal(6f, Player.velocity.y, 3);
        Assert.Equal("playerInFlight", Player.GetComponent<SpriteRenderer>().sprite.name);
        // Holding SingleFlap for 14 more steps does not flap again, so gravity pulls the initial 6
        // down into the 2 to 4 range instead of resetting it.
        game.Command("14 SingleFlap");
        Assert.InRange(Player.velocity.y, 2f, 4f);

        // A step counts as a flap only when vertical velocity rises, because gravity alone can
        // only lower it.
        int flaps = 0;
        for (int i = 0; i < 34; i++)
        {
            float before = Player.velocity.y;
            game.Command("1 MultiFlap");
            if (Player.velocity.y > before) flaps++;
        }
        // If the first flap lands on the first step, three flaps in 34 steps means a cooldown of
        // 12 to 16 steps: flaps at 0, c and 2c fit below 34, while 3c does not.
        Assert.Equal(3, flaps);
    }

    [Fact]
    public void HorizontalSteersAndFlipsTheSprite()
    {
        var game = Play.Start(1);
        game.Command("30");
        game.Command("1 SingleFlap Horizontal=-1");
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
        // Steering left subtracts speedH from the scroll-carried velocity. For example, a
        // camScrollSpeed of 3 and a speedH of 2 would give 3 - 0.25 - 2 = 0.75.
        Assert.Equal(GM.player.camScrollSpeed - 0.25f - Player.speedH, Player.velocity.x, 3);
        game.Command("1 Horizontal=1");
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void GravityPullsAndAPlatformHoldsThePlayerUp()
    {
        var game = Play.Start(1);
        game.Command("1");
        // After one step from rest, the velocity equals one step of gravity at 60 steps per
        // second.
        Assert.Equal(-Player.gravityDown / 60f, Player.velocity.y, 3);
        game.Command("30");
        Assert.True(Player.onTopOfPlatform);
        Assert.Equal(0f, Player.velocity.y);
        float y = Player.transform.position.y;
        // The landed position must not drift over 30 more steps, proving the platform zeroes both
        // velocity and motion.
        game.Command("30");
        Assert.Equal(y, Player.transform.position.y);
    }

    [Fact]
    public void TheTopOfTheScreenPushesDownAndTheSideCarriesAlong()
    {
        var game = Play.Start(1);
        game.Command("1");
        // A height of 9.6 is near the top edge; the player is pushed downward there rather than
        // killed.
        Player.transform.position = new Vector3(CameraPosition.x, 9.6f, 0);
        game.Command("1");
        Assert.InRange(Player.velocity.y, -2.3f, -2f);
        Assert.False(Player.dead);

        // A point 17.5 units from the camera centre is on the side edge.
        Player.transform.position = new Vector3(CameraPosition.x + 17.5f, 0, 0);
        game.Command("1");
        Assert.Equal(-3.25f, Player.velocity.x, 3);
        game.Command("1");
        // The side push grows by 0.3 per step, from -3.25 to -3.55.
        Assert.Equal(-3.55f, Player.velocity.x, 3);
    }

    [Fact]
    public void TheWingsFlapAndTheCameraScrolls()
    {
        var game = Play.Start(1);
        game.Command("1");
        float x = CameraPosition.x;
        var wings = Play.Find<SpriteRenderer>("Wings");
        game.Command("1 SingleFlap");
        Assert.Equal("wingsFlap", wings.sprite.name);
        game.Command("1");
        // The flap sprite lasts a single step before the rest sprite returns.
        Assert.Equal("wingsRest", wings.sprite.name);
        game.Command("58");
        // Sixty steps pass after x is read (1 + 1 + 58), so the camera moves 3 units per second,
        // or 0.05 per step.
        Assert.Equal(x - 3f, CameraPosition.x, 1);
    }

    [Fact]
    public void ScoreRisesOverTimeAndRankFallsWithIt()
    {
        var game = Play.Start(1);
        game.Command("240");
        // After 240 steps, or four seconds, the time-based score lands between 330 and 400.
        Assert.InRange(GM.score, 330, 400);
        // The score is shown zero-padded to six digits, e.g. 345 becomes "000345".
        Assert.Equal(GM.score.ToString("000000"), Play.Find<Text>("ScoreText").text);
        // Rank 49 is one step below the 50 that a score of 300 still keeps.
        Assert.Equal("49", Play.Find<Text>("RankText").text);
    }

    [Fact]
    public void RankStepsOnceEach300AndNeverBelowOne()
    {
        Play.Start(1);
        // A score of exactly 300 does not lower the rank, so the threshold is strictly above each
        // multiple of 300.
        GM.score = 300;
        GM.RankCheck();
        Assert.Equal(50, GM.rank);
        GM.score = 301;
        GM.RankCheck();
        // A repeated check at an unchanged score must not step again.
        GM.RankCheck();
        Assert.Equal(49, GM.rank);
        GM.score = 100000;
        // A score of 100000 would pass about 333 thresholds, yet the rank stops at 1.
        for (int i = 0; i < 100; i++) GM.RankCheck();
        Assert.Equal(1, GM.rank);
    }

    [Fact]
    public void ABalloonScores300AndPlacesTheNextSpawnerAhead()
    {
        var game = Play.Start(1);
        game.Command("1");
        GameObject balloon = Balloon;
        float x = balloon.transform.position.x;
        int score = GM.score;
        Touch(balloon);
        game.Command("1");
        // The allowed 10 extra points cover the time-based score earned during the same step.
        Assert.InRange(GM.score - score, 300, 310);
        Assert.Equal(1, GM.consecutiveBalloons);
        Assert.Equal("balloonPop", balloon.GetComponent<SpriteRenderer>().sprite.name);
        // The next spawner sits 130.51 to 138.51 units toward negative x, the direction the camera
        // scrolls.
        Assert.Contains(Tagged("Untagged"), g => g.name == "BalloonSpawner" && g.transform.position.x <= x - 130.51f && g.transform.position.x >= x - 138.51f);
        game.Command("30");
        // Unity's overloaded == makes a destroyed object compare equal to null, so this checks
        // that the popped balloon was removed within 30 steps.
        Assert.True(balloon == null);
    }

    [Fact]
    public void ABubbleScores500AndFreezesTheScrollUntilTheFreezeEnds()
    {
        var game = Play.Start(1);
        game.Command("1");
        // Reaching this point makes the bubble spawner release its bubble, as LevelTests checks.
        Player.transform.position = new Vector3(-30, 4, 0);
        game.Command("1");
        var bubble = GameObject.Find("Bubble");
        Touch(bubble);
        int score = GM.score;
        game.Command("1");
        Assert.InRange(GM.score - score, 500, 510);
        Assert.True(GM.freeze);
        Player.transform.position = new Vector3(0, -0.5f, 0);
        float x = CameraPosition.x;
        game.Command("60");
        // While frozen, 60 steps leave the camera exactly in place.
        Assert.Equal(x, CameraPosition.x);
        game.Command("31");
        Assert.False(GM.freeze);
        // After 31 more steps (91 in all), the freeze is over and scrolling resumes, so the freeze
        // ends between steps 61 and 91.
        Assert.NotEqual(x, CameraPosition.x);
        game.Command("1");
        Player.transform.position = new Vector3(-30, 4, 0);
        game.Command("1");
        // Revisiting the spawn point does not release a second bubble.
        Assert.Null(GameObject.Find("Bubble"));
    }

    [Fact]
    public void ARedBalloonScores800AndLeavesTheStreak()
    {
        var game = Play.Start(1);
        game.Command("1");
        GameObject balloon = Balloon;
        // Setting worthMore makes this balloon score 800.
        balloon.GetComponent<GreenBalloonControl>().worthMore = true;
        int score = GM.score;
        Touch(balloon);
        game.Command("1");
        Assert.InRange(GM.score - score, 800, 810);
        // A worthMore pop resets the streak to 0 instead of extending it.
        Assert.Equal(0, GM.consecutiveBalloons);
    }

    [Fact]
    public void TheTopScoreFollowsAHigherScore()
    {
        var game = Play.Start(1);
        game.Command("1");
        // 24995 is below the 25000 floor that the top score starts at.
        GM.score = 24995;
        game.Command("6");
        // Six steps add 10 points, and once the score passes the floor, the top score text follows
        // it: 25005.
        Assert.Equal("025005", Play.Find<Text>("TopScoreText").text);
    }

    [Fact]
    public void ASparkKillsThenThePlayerFallsToTheBottomAndTheGameIsOver()
    {
        var game = Play.Start(1);
        game.Command("1");
        // Above the start platform, just inside the trailing side, which scrolls on while the player falls.
        GameObject.Find("Main Camera").transform.position = new Vector3(-17.4f, 0, -10);
        // The first spark is moved onto the player so the next step registers the hit.
        GameObject spark = Tagged("Spark").First();
        spark.transform.position = Player.transform.position;
        game.Command("1");
        Assert.True(Player.dead);
        Assert.True(Player.electroSFX.isPlaying);
        // 150 steps give the dead player time to fall past the bottom, which ends the game.
        game.Command("150");
        Assert.True(GM.gameOver);
        Assert.Equal("GAME OVER", Play.Find<Text>("GameOverText").text);
        Assert.True(Play.Find<Text>("GameOverText").enabled);
    }

    [Fact]
    public void LavaKillsWithASizzle()
    {
        var game = Play.Start(1);
        game.Command("1");
        Player.transform.position = GameObject.Find("Lava").transform.position;
        game.Command("1");
        Assert.True(Player.dead);
        // "One shot audio" is the object created by AudioSource.PlayClipAtPoint; a spatialBlend of
        // 0 means the sizzle plays fully 2D.
        Assert.Equal(0, GameObject.Find("One shot audio").GetComponent<AudioSource>().spatialBlend);
    }

    [Theory]
    [InlineData("", "Pause", "Press ESC to Restart")]
    [InlineData("Xbox One Controller", "PauseX", "Press Start to Restart")]
    [InlineData("Wireless Controller", "Pause", "Press Options to Restart")]
    public void TheBottomEndsTheGameAndPauseRestartsSavingTheHighScore(string pad, string pause, string prompt)
    {
        var output = new StringWriter();
        var game = Play.Start(1, output);
        // Sets the reported controller name before the game runs.
        game.Command("pad " + pad);
        game.Command("1");
        // Setting both values to 30000 makes the high score the one to save.
        GM.score = GM.highScore = 30000;
        // y = -10 is below the bottom, so two steps end the game.
        Player.transform.position = new Vector3(CameraPosition.x, -10, 0);
        game.Command("2");
        Assert.True(GM.gameOver);
        Assert.True(Player.dead);
        Assert.Equal(prompt, Play.Find<Text>("GameOverRestart").text);
        Assert.True(Play.Find<Text>("GameOverRestart").enabled);

        // Pausing after game over restarts the scene. The output then holds "scene 1 loaded"
        // twice, once for the start and once for the restart.
        game.Command("1 " + pause);
        Assert.Equal(30000, PlayerPrefs.GetInt("HighScore1"));
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "scene 1 loaded"));

        // A fresh Game on scene 1 reads the saved value back into the top score.
        new Game(1, TextWriter.Null).Command("1");
        Assert.Equal("030000", Play.Find<Text>("TopScoreText").text);
    }

    [Fact]
    public void TheHighScoreHasAFloorOnlyRisesWhenSavedAndClearPPResetsIt()
    {
        var game = Play.Start(1);
        PlayerPrefs.SetInt("HighScore1", 20000);
        // The reload makes the game read the stored 20000, which the 25000 floor then overrides in
        // the display.
        Engine.Load(1);
        game.Command("1");
        Assert.Equal("025000", Play.Find<Text>("TopScoreText").text);

        PlayerPrefs.SetInt("HighScore1", 40000);
        GM.highScore = 30000;
        // SetHighScore keeps the stored 40000 rather than lowering it to 30000.
        GM.SetHighScore();
        Assert.Equal(40000, PlayerPrefs.GetInt("HighScore1"));

        Engine.Load(1);
        // clearPP is set before any step runs, so the reset happens on the following step.
        Play.Find<GameManager>("GameManager").clearPP = true;
        game.Command("1");
        // Clearing stores the 25000 floor rather than 0.
        Assert.Equal(25000, PlayerPrefs.GetInt("HighScore1"));
        Assert.Equal("025000", Play.Find<Text>("TopScoreText").text);
    }

    [Fact]
    public void TwentyBalloonsInARowFreezeAndTurnEveryBalloonRed()
    {
        var game = Play.Start(1);
        game.Command("1");
        // One more pop turns a streak of 19 into exactly 20.
        GM.consecutiveBalloons = 19;
        // The balloons are captured before the pop, so the popped one is included in the colour
        // checks.
        GameObject[] balloons = Tagged("Balloon");
        Touch(Balloon);
        game.Command("1");
        Assert.True(GM.freeze);
        Assert.Equal(0, GM.consecutiveBalloons);
        Assert.All(balloons, b => Assert.Equal(GM.specialRedBalloonColor, b.GetComponent<SpriteRenderer>().color));
        Assert.All(balloons, b => Assert.True(b.GetComponent<GreenBalloonControl>().worthMore));
        float y = Tagged("Spark").First().transform.position.y;
        game.Command("60");
        // Sparks must not move during the freeze.
        Assert.Equal(y, Tagged("Spark").First().transform.position.y);
        // The freeze ends within 91 steps, matching the bubble freeze.
        game.Command("31");
        Assert.False(GM.freeze);
    }

    [Fact]
    public void OnlyAStreakOfExactlyTwentyFreezes()
    {
        var game = Play.Start(1);
        game.Command("1");
        GM.consecutiveBalloons = 21;
        game.Command("1");
        Assert.False(GM.freeze);
        // A streak already past 20 neither freezes nor resets, so only the step that reaches
        // exactly 20 triggers it.
        Assert.Equal(21, GM.consecutiveBalloons);
    }

    [Fact]
    public void AnEscapedBalloonBreaksTheStreak()
    {
        var game = Play.Start(1);
        game.Command("1");
        GM.consecutiveBalloons = 5;
        GameObject balloon = Balloon;
        // Moving a balloon onto the SparkDestroy object stands for a balloon leaving unpopped.
        balloon.transform.position = GameObject.Find("SparkDestroy").transform.position;
        game.Command("1");
        Assert.Equal(0, GM.consecutiveBalloons);
        Assert.True(balloon == null);
    }

    [Fact]
    public void PauseParksThePlayerAndCameraAndPauseAgainPutsThemBack()
    {
        var game = Play.Start(1);
        game.Command("30");
        Vector3 player = Player.transform.position, camera = CameraPosition;
        game.Command("1 Pause");
        // The extra step lets pause take effect before positions are read.
        game.Command("1");
        Assert.True(GM.paused);
        Assert.Equal(500f, Player.transform.position.x);
        // The parked player still falls under one step of gravity, so y sits just under 500.
        Assert.InRange(Player.transform.position.y, 499.9f, 500f);
        Assert.Equal(new Vector3(500, 500, -10), CameraPosition);
        game.Command("1 Pause");
        Assert.False(GM.paused);
        // On resume, the player returns 0.03 to 0.05 above the stored height.
        Assert.InRange(Player.transform.position.y, player.y + 0.03f, player.y + 0.05f);
        // The camera comes back within 0.1 toward negative x of where it was.
        Assert.InRange(CameraPosition.x, camera.x - 0.1f, camera.x);
    }

    [Fact]
    public void TheResumeBalloonResumesAndTheQuitBalloonQuits()
    {
        var game = Play.Start(1);
        game.Command("30");
        game.Command("1 Pause");
        game.Command("10");
        // After pause, holding MultiFlap left for 60 steps carries the player into the resume
        // balloon.
        game.Command("60 MultiFlap Horizontal=-1");
        Assert.False(GM.paused);

        game = Play.Start(1);
        game.Command("30");
        game.Command("1 Pause");
        game.Command("10");
        // Flying right instead reaches the quit balloon.
        game.Command("60 MultiFlap Horizontal=1");
        Assert.True(game.quit);
    }

    [Fact]
    public void AChangeOfDeviceShowsTheNotificationPanelWhichFadesAndHides()
    {
        var game = Play.Start(1);
        var panel = Play.Find<PanelFadeAndDie>("ControllerNotificationPanel");
        game.Command("pad ,");
        // 130 steps let the device check settle on keyboard with the panel hidden.
        game.Command("130");
        Assert.True(GM.keyboard);
        Assert.False(panel.thisPanel.enabled);

        game.Command("pad Xbox One Controller");
        game.Command("120");
        Assert.True(GM.xboxController);
        // The Xbox pad sets xBoxX to "X"; other devices leave it "".
        Assert.Equal("X", Player.xBoxX);
        Assert.True(panel.thisPanel.enabled);
        Assert.Equal("Controller Connected:\nXBox", panel.panelText.text);
        game.Command("100");
        // After another 100 steps, both the panel and its text have faded out and are disabled.
        Assert.False(panel.thisPanel.enabled);
        Assert.False(panel.panelText.enabled);

        game.Command("pad Wireless Controller");
        game.Command("120");
        Assert.True(GM.playstationController);
        Assert.Equal("", Player.xBoxX);
        Assert.Equal("Controller Connected:\nPS4", panel.panelText.text);

        game.Command("pad");
        game.Command("120 MultiFlap");
        // With MultiFlap held for 120 steps, the PlayStation pad is still reported. Only after 130
        // more does the game fall back to keyboard.
        Assert.True(GM.playstationController);
        game.Command("130");
        Assert.True(GM.keyboard);
        Assert.Equal("Controller Disconnected\nUse Keyboard", panel.panelText.text);
    }

    [Fact]
    public void BalloonSpawnersPlaceABalloonAtARandomHeightInView()
    {
        var game = Play.Start(1);
        game.Command("1");
        var spawners = Tagged("Untagged").Where(g => g.name == "BalloonSpawner").ToList();
        // The scene holds nine spawners, and each owns exactly one balloon at its own x.
        Assert.Equal(9, spawners.Count);
        Assert.All(spawners, s => Assert.Single(Tagged("Balloon"), b => b.transform.position.x == s.transform.position.x));
        // Balloon heights fall within the view, between -7 and 8.
        Assert.All(Tagged("Balloon"), b => Assert.InRange(b.transform.position.y, -7f, 8f));
    }

    [Fact]
    public void SparkZonesKeepTheirSparksWhichBounceAndAreReplacedWhenTheyLeave()
    {
        var game = Play.Start(1);
        game.Command("5");
        var zone = GameObject.Find("SparkZone").GetComponent<SpawnSparks>();
        Assert.Equal(4, zone.numOfStarsOnScreen);
        var spark = zone.GetComponentInChildren<SparkBehavior>();
        // A height of 9.9 is past the top bound, so the upward spark must flip its vertical speed.
        spark.transform.position = new Vector3(CameraPosition.x, 9.9f, 0);
        spark.vertSpeed = 2;
        game.Command("1");
        Assert.Equal(-2f, spark.vertSpeed);

        // This point lies outside the zone, so the spark is destroyed on the next step.
        spark.transform.position = new Vector3(-45, 13, 0);
        game.Command("1");
        Assert.True(spark == null);
        // One more step lets the zone spawn a replacement, bringing its child sparks back to 4.
        game.Command("1");
        Assert.Equal(4, zone.numOfStarsOnScreen);
        Assert.Equal(4, Tagged("Spark").Count(s => s.transform.parent == zone.transform));
    }
}
