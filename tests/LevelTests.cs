/*
 * Checks level objects: sparks that turn at their bounds, a bubble spawner that releases one
 * bubble, zones that recycle ahead once passed, blinking platforms and text in scene 1, and
 * pulsing balloons in the hub. The local Player property finds the player's Transform by name, so
 * tests can set its position directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    static Transform Player => GameObject.Find("Player").transform;


    [Fact]
    public void CloudSparksTurnAtTheCloudsEdgeAndRiverSparksAtThePongs()
    {
        var game = Play.Start(1);
        game.Command("5");
        var cloud = GameObject.Find("CloudSpark").GetComponent<SparkBehavior>();
        cloud.vertSpeed = 2;
        // This position is at the cloud's top edge, so the rising spark must turn back down.
        cloud.transform.position = new Vector3(-95, 6.8f, 0);
        game.Command("20");
        Assert.Equal(-2f, cloud.vertSpeed);
        game.Command("600");
        // After 600 steps, every cloud spark stays between x = -99 and -91.
        Assert.All(GameObject.FindGameObjectsWithTag("Spark").Where(s => s.name == "CloudSpark"), s => Assert.InRange(s.transform.position.x, -99, -91));

        var river = GameObject.Find("RiverSpark").GetComponent<SparkBehavior>();
        river.horSpeed = 3;
        // At x = -140.8 the river spark meets a pong and reverses its horizontal speed.
        river.transform.position = new Vector3(-140.8f, 0, 0);
        game.Command("5");
        Assert.Equal(-3f, river.horSpeed);
    }

    [Fact]
    public void ABubbleSpawnerReleasesOneBubble()
    {
        var game = Play.Start(1);
        game.Command("1");
        Player.position = new Vector3(-30, 4, 0);
        game.Command("1");
        // The bubble appears at the spawner's x, well below the player.
        Assert.Equal(-30f, GameObject.Find("Bubble").transform.position.x);
        Assert.InRange(GameObject.Find("Bubble").transform.position.y, -4.7f, -4.6f);
        Player.position = new Vector3(-25, 4, 0);
        game.Command("1");
        Player.position = new Vector3(-30, 4, 0);
        game.Command("1");
        // Leaving and returning does not release a second bubble, so numOfBubs stays 1.
        Assert.Equal(1, GameObject.Find("BubbleSpawner").GetComponent<SpawnBubble>().numOfBubs);
    }

    [Theory]
    [InlineData("SparkZone", "CloudZone", 160.51f, 165.51f)]
    [InlineData("WaterZone", "WaterZone", 230.2f, 230.2f)]
    public void PassingAZonePlacesTheNextAheadAndRemovesIt(string zone, string next, float near, float far)
    {
        var game = Play.Start(1);
        game.Command("5");
        GameObject passed = GameObject.Find(zone);
        float x = passed.transform.position.x;
        Player.position = new Vector3(x + 1.5f, 0, 0);
        game.Command("1");
        // Entering at x + 1.5 and leaving back out the positive side keeps the zone.
        Player.position = new Vector3(x + 6, 0, 0);
        game.Command("1");
        Assert.False(passed == null);

        Player.position = new Vector3(x + 1.5f, 0, 0);
        game.Command("1");
        // Leaving through the negative side counts as passing it, so the zone is removed.
        Player.position = new Vector3(x - 6, 0, 0);
        game.Command("1");
        Assert.True(passed == null);
        Assert.Contains(GameObject.FindGameObjectsWithTag(passed.tag), g => g.name == next && g.transform.position.x <= x - near + 0.01f && g.transform.position.x >= x - far - 0.01f);
    }

    [Fact]
    public void ABlinkingPlatformAndTheRestartPromptBlink()
    {
        var game = Play.Start(1);
        game.Command("1");
        // Exactly one platform carries ExistenceBlink.
        var platform = GameObject.FindGameObjectsWithTag("Platform").Single(p => p.GetComponent<ExistenceBlink>() != null);
        Assert.False(platform.GetComponent<SpriteRenderer>().enabled);
        Assert.False(platform.GetComponent<BoxCollider2D>().enabled);
        // The platform starts hidden with its collider off, and is back within 125 steps.
        game.Command("125");
        Assert.True(platform.GetComponent<SpriteRenderer>().enabled);
        Assert.True(platform.GetComponent<BoxCollider2D>().enabled);

        var prompt = GameObject.Find("GameOverRestart").GetComponent<Text>();
        Color before = prompt.color;
        // The restart prompt changes colour within 30 steps, even before any game over.
        game.Command("30");
        Assert.NotEqual(before, prompt.color);
    }

    [Fact]
    public void HubBalloonsPulse()
    {
        var game = Play.Start(0);
        game.Command("1");
        var pulse = GameObject.Find("ModeBalloon1").GetComponentInChildren<PulsingScale>();
        float first = pulse.transform.localScale.x;
        game.Command("12");
        Assert.NotEqual(first, pulse.transform.localScale.x);
        // The scale moves within 12 steps and stays between 1 and 1.2.
        Assert.InRange(pulse.transform.localScale.x, 1f, 1.2f);
    }
}
