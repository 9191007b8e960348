public class LaunchTests
{
    [Fact]
    public void LaunchSavesFirstRunPrefsAndShowsTheMenu()
    {
        string output = Player.Play("wait 0.1; show; prefs");
        Assert.Contains("mode=2", output);
        Assert.Contains("lifebox=4", output);
        Assert.Contains("halo=10", output);
        Assert.Contains("bridgeTime=10", output);
        Assert.Contains("videoInterval=5000", output);
        Assert.Contains("selectedBalls=0:", output);
        Assert.Contains("Title \"Classic Challenge\"", output);
        Assert.Contains("HighScore \"High Score 0\"", output);
        Assert.Contains("Sound [btnSoundOn]", output);
        Assert.Contains("Music (playing)", output);
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74)", output);
        Assert.Contains("BasicBall(Clone) @(4.43, 4.57, 20.74)", output);
    }
}
