using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HubTests
{
    [Fact]
    public void FlyingIntoAModeBalloonAndThenTheLoaderPlaysThatMode()
    {
        var game = Play.Start(0);
        game.Command("10");
        Play.Put("Player", -6, 3.5f);
        game.Command("10 SingleFlap");
        Assert.Equal("TRIPPY", Play.Find<Text>("TopScoreText").text);
        Assert.Equal("30", Play.Find<Text>("RankText").text);
        Assert.NotNull(GameObject.Find("SceneLoadingBalloon1"));

        Play.Put("Player", 0, 8);
        game.Command("1");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.True(PlayerPrefsX.GetBool("GameHasBeenPlayed2"));
    }
}
