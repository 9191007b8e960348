/// <summary>Launch, modes, the classic and insane run, game over, revive, retry and home, sound, small buttons, cameras, animation events.</summary>
public class GameTests
{
    [Fact]
    public void LaunchSavesFirstRunPrefsAndShowsTheMenu()
    {
        // No prefs file is passed, so this is a first run. The defaults are written, the classic
        // menu shows a best of 0 with sound on, and two balls stand at x 8.71 and 4.43.
        string output = Player.Play("wait 0.1; show; prefs");
        foreach (string pref in new[] { "mode=2", "lifebox=4", "halo=10", "bridgeTime=10", "videoInterval=5000", "selectedBalls=0:", "sound=1" })
            Assert.Contains("\n" + pref + "\n", output);
        Assert.Equal("Title \"Classic Challenge\"", output.Line("Title"));
        Assert.Equal("HighScore \"High Score 0\"", output.Line("HighScore"));
        Assert.Equal("Sound [btnSoundOn]", output.Line("Sound"));
        Assert.Equal("Music (playing)", output.Line("Music"));
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74)", output);
        Assert.Contains("BasicBall(Clone) @(4.43, 4.57, 20.74)", output);
    }

    [Fact]
    public void ChoosingClassicHidesTheMenuStartsPlayAndSavesTheTutorialToggle()
    {
        // Two seconds of play score 2. The menu music stops while the game music and particles
        // play. The toggle is stored as the classic tutorial flag, and mode 2 is classic.
        string output = Player.Play("wait 0.1; toggle TutToggle on; click CLASSIC; wait 2.1; show; prefs", Player.Returning);
        Assert.Equal("UI {hide=1}", output.Line("UI"));
        Assert.Equal("Score \"2\"", output.Line("Score"));
        Assert.Equal("GameMusic (playing)", output.Line("GameMusic"));
        Assert.Equal("Particles (playing)", output.Line("Particles"));
        Assert.Equal("Music", output.Line("Music"));
        Assert.Contains("\ntutorial=1\n", output);
        Assert.Contains("\nmode=2\n", output);
    }

    [Fact]
    public void ChoosingInsaneSavesItsOwnTutorialFlagAndTitle()
    {
        // Insane is mode 1 and keeps its own tutorial flag, so the classic tutorial flag stays 0.
        string output = Player.Play("wait 0.1; toggle TutToggle on; click INSANE; wait 0.1; show; prefs", Player.Returning);
        Assert.Equal("Title \"Insane Challenge\"", output.Line("Title"));
        Assert.Contains("\ntutInsane=1\n", output);
        Assert.Contains("\ntutorial=0\n", output);
        Assert.Contains("\nmode=1\n", output);
    }

    [Fact]
    public void RunCountsScoreAndAllowsTwoJumpsASideUntilTheBallLands()
    {
        // Taps at x 900 jump the ball at 8.71, and taps at x 100 jump the one at 4.43. Two taps in
        // the first second give a lift of 11.00 and a score of 1. The tap at 76 would be a third
        // jump and is refused. Landing on a brick resets the count, and the next jumps lift 10.60.
        string output = Player.Play("click INSANE; tap 900; tap 900; wait 1; show; wait 75; tap 900; show; "
            + "enter Spawner \"Blue Instantiate\"; hit \"Blue Brick5\" PlayerRight; tap 900; tap 100; show", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74) v(0.00, 11.00, 0.00)", shows[1]);
        Assert.Equal("Score \"1\"", shows[1].Line("Score"));
        // Past the first speed-up the jump force is lower, so a refused third jump keeps the old velocity.
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74) v(0.00, 11.00, 0.00)", shows[2]);
        Assert.Equal("Score \"76\"", shows[2].Line("Score"));
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74) v(0.00, 10.60, 0.00)", shows[3]);
        Assert.Contains("BasicBall(Clone) @(4.43, 4.57, 20.74) v(0.00, 10.60, 0.00)", shows[3]);
    }

    [Fact]
    public void ClassicSpeedRisesInTwoStagesAlsoUnderTheMultiplier()
    {
        // With a best above 100 the speed-ups come at 20 and 40; the jump lift shows the speed band.
        string output = Player.Play("click CLASSIC; wait 27; tap 900; show; enter Score_Multiplier PlayerRight; wait 20; tap 100; show",
            Player.Returning.Replace("i score=0", "i score=101"), ("GAME_SEED", "12"));
        // The Replace changes only the line holding the classic best, so the speed thresholds come
        // from a best of 101 rather than 0. The tap at 27 lifts 11.00, and the one twenty seconds
        // later lifts 9.90.
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74) v(0.00, 11.00, 0.00)", shows[1]);
        // From 27 the multiplier's steps of 2 pass over 40, and the second speed-up still comes.
        Assert.Contains("BasicBall(Clone) @(4.43, 4.57, 20.74) v(0.00, 9.90, 0.00)", shows[2]);
    }

    [Fact]
    public void GameOverStopsPlayAndShowsBalanceAndCost()
    {
        // The run ends at 2. The box shows the 4 life boxes held and a first revive cost of 1.
        string output = Player.Play("click CLASSIC; wait 2.1; enter \"Jump disabler\" PlayerRight; wait 2; show", Player.Returning);
        Assert.Equal("Score \"2\"", output.Line("Score"));
        Assert.Equal("GameOverBox {show=1}", output.Line("GameOverBox"));
        Assert.Equal("BalanceText \"4\"", output.Line("BalanceText"));
        Assert.Equal("CostText \"1\"", output.Line("CostText"));
    }

    [Fact]
    public void StairsEndTheRunToo()
    {
        // Stairs under the left ball end the run a second in, just as the jump disabler does.
        string output = Player.Play("click CLASSIC; wait 1; enter Stairs PlayerLeft; show", Player.Returning);
        Assert.Equal("GameOverBox {show=1}", output.Line("GameOverBox"));
    }

    [Fact]
    public void ReviveCostsDoubleEachTimeAndNeedsEnoughLifeBoxes()
    {
        // Each revive costs double the last: paying 1 leaves 3, then paying 2 leaves 1, so the
        // third game over asks 4 with only 1 held. The refused revive keeps the box open with a
        // revive flag, freezes the score and saves lifebox=1; lBoxGameOver_End then clears the
        // flag.
        string output = Player.Play("click CLASSIC; wait 1; enter \"Jump disabler\" PlayerRight; send Buttons onRevive; wait 1.1; show; "
            + "enter Stairs PlayerRight; send Buttons onRevive; enter \"Jump disabler\" PlayerRight; show; send Buttons onRevive; wait 1.1; show; prefs; send GameOverBox lBoxGameOver_End; show", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.DoesNotContain("GameOverBox", shows[1]);
        Assert.Equal("Score \"2\"", shows[1].Line("Score"));
        Assert.Equal("BalanceText \"1\"", shows[2].Line("BalanceText"));
        Assert.Equal("CostText \"4\"", shows[2].Line("CostText"));
        Assert.Equal("GameOverBox {revive=1,show=1}", shows[3].Line("GameOverBox"));
        Assert.Equal(shows[2].Line("Score"), shows[3].Line("Score"));
        Assert.Contains("\nlifebox=1\n", output);
        Assert.Equal("GameOverBox {show=1}", shows[4].Line("GameOverBox"));
    }

    [Fact]
    public void RetryReportsTheScoreSavesTheBestAndStartsAgain()
    {
        // Retry at 3 reports to the classic board and saves 3 as the best, with the new high score
        // animation. The new run scores 1 after 1.1 s.
        string output = Player.Play("click CLASSIC; wait 3.1; enter \"Jump disabler\" PlayerRight; send Buttons onRetry; wait 1.1; show; prefs", Player.Returning);
        Assert.Equal("Scored \"You scored 3\"", output.Line("Scored"));
        Assert.Equal("HighScore \"New High Score \" {play=1}", output.Line("HighScore"));
        Assert.Contains("[play games] score 3 reported to YOUR_CLASSIC_LEADERBOARD_ID", output);
        Assert.Contains("\nscore=3\n", output);
        Assert.Equal("Score \"1\"", output.Line("Score"));
    }

    [Fact]
    public void HomeKeepsTheMenuAndAnInsaneBestIsSavedApart()
    {
        // Home after an insane run leaves the menu up and clears the score text. The best goes to
        // scoreStd and the standard board, while the classic best stays 0.
        string output = Player.Play("click INSANE; wait 2.1; enter \"Jump disabler\" PlayerRight; send Buttons onHome; wait 2; show; prefs", Player.Returning);
        Assert.Equal("Scored \"You scored 2\"", output.Line("Scored"));
        Assert.Equal("UI", output.Line("UI"));
        Assert.Equal("Score \"\"", output.Line("Score"));
        Assert.Contains("\nscoreStd=2\n", output);
        Assert.Contains("\nscore=0\n", output);
        Assert.Contains("[play games] score 2 reported to YOUR_STANDARD_LEADERBOARD_ID", output);
    }

    [Fact]
    public void SoundButtonSwitchesMusicAndEffects()
    {
        // Sound off silences the menu music, the game music and the jump's whoosh, and saves
        // sound=0. Sound on restores them and saves 1. Each prefs dump falls inside the piece of
        // the show before it.
        string output = Player.Play("send Buttons onSound; wait 0.1; click CLASSIC; tap 900; show; prefs; send Buttons onSound; tap 900; show; prefs", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Equal("Sound [btnSoundOff]", shows[1].Line("Sound"));
        Assert.Equal("Music", shows[1].Line("Music"));
        Assert.Equal("Whoosh", shows[1].Line("Whoosh"));
        Assert.Equal("GameMusic", shows[1].Line("GameMusic"));
        Assert.Contains("\nsound=0\n", shows[1]);
        Assert.Equal("Sound [btnSoundOn]", shows[2].Line("Sound"));
        Assert.Equal("Music (playing)", shows[2].Line("Music"));
        Assert.Equal("Whoosh (playing)", shows[2].Line("Whoosh"));
        Assert.Contains("\nsound=1\n", shows[2]);
    }

    [Fact]
    public void EscapeQuits()
    {
        // After the quit, the show prints no Game_Manager entry.
        string output = Player.Play("wait 0.1; key Escape; show", Player.Returning);
        Assert.Contains("[app] quit", output);
        Assert.DoesNotContain("Game_Manager", output);
    }

    [Fact]
    public void SmallButtonsOpenTheStoreAndHideTheirPanels()
    {
        // A service version of 9 is newer, so the update box shows, along with rank and
        // notification. The update button opens the store and the other three buttons hide their
        // panels. Exit quits, so the last show adds no piece and three pieces remain.
        string output = Player.Play("wait 0.1; show; send Buttons update; send Buttons cancel; send Buttons rankOk; send Buttons notificationOK; show; send Buttons Exit; show",
            Player.Returning, ("GAME_SERVICE_VERSION", "9"));
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("  UpdateBox {show=1}\n", shows[1]);
        Assert.Contains("  Rank\n", shows[1]);
        Assert.Contains("  Notification\n", shows[1]);
        Assert.Contains("[app] open market://details?id=", output);
        Assert.DoesNotContain("UpdateBox", shows[2]);
        Assert.DoesNotContain("Rank", shows[2]);
        Assert.DoesNotContain("Notification", shows[2]);
        Assert.Equal(3, shows.Length);
        Assert.Contains("[app] quit", output);
    }

    [Fact]
    public void CamerasFollowTheirTargetsWhilePlaying()
    {
        // Zigzag level 1 runs with the tutorial on. The rig waits at z -60 until hideTut, then
        // reaches -70.74 within 0.1 s, while the follower and the camera take their play
        // positions.
        string output = Player.Play("toggle TutToggle on; click ZIGZAG; click 1; wait 0.1; show; send TutZigzagHide hideTut; wait 0.1; show", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Equal("CrossRig @(0.00, 0.00, -60.00)", shows[1].Line("CrossRig"));
        Assert.Equal("RightFollower @(12.00, 0.10, 10.00)", shows[2].Line("RightFollower"));
        Assert.Equal("CrossRig @(0.00, 0.00, -70.74)", shows[2].Line("CrossRig"));
        Assert.Equal("CameraCross @(36.70, 40.90, -62.00)", shows[2].Line("CameraCross"));
    }

    [Fact]
    public void AnimationEventsCountDownAndHideTheirBoxes()
    {
        // This is a first run with no prefs, and each animation event ends its object. The ticker
        // counts to 2, and Ready, Notification, the level selector and the register box leave the
        // dump. The game over box stays but loses its show flag.
        string output = Player.Play("wait 0.1; send Ticker ticker_numberChange; send Ready ready_end; send Notification notification_over; "
            + "click ZIGZAG; send LevelSelector levelSelectorhidden; send RegisterBox nameBox_hidden; "
            + "enter \"Jump disabler\" PlayerRight; wait 0.1; send GameOverBox gameOverBox_end; show");
        Assert.Equal("Ticker \"2\"", output.Line("Ticker"));
        Assert.Null(output.Line("Ready"));
        Assert.Null(output.Line("Notification"));
        Assert.Null(output.Line("LevelSelector"));
        Assert.Null(output.Line("RegisterBox"));
        Assert.Equal("GameOverBox", output.Line("GameOverBox"));
    }

    [Fact]
    public void SpacePushesTheTestBodyForward()
    {
        // Space gives the test body a forward velocity of 4 on z.
        string output = Player.Play("key Space; show", Player.Returning);
        Assert.Equal("TestBody v(0.00, 0.00, 4.00)", output.Line("TestBody"));
    }
}
