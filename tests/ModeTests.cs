/*
 * Drives several play scenes and checks each level's special rule frame by frame. Every test
 * starts its scene fresh by build index and advances it with game.Command. A number in the command
 * is a count of frames at 60 per second, and words such as SingleFlap, MultiFlap, Horizontal=1 or
 * Pause add input. Contacts are forced by setting transform positions or velocities directly.
 * Assertions read live objects found by name or tag, plus GameManager state through GM, so an
 * object the game has destroyed compares equal to null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

public class ModeTests
{
    /// <summary>
    /// Picks the balloon closest to x = 0 by absolute x; First throws if no object carries the tag.
    /// </summary>
    static GameObject NearestBalloon => GameObject.FindGameObjectsWithTag("Balloon").OrderBy(b => Mathf.Abs(b.transform.position.x)).First();

    /// <summary>
    /// Returns whichever spark the tag search lists first, so tests only move it to where they need
    /// it and never rely on which one it is.
    /// </summary>
    static GameObject Spark => GameObject.FindGameObjectsWithTag("Spark").First();

    [Fact]
    public void ElectricAveEnergyDrainsOnTheMeterToGameOver()
    {
        var game = Play.Start(5);
        // After 60 frames (1 s) the meter must read 4, so energy starts near 5 s; 241 more frames
        // make 301 in all, just past 5 s, which must end the game.
        game.Command("60");
        Assert.Equal(4f, Play.Find<Slider>("EnergyMeter").value, 1);
        Assert.False(GM.gameOver);
        game.Command("241");
        Assert.True(GM.gameOver);
    }

    [Fact]
    public void ElectricAveSparkTouchedBecomesEnergyThatReachesTheMeterAndAddsASecond()
    {
        var game = Play.Start(5);
        game.Command("60");
        GameObject spark = Spark;
        // Within reach before the first 5 s of energy run out.
        Assert.True(spark.transform.position.x > Player.transform.position.x - 3.25f * 4);
        // Teleporting the spark onto the player forces the touch on the next frame instead of
        // waiting for it to arrive.
        spark.transform.position = Player.transform.position;
        game.Command("1");
        Assert.True(spark == null);
        Assert.False(Player.dead);
        // The touched spark must turn into a SparkEnergy object parented to the meter, and it must
        // not kill the player.
        var energy = GameObject.Find("SparkEnergy");
        Assert.Equal("EnergyMeter", energy.transform.parent.name);
        float before = GM.energyTimer;
        game.Command("59");
        Assert.True(energy == null);
        // Over 59 frames the timer drains 59/60 s and the arrived energy adds 1 s; e.g. from 3.95
        // it ends at 3.95 + 1 - 0.983 = 3.967, compared to two decimals.
        Assert.Equal(before + 1 - 59 / 60f, GM.energyTimer, 2);
    }

    [Fact]
    public void TrippyAPoppedBalloonTurnsOnARandomCameraEffectAndTheReverb()
    {
        var game = Play.Start(3);
        game.Command("1");
        var trippy = Play.Find<TrippyCamControl>("Main Camera");
        // Two effects are listed and all start disabled; popping the nearest balloon must enable
        // exactly one, recorded in orderOfEffects, along with the camera's reverb zone.
        Assert.Equal(2, trippy.effectsList.Count);
        Assert.All(trippy.effectsList, e => Assert.False(((Behaviour)e).enabled));
        Player.transform.position = NearestBalloon.transform.position;
        game.Command("1");
        Assert.True(((Behaviour)Assert.Single(trippy.orderOfEffects)).enabled);
        Assert.True(Play.Find<AudioReverbZone>("Main Camera").enabled);
    }

    [Fact]
    public void TrippyTheOldestEffectGoesOnTheTimerTheTiltResetsWithTheSwingAndTheReverbGoesLast()
    {
        var game = Play.Start(3);
        game.Command("1");
        var trippy = Play.Find<TrippyCamControl>("Main Camera");
        // Calls ApplyRandomEffect until two effects are recorded, capped at 200 calls so the loop
        // cannot run forever.
        for (int i = 0; i < 200 && trippy.orderOfEffects.Count < 2; i++)
        {
            trippy.ApplyRandomEffect();
        }
        // Parking the player at y = 300 keeps it away from the level's objects during the long
        // waits.
        Player.transform.position = new Vector3(0, 300, 0);
        game.Command("90");
        Assert.NotEqual(Quaternion.identity, GameObject.Find("Main Camera").transform.rotation);
        // By 183 frames in total the oldest effect is off, leaving one. 183 more clear both, which
        // disables the swing and vignette and restores identity rotation while reverb stays on. A
        // further 183 frames turn the reverb off last.
        game.Command("93");
        Assert.Single(trippy.orderOfEffects);
        game.Command("183");
        Assert.Empty(trippy.orderOfEffects);
        Assert.False(Play.Find<SwingMeScript>("Main Camera").enabled);
        Assert.False(Play.Find<VignetteAndChromaticAberration>("Main Camera").enabled);
        Assert.Equal(Quaternion.identity, GameObject.Find("Main Camera").transform.rotation);
        Assert.True(Play.Find<AudioReverbZone>("Main Camera").enabled);
        game.Command("183");
        Assert.False(Play.Find<AudioReverbZone>("Main Camera").enabled);
    }

    [Fact]
    public void BalloonLightThePlayersLightShrinksInAFreezeIsRestoredAfterAndABubbleWidensIt()
    {
        var game = Play.Start(8);
        game.Command("1");
        Light light = Player.pointLight;
        Assert.Equal(10f, light.range);
        GM.Freeze(1.5f);
        // Freeze(1.5f) spans 90 frames: 30 frames in, the range has dropped to about 9, and after
        // 92 frames in all it is exactly 10 again.
        game.Command("30");
        Assert.Equal(9f, light.range, 1);
        game.Command("62");
        Assert.Equal(10f, light.range);

        // The player spends a frame at x = -30 before the Bubble is looked up by name; touching it
        // must widen the light to between 49.9 and 50.
        Player.transform.position = new Vector3(-30, 4, 0);
        game.Command("1");
        Player.transform.position = GameObject.Find("Bubble").transform.position;
        game.Command("1");
        Assert.InRange(light.range, 49.9f, 50f);
    }

    [Fact]
    public void BalloonLightATouchedBalloonScoresIsPushedAndBurstsWithAFlareOnASpark()
    {
        var game = Play.Start(8);
        game.Command("5");
        var balloons = GameObject.FindGameObjectsWithTag("Balloon").OrderBy(b => Mathf.Abs(b.transform.position.x)).ToList();
        var pushed = balloons[0].GetComponent<GreenBalloonControl>();
        int score = GM.score;
        Player.transform.position = pushed.transform.position;
        game.Command("1");
        // One touch scores 300 to 310 and starts a push without popping. Stepping away to the
        // camera's x and touching again may add at most 10 more and still leaves
        // consecutiveBalloons at 1.
        Assert.InRange(GM.score - score, 300, 310);
        Assert.True(pushed.beingPushed);
        Assert.False(pushed.dead);
        Player.transform.position = new Vector3(CameraPosition.x, 5, 0);
        game.Command("1");
        Player.transform.position = pushed.transform.position;
        game.Command("1");
        Assert.InRange(GM.score - score, 300, 320);
        Assert.Equal(1, GM.consecutiveBalloons);
        Player.transform.position = new Vector3(CameraPosition.x, 5, 0);
        var still = balloons[1].GetComponent<GreenBalloonControl>();
        // A spark on an unpushed balloon leaves it intact. Only the pushed one bursts: it shows
        // the balloonPop sprite and enables a child light whose range grows over 10 frames, and
        // the balloon is destroyed within 60 more frames.
        Spark.transform.position = still.transform.position;
        game.Command("1");
        Assert.False(still.dead);

        Spark.transform.position = pushed.transform.position;
        game.Command("1");
        Assert.True(pushed.dead);
        Assert.Equal("balloonPop", pushed.GetComponent<SpriteRenderer>().sprite.name);
        var flare = pushed.GetComponentInChildren<Light>();
        Assert.True(flare.GetComponent<LightFlareAndDie>().enabled);
        float range = flare.range;
        game.Command("10");
        Assert.True(flare.range > range);
        game.Command("60");
        Assert.True(pushed == null);
    }

    [Fact]
    public void BalloonLightFlyingIntoABalloonPushesItIntoASparkAndAnUntouchedOneStillEscapes()
    {
        var game = Play.Start(8);
        game.Command("5");
        var balloons = GameObject.FindGameObjectsWithTag("Balloon").OrderBy(b => Mathf.Abs(b.transform.position.x)).ToList();
        var pushed = balloons[0].GetComponent<GreenBalloonControl>();
        float x = pushed.transform.position.x;
        Player.transform.position = pushed.transform.position + new Vector3(1, 0, 0);
        Player.velocity = new Vector2(-3, 0);
        // Flying left at 3 units/s for 10 frames (0.5 units of travel) must move the balloon left
        // by 0.1 to 0.3.
        game.Command("10");
        Assert.InRange(pushed.transform.position.x, x - 0.3f, x - 0.1f);
        // The spark sits 0.8 to the left, in the push direction, so the push itself carries the
        // balloon into it.
        Spark.transform.position = pushed.transform.position - new Vector3(0.8f, 0, 0);
        game.Command("10");
        Assert.True(pushed.dead);
        Assert.True(pushed.GetComponentInChildren<LightFlareAndDie>().enabled);

        GameObject still = balloons[1];
        Player.transform.position = new Vector3(0, -0.5f, 0);
        Player.velocity = new Vector2(0, 0);
        // A balloon 17 units ahead of the camera, never touched, must be gone after 200 frames,
        // and a BalloonSpawner must exist more than 130 units left of where it stood.
        x = CameraPosition.x + 17;
        still.transform.position = new Vector3(x, 0, 0);
        game.Command("200");
        Assert.True(still == null);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "BalloonSpawner" && g.transform.position.x < x - 130);
    }

    [Fact]
    public void FlightWithATrailEachFlapPlaysItsSoundAndLeavesAFallingSparkBelow()
    {
        var game = Play.Start(6);
        game.Command("30");
        Vector3 at = Player.transform.position;
        // Each flap must start fartSource with a pitch in 0.6 to 1.6 and drop a TrailSpark 0.8
        // below the player, which falls to 1.4–1.7 below within 10 frames; after 20 frames of
        // MultiFlap three TrailSpark objects exist.
        game.Command("1 SingleFlap");
        Assert.True(Player.fartSource.isPlaying);
        Assert.InRange(Player.fartSource.pitch, 0.6f, 1.6f);
        var spark = GameObject.Find("TrailSpark");
        Assert.Equal(at.y - 0.8f, spark.transform.position.y, 1);
        game.Command("10");
        Assert.InRange(spark.transform.position.y, at.y - 1.7f, at.y - 1.4f);
        game.Command("20 MultiFlap");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "TrailSpark"));
    }

    [Fact]
    public void BalloonRightReversesHorizontalAndPullsOnPlatformsToo()
    {
        var game = Play.Start(2);
        game.Command("60");
        // After 60 frames the camera is near x = 3. A player set at y = -0.9 with no velocity
        // lands on a platform, yet the pull still drives velocity.y below zero there.
        Assert.InRange(CameraPosition.x, 2.9f, 3f);
        Player.transform.position = new Vector3(0, -0.9f, 0);
        Player.velocity = new Vector2(0, 0);
        game.Command("1");
        Assert.True(Player.onTopOfPlatform);
        game.Command("1");
        Assert.True(Player.velocity.y < 0);
        game.Command("1 SingleFlap Horizontal=1");
        // Horizontal=1 must give velocity.x = 3 - 0.25 - speedH, so positive input lowers
        // x-velocity by speedH.
        Assert.Equal(3f - 0.25f - Player.speedH, Player.velocity.x, 3);
    }

    [Fact]
    public void BalloonRightPlatformsHoldThePlayerUpAcrossAPause()
    {
        var game = Play.Start(2);
        game.Command("120");
        Assert.InRange(Player.transform.position.y, -0.65f, -0.5f);
        // Two pause toggles around 60 frames must leave the player resting between y -0.65 and
        // -0.5, neither dead nor game over.
        game.Command("Pause");
        game.Command("60");
        game.Command("Pause");
        game.Command("60");
        Assert.InRange(Player.transform.position.y, -0.65f, -0.5f);
        Assert.False(Player.dead || GM.gameOver);
    }

    [Fact]
    public void BalloonRightPlacesSpawnersAndZonesMirrored()
    {
        var game = Play.Start(2);
        game.Command("5");
        // Round after round, a passed zone places the next ahead of it, and a popped balloon its next spawner.
        foreach (var (tag, low, high) in new[] { ("MazeZone", 160.5f, 165.52f), ("WaterZone", 230.19f, 230.21f) })
        {
            // Each round passes the player from 1.5 left of the current zone to 6 right of it.
            // Single then requires exactly one zone of the tag in the window ahead: 160.5 to
            // 165.52 for MazeZone, about 230.2 for WaterZone.
            GameObject zone = GameObject.FindGameObjectsWithTag(tag).OrderBy(z => z.transform.position.x).First();
            for (int round = 0; round < 2; round++)
            {
                float x = zone.transform.position.x;
                Player.transform.position = new Vector3(x - 1.5f, 6, 0);
                game.Command("1");
                Player.transform.position = new Vector3(x + 6, 6, 0);
                game.Command("1");
                zone = GameObject.FindGameObjectsWithTag(tag).Single(z => z.transform.position.x >= x + low && z.transform.position.x <= x + high);
            }
        }
        GameObject balloon = GameObject.FindGameObjectsWithTag("Balloon").OrderBy(b => b.transform.position.x).First();
        for (int round = 0; round < 2; round++)
        {
            float x = balloon.transform.position.x;
            Player.transform.position = balloon.transform.position;
            game.Command("1");
            // Touching the leftmost balloon must place one spawner 130.5 to 138.52 units ahead. A
            // frame later a balloon must sit at exactly the spawner's x, and that balloon is the
            // next round's target.
            GameObject spawner = GameObject.FindGameObjectsWithTag("Untagged").Single(g => g.name == "BalloonSpawner" && g.transform.position.x >= x + 130.5f && g.transform.position.x <= x + 138.52f);
            game.Command("1");
            balloon = GameObject.FindGameObjectsWithTag("Balloon").Single(b => b.transform.position.x == spawner.transform.position.x);
        }
    }

    static void Until(Game game, System.Func<bool> done)
    {
        // Steps one frame at a time for at most 1000 frames, then asserts the condition, so one
        // that never comes fails instead of hanging.
        for (int i = 0; i < 1000 && !done(); i++) game.Command("1");
        Assert.True(done());
    }

    [Fact]
    public void TheSunBobsLaughsBeforeItMovesThenMovesOrResizes()
    {
        // The sun must bob between local y 3 and 4 with its Animator off. Once moveTimer drops
        // under 2, the laugh animation and audio start. The first move uses index 0; a later one
        // picks 1 to 3, where 3 scales to enlargeSize and the others move to positionsToMoveTo at
        // that index.
        var game = Play.Start(7);
        game.Command("1");
        var sun = Play.Find<SunControl>("Sun");
        float y = sun.transform.localPosition.y;
        game.Command("30");
        Assert.NotEqual(y, sun.transform.localPosition.y);
        Assert.InRange(sun.transform.localPosition.y, 3f, 4f);
        Assert.False(sun.GetComponent<Animator>().enabled);
        Until(game, () => sun.moveTimer < 2);
        Assert.True(sun.GetComponent<Animator>().enabled);
        Assert.True(sun.GetComponent<AudioSource>().isPlaying);
        Until(game, () => sun.moving);
        Assert.Equal(0, sun.lastMovementIndex);
        Until(game, () => !sun.moving);

        Until(game, () => sun.moving);
        int picked = sun.lastMovementIndex;
        Assert.InRange(picked, 1, 3);
        Until(game, () => !sun.moving);
        if (picked < 3) Assert.Equal(sun.positionsToMoveTo[picked].x, sun.transform.localPosition.x, 4);
        else Assert.Equal(sun.enlargeSize, sun.transform.localScale);
    }

    [Fact]
    public void InsideTheSunsZoneThePlayerDripsAndFallsFasterAndTheSunItselfKills()
    {
        var game = Play.Start(7);
        game.Command("1");
        Vector3 sun = GameObject.Find("Sun").transform.position;
        // At 3 units right of the sun the player is in its zone, dripping with gravityDown 17. At
        // 8 units left it is outside, with 12. Touching the sun itself kills.
        Player.transform.position = new Vector3(sun.x + 3, sun.y, 0);
        game.Command("1");
        Assert.True(Player.drippingParticles.activeSelf);
        Assert.Equal(17f, Player.gravityDown);
        Player.transform.position = new Vector3(sun.x - 8, sun.y, 0);
        game.Command("1");
        Assert.False(Player.drippingParticles.activeSelf);
        Assert.Equal(12f, Player.gravityDown);

        Player.transform.position = GameObject.Find("Sun").transform.position;
        game.Command("1");
        Assert.True(Player.dead);
    }
}
