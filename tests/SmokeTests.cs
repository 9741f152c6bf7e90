using Xunit;

public class SmokeTests
{
    [Fact]
    public void MainMenuAfterSplash()
    {
        Play.ToMainMenu();
        string screen = Play.Screen();
        Assert.Contains("MainMenuPanel", screen);
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton", "wait 1", "tap", "wait 1");
        Assert.Equal(100, Score.GetScore());
    }
}
