/*
 * Runs each scene index below Scenes.Count with output captured for 600 idle frames and 600
 * flapping frames, then checks the printed screen.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void EveryScenePlaysIdleAndFlappingAndPrintsWhatTheScreenShows()
    {
        for (int scene = 0; scene < Scenes.Count; scene++)
        {
            var output = new StringWriter();
            var game = Play.Start(scene, output);
            game.Command("600");
            game.Command("600 MultiFlap");
            game.Command("show");
            Assert.StartsWith("scene " + scene + " loaded", output.ToString());
            Assert.Contains("Player (", output.ToString());
        }
    }
}
