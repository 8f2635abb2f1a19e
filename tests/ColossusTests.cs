/*
 * Checks scene 4, where flaps spend grip from a meter, held MultiFlap points the balloons toward
 * the nearest colossus, colossus zones switch the music, and deaths mark ghost balloons until the
 * fifth ends the game. Landed starts the scene and waits 40 steps so each test begins from a
 * settled player. Vignette reads the camera's image effect from the Unity Standard Assets.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Play;

public class ColossusTests
{
    static VignetteAndChromaticAberration Vignette => Play.Find<VignetteAndChromaticAberration>("Main Camera");

    static Game Landed()
    {
        // Forty steps are enough for the player to come to rest.
        var game = Play.Start(4);
        game.Command("40");
        return game;
    }

    [Fact]
    public void EachFlapSpendsGripWhichRegainsOverTimeOnTheMeter()
    {
        var game = Landed();
        game.Command("1 SingleFlap");
        // One flap leaves 4 grip.
        Assert.Equal(4, Player.flapGripAmount);
        Player.flapGripAmount = 0;
        float vy = Player.velocity.y;
        game.Command("1");
        game.Command("1 SingleFlap");
        // With no grip left, a flap gives no lift, so velocity keeps falling.
        Assert.True(Player.velocity.y < vy);
        game.Command("60");
        // Grip regains 1 point per 60 steps.
        Assert.Equal(1, Player.flapGripAmount);
        game.Command("60");
        Assert.InRange(Player.gripMeter.transform.localScale.x, 0.1f, 0.3f);
    }

    [Fact]
    public void HoldingMultiFlapTurnsTheBalloonsTowardTheNearestColossusAndShowsTheRadar()
    {
        var game = Landed();
        Player.transform.position = new Vector3(20, 4, 0);
        game.Command("60 MultiFlap");
        Assert.True(Player.radarParticles.activeSelf);
        Assert.Equal("Colossus2", Player.closestColossus.name);
        // A quaternion's z equals sin(θ/2), so z between -0.4 and -0.75 means a clockwise turn of
        // about 47 to 97 degrees toward Colossus2.
        Assert.InRange(Player.balloons.rotation.z, -0.75f, -0.4f);
        game.Command("120");
        Assert.False(Player.radarParticles.activeSelf);
        // After MultiFlap has been released for 120 steps, the radar switches off and the balloons
        // return to identity rotation.
        Assert.Equal(Quaternion.identity, Player.balloons.rotation);
    }

    [Fact]
    public void AColossusPlaysItsMusicWhileThePlayerIsInsideItsZone()
    {
        var game = Landed();
        var tune = Play.Find<AudioSource>("Colossus2");
        // x = 22 is inside Colossus2's zone, so its tune replaces the ambient wind.
        Player.transform.position = new Vector3(22, 0, 0);
        game.Command("1");
        Assert.True(tune.isPlaying);
        Assert.False(GM.ambientWind.isPlaying);
        Player.transform.position = Vector3.zero;
        game.Command("1");
        Assert.False(tune.isPlaying);
        Assert.True(GM.ambientWind.isPlaying);
    }

    [Fact]
    public void TouchingAColossusKillsShowsAGhostBalloonAndRespawnsWithTheRankOfColossiLeft()
    {
        var game = Landed();
        Vector3 start = Player.startPos;
        GM.score = 24900;
        // (30, 5) touches Colossus2.
        Player.transform.position = new Vector3(30, 5, 0);
        game.Command("1");
        Assert.True(Player.dead);
        // The top score reads 25200, which is 300 above the score set before the step.
        Assert.Equal("025200", Play.Find<Text>("TopScoreText").text);
        Assert.True(GM.deathTune.isPlaying);
        Assert.True(Play.Find<GreenBalloonControl>("Colossus2").dead);
        float vignette = Vignette.intensity;
        game.Command("60");
        // The vignette intensifies during the death sequence.
        Assert.True(Vignette.intensity > vignette);
        // After 1500 steps the player has respawned at startPos, and the first ghost balloon marks
        // the death.
        game.Command("1500");
        Assert.False(Player.dead || Player.falling);
        Assert.Equal(start, Player.transform.position);
        Assert.True(Player.ghostBalloons[0].activeSelf);
        Assert.Equal("04", Play.Find<Text>("RankText").text);
    }

    [Fact]
    public void TheFifthDeathEndsTheGame()
    {
        var game = Landed();
        // Index 3 means four deaths are already counted, so this lava death is the fifth.
        Player.ghostBalloonIndex = 3;
        Player.transform.position = GameObject.Find("Lava").transform.position;
        game.Command("1");
        game.Command("300");
        Assert.True(GM.gameOver);
        Assert.Equal("00", Play.Find<Text>("RankText").text);
        Assert.True(Player.ghostBalloons[4].activeSelf);
    }

    [Fact]
    public void TheInstructionsShowInTurnAndHeldMultiFlapSkipsToTheSecond()
    {
        var game = Play.Start(4);
        game.Command("1");
        var first = Play.Find<Text>("InstructionsText1");
        var second = Play.Find<Text>("InstructionsText2");
        // The first instruction names the 'K' key.
        Assert.Contains("'K'", first.text);
        Assert.True(first.enabled && !second.enabled);
        game.Command("300");
        Assert.True(second.enabled && !first.enabled);
        game.Command("300");
        // Each instruction text shows for 300 steps, and then both are hidden.
        Assert.False(first.enabled || second.enabled);

        game = Play.Start(4);
        // Holding MultiFlap for 62 steps skips straight to the second text.
        game.Command("62 MultiFlap");
        Assert.True(Play.Find<Text>("InstructionsText2").enabled);
    }

    [Fact]
    public void TheCameraFollowsThePlayer()
    {
        var game = Landed();
        Player.transform.position = new Vector3(20, 0, 0);
        game.Command("60");
        // After 60 steps the camera has moved toward x = 20 without reaching it.
        Assert.InRange(GameObject.Find("Main Camera").transform.position.x, 10f, 20f);
    }
}
