/// <summary>The zigzag challenge: level selector, levels, steering, finish, falls.</summary>
public class ZigzagTests
{
    [Fact]
    public void ZigzagLevelIsBuiltSteeredFinishedAndTheNextOneLoaded()
    {
        // One script covers the whole run: the selector, building level 1, steering with a tap,
        // both balls crossing the finish, the next level, and a fall.
        string output = Player.Play("click ZIGZAG; wait 0.1; show; click 1; wait 0.1; show; tap 900; show; "
            + "enter Finish PlayerRight; enter Finish PlayerLeft; show; send Buttons onNextLevel; wait 0.1; show; enter Faller PlayerLeft; show", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Equal("LevelSelector {show=1}", shows[1].Line("LevelSelector"));
        // With the returning prefs, exactly one level number is listed, so only level 1 is open.
        Assert.Single(shows[1].Split('\n'), l => l.Trim().StartsWith("Number \""));
        Assert.Equal("Number \"1\"", shows[1].Line("Number \""));
        Assert.Contains("Level1(Clone)\n", shows[2]);
        Assert.Contains("BasicBall(Clone) @(12.00, 4.57, 10.00) v(-4.71, 0.00, 5.18)", shows[2]);
        Assert.Contains("BasicBall(Clone) @(2.00, 4.57, 10.00) v(4.82, 0.00, 5.08)", shows[2]);
        Assert.Equal("ZigzagMusic (playing)", shows[2].Line("ZigzagMusic"));
        Assert.Contains("BasicBall(Clone) @(12.00, 4.57, 10.00) v(0.06, 0.00, 10.31)", shows[3]);
        Assert.Null(shows[3].Line("LevelUp"));
        Assert.Equal("LevelUp {show=1}", shows[4].Line("LevelUp"));
        Assert.Contains("Level2(Clone)\n", shows[5]);
        // Level 2 starts one unit further in x and five further in z than level 1.
        Assert.Contains("BasicBall(Clone) @(13.00, 4.57, 15.00)", shows[5]);
        Assert.Null(shows[5].Line("GameOverBox"));
        Assert.Equal("GameOverBox {show=1}", shows[6].Line("GameOverBox"));
    }

    [Fact]
    public void FinishingALevelOpensTheNextOneAndNoOther()
    {
        // The appended line opens level 2. Finishing it must open 3, giving numbers 1 to 3, and
        // must never open 4.
        string output = Player.Play("click ZIGZAG; click 2; wait 0.1; enter Finish PlayerRight; enter Finish PlayerLeft; send Buttons onHome; wait 0.1; show; prefs",
            Player.Returning + "i 2=0\n");
        string[] open = output.After("Plugin Object").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Number \"")).ToArray();
        Assert.Equal(new[] { "Number \"1\"", "Number \"2\"", "Number \"3\"" }, open);
        Assert.Contains("\n3=0\n", output);
        Assert.DoesNotContain("\n4=0\n", output);
    }

    [Fact]
    public void OneBallThroughTheFinishIsNotEnoughAndStopsFalls()
    {
        // One ball finishing followed by the other falling must raise neither the level-up nor the
        // game-over box.
        string output = Player.Play("click ZIGZAG; click 1; wait 0.1; enter Finish PlayerRight; enter Faller PlayerLeft; show", Player.Returning);
        Assert.Null(output.Line("LevelUp"));
        Assert.Null(output.Line("GameOverBox"));
    }

    [Fact]
    public void LaterLevelsAreFaster()
    {
        // The three dumps are levels 3, 4 and 1. The velocity magnitudes work out to 9
        // (√(6.05²+6.66²)), 10 and 7. Start points advance by (+1, +5) per level.
        string output = Player.Play("click ZIGZAG; click 3; wait 0.1; show; send Buttons onHome; wait 0.1; click 4; wait 0.1; show; send Buttons onHome; wait 0.1; click 1; wait 0.1; show",
            Player.Returning + "i 2=0\ni 3=0\ni 4=0\n");
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("BasicBall(Clone) @(14.00, 4.57, 20.00) v(-6.05, 0.00, 6.66)", shows[1]);
        Assert.Contains("BasicBall(Clone) @(15.00, 4.57, 25.00) v(-6.72, 0.00, 7.40)", shows[2]);
        Assert.Contains("BasicBall(Clone) @(12.00, 4.57, 10.00) v(-4.71, 0.00, 5.18)", shows[3]);
        // A ball above twelve uses the FreeBall1 clone but keeps level 4's start point and speed.
        string free = Player.Play("click ZIGZAG; click 4; wait 0.1; show", Player.Returning.Replace("currentBall=0", "currentBall=14") + "i 2=0\ni 3=0\ni 4=0\n");
        Assert.Contains("FreeBall1(Clone) @(15.00, 4.57, 25.00) v(-6.72, 0.00, 7.40)", free);
    }

    [Fact]
    public void ReviveIsNotOfferedInZigzag()
    {
        // After a fall, the revive request only shows the Android toast. The game-over box stays
        // up, and the lifebox pref must still read 4.
        string output = Player.Play("click ZIGZAG; click 1; wait 0.1; enter Faller PlayerRight; send Buttons onRevive; show; prefs", Player.Returning);
        Assert.Contains(".showToast(com.unity3d.player.UnityPlayer.currentActivity, Revive not available in Zigzag Challenge)", output);
        Assert.Equal("GameOverBox {show=1}", output.Line("GameOverBox"));
        Assert.Contains("\nlifebox=4\n", output);
    }
}
