/*
 * Checks scene 9, where the view scrolls upward and a fish is the object named Player. The tests
 * cover its movement and flipping, resting on the rising screen bottom, a shark that trails below
 * it, death by spark, balloon screams, zone placement and the credits exit. Each test starts the
 * scene, advances frames with game.Command and places objects directly to force contacts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SharkAttackTests
{
    static FishControl Fish => Play.Find<FishControl>("Player");
    static Transform Shark => GameObject.Find("Shark").transform;
    static float CameraY => GameObject.Find("Main Camera").transform.position.y;

    [Fact]
    public void TheLevelScrollsUpAndTheFishFlapsDriftsAndFlips()
    {
        var game = Play.Start(9);
        // After 60 frames the camera is at y ≈ 0.5. One flap must add 2.8 to 3 to velocity.y,
        // Horizontal=1 must set velocity.x to exactly speedH, and 31 more frames must flip the
        // sprite.
        game.Command("60");
        Assert.Equal(0.5f, CameraY, 1);
        float vy = Fish.velocity.y;
        game.Command("1 SingleFlap Horizontal=1");
        Assert.InRange(Fish.velocity.y - vy, 2.8f, 3f);
        Assert.Equal(Fish.speedH, Fish.velocity.x, 3);
        bool flip = Fish.GetComponent<SpriteRenderer>().flipX;
        game.Command("31");
        Assert.NotEqual(flip, Fish.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void OnTheBottomTheFishRestsAndSlows()
    {
        var game = Play.Start(9);
        game.Command("1");
        // At CameraY - 9.8 the fish must land with vertical speed 0, and over 10 frames its
        // sideways speed must fall from 1 to about half.
        Fish.transform.position = new Vector3(0, CameraY - 9.8f, 0);
        Fish.velocity = new Vector2(1, -2);
        game.Command("1");
        Assert.True(Fish.onBottomOfScreen);
        Assert.Equal(0f, Fish.velocity.y);
        game.Command("10");
        Assert.InRange(Fish.velocity.x, 0.4f, 0.6f);
    }

    [Fact]
    public void TheRisingBottomCarriesTheFishInView()
    {
        var game = Play.Start(9);
        while (!Fish.onBottomOfScreen) game.Command("1");
        game.Command("600");
        Assert.True(Fish.onBottomOfScreen);
        Assert.InRange(Fish.transform.position.y, CameraY - 9.6f, CameraY - 9.4f);
    }

    [Fact]
    public void TheSharkKeepsUnderThePlayerAndClosesInAfterAttackTimeInItsZone()
    {
        var game = Play.Start(9);
        game.Command("1");
        // With the fish high at (6, 5), the shark must follow its x and hold near y -7.1. With the
        // fish at y -9.5 the shark still holds after 90 frames and has closed in to -9.8..-8.5 by
        // 60 frames later.
        Fish.transform.position = new Vector3(6, 5, 0);
        Fish.velocity = new Vector2(0, 0);
        game.Command("60");
        Assert.InRange(Shark.position.x, 5f, 6.5f);
        Assert.InRange(Shark.position.y, -7.3f, -6.9f);

        Fish.transform.position = new Vector3(6, -9.5f, 0);
        game.Command("90");
        Assert.InRange(Shark.position.y, -7.3f, -6.9f);
        game.Command("60");
        Assert.InRange(Shark.position.y, -9.8f, -8.5f);
    }

    [Fact]
    public void ASparkKillsTheFishEndsTheGameAndStartsTheSunsLaugh()
    {
        var game = Play.Start(9);
        game.Command("1");
        // Two frames after touching a spark the fish must be dead and the game over, the fish
        // kinematic and turning on z, and the sun's laugh looping.
        GameObject.FindGameObjectsWithTag("Spark")[0].transform.position = Fish.transform.position;
        game.Command("2");
        Assert.True(Fish.dead);
        Assert.True(GameManager.GM.gameOver);
        Assert.True(Fish.GetComponent<RotateMe>().zAxis);
        Assert.True(Fish.GetComponent<Rigidbody2D>().isKinematic);
        Quaternion turned = Fish.transform.rotation;
        game.Command("1");
        Assert.NotEqual(turned, Fish.transform.rotation);
        var sun = GameObject.Find("Sun");
        Assert.True(sun.GetComponent<Animator>().enabled);
        Assert.True(sun.GetComponent<AudioSource>().loop);
        Assert.True(sun.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ATouchedBalloonScreamsAndASecondOverlapsIt()
    {
        var game = Play.Start(9);
        game.Command("1");
        var balloons = GameObject.FindGameObjectsWithTag("Balloon");
        // The first balloon plays wilhelmScream; a second touch while it plays must create an
        // object named One shot audio, so both sounds overlap.
        Fish.transform.position = balloons[0].transform.position;
        game.Command("1");
        Assert.True(GameManager.GM.wilhelmScream.isPlaying);
        Fish.transform.position = balloons[1].transform.position;
        game.Command("1");
        Assert.NotNull(GameObject.Find("One shot audio"));
    }

    [Fact]
    public void PassingAZoneUpwardPlacesTheNextAboveAndTheCreditsReturnToTheHub()
    {
        var game = Play.Start(9);
        game.Command("5");
        GameObject zone = GameObject.Find("SparkZone");
        // Moving from y 45 to 50 crosses the SparkZone, which must be destroyed while a CloudZone
        // tagged MazeZone appears at y 145.5 to 150.52; touching CreditsMenu then loads build
        // index 0.
        Fish.transform.position = new Vector3(15, 45, 0);
        game.Command("1");
        Fish.transform.position = new Vector3(15, 50, 0);
        game.Command("1");
        Assert.True(zone == null);
        Assert.Contains(GameObject.FindGameObjectsWithTag("MazeZone"), z => z.name == "CloudZone" && z.transform.position.y >= 145.5f && z.transform.position.y <= 150.52f);

        Fish.transform.position = GameObject.Find("CreditsMenu").transform.position;
        game.Command("1");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
