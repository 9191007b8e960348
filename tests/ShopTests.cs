/// <summary>The ball shop, the tutorials and their pictures, credits and about.</summary>
public class ShopTests
{
    static string[] Labels(string show) { return show.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Label \"")).ToArray(); }

    [Fact]
    public void BuyingABallWithEnoughGoldMakesItCurrentAndTheGameBuildsIt()
    {
        // Starts with 200 stones. Buying ball 1 must leave 70, so it costs 130. The final show,
        // taken after going back, checks that the game spawns the newly chosen ball.
        string output = Player.Play("send Buttons onBalls_Click; wait 0.1; show; click Buy 1; wait 0.1; show; prefs; send Back onBack; wait 0.1; show",
            Player.Returning.Replace("goldStones=0", "goldStones=200"));
        // Each show dump contains the "Music (playing)" line, so shows[1] to shows[3] are the
        // three show commands in order. shows[0] is everything logged before the first one.
        string[] shows = output.Split("\nMusic (playing)\n");
        Assert.Contains("[scene] 1", output);
        Assert.Equal(18, Labels(shows[1]).Length);
        // In the shop before buying, slot 0 reads Selected and the other 17 slots offer Buy, for
        // 18 labels in all.
        Assert.Equal(new[] { "Label \"Selected\"" }.Concat(Enumerable.Repeat("Label \"Buy\"", 17)), Labels(shows[1]));
        // After the purchase, slot 0 drops to Select, slot 1 becomes Selected and 16 slots still
        // read Buy.
        Assert.Equal(new[] { "Label \"Select\"", "Label \"Selected\"" }.Concat(Enumerable.Repeat("Label \"Buy\"", 16)), Labels(shows[2]));
        Assert.Equal("Gold \"70\"", shows[2].Line("Gold"));
        Assert.Contains("\ngoldStones=70\n", output);
        Assert.Contains("\ncurrentBall=1\n", output);
        // The owned balls are a colon-terminated list, so buying ball 1 turns "0:" into "0:1:".
        Assert.Contains("\nselectedBalls=0:1:\n", output);
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74) v(0.00, 0.00, 0.00) <myball1>", shows[3]);
    }

    [Fact]
    public void TooFewStonesChangeNothing()
    {
        // With 100 stones, which is below the 130 price found above, Buy must change nothing. The
        // Preview line checks that the shop is still showing.
        string output = Player.Play("send Buttons onBalls_Click; wait 0.1; click Buy 1; wait 0.1; show; prefs", Player.Returning.Replace("goldStones=0", "goldStones=100"));
        Assert.Contains("Preview {show=1}", output);
        Assert.Contains("\ngoldStones=100\n", output);
        Assert.Contains("\ncurrentBall=0\n", output);
        Assert.Contains("\nselectedBalls=0:\n", output);
    }

    [Fact]
    public void AnOwnedBallIsSelectedForFree()
    {
        // Ball 3 is already in the owned list, so Select switches to it and the stones stay at 0.
        string output = Player.Play("send Buttons onBalls_Click; wait 0.1; click Select 1; wait 0.1; show; prefs", Player.Returning.Replace("selectedBalls=0:", "selectedBalls=0:3:"));
        Assert.Contains("\ncurrentBall=3\n", output);
        Assert.Contains("\ngoldStones=0\n", output);
        Assert.Equal("Label \"Selected\"", Labels(output.After("Music (playing)"))[3]);
    }

    [Fact]
    public void BallsPastTwelveAreFreeBallPrefabs()
    {
        // Any currentBall above twelve, such as 14 here, must give FreeBall1 clones at both start
        // points, x 8.71 and x 4.43.
        string output = Player.Play("wait 0.1; show", Player.Returning.Replace("currentBall=0", "currentBall=14"));
        Assert.Contains("FreeBall1(Clone) @(8.71, 4.57, 20.74)", output);
        Assert.Contains("FreeBall1(Clone) @(4.43, 4.57, 20.74)", output);
    }

    [Fact]
    public void ClassicTutorialPausesAtEachTriggerAndEndsAtStepTwelve()
    {
        // Eleven trigger-and-tap pairs, added to the first step played out below, take the classic
        // tutorial to its last step.
        string steps = string.Concat(Enumerable.Repeat("enter Tut PlayerRight; tap 900; ", 11));
        string output = Player.Play("toggle TutToggle on; send TutToggle onTut; click CLASSIC; wait 1.1; enter Spawner \"Blue Instantiate\"; "
            + "enter Tut PlayerLeft; wait 1; show; tap 100; wait 1; show; " + steps + "wait 0.1; show; prefs; send TutOK onTutOK_End; show", Player.Returning);
        // Here the dumps are split on the "Plugin Object" line, so shows[1] to shows[4] are the
        // four show commands.
        string[] shows = output.Split("Plugin Object\n");
        // While the tutorial is paused at a trigger, the hand and the "tap here" hint sit on the
        // left side at negative x.
        Assert.Equal("Hand ^(-194.40, 193.00, 0.00)", shows[1].Line("Hand"));
        Assert.Equal("Instruction ^(-167.00, 259.00, 0.00) \"tap here\"", shows[1].Line("Instruction"));
        Assert.Equal("Score \"1\"", shows[1].Line("Score"));
        // The tap at x 100 clears the hint and moves the score from 1 to 2. The end panel must not
        // appear yet.
        Assert.Null(shows[2].Line("Hand"));
        Assert.Equal("Score \"2\"", shows[2].Line("Score"));
        Assert.Null(shows[2].Line("TutOK"));
        // The end panel appears only after all steps are done. The prefs line then shows the
        // classic tutorial flag cleared to 0.
        Assert.Equal("TutOK", shows[3].Line("TutOK"));
        Assert.Contains("\ntutorial=0\n", output);
        Assert.Null(shows[4].Line("TutOK"));
    }

    [Fact]
    public void DoubleTapStepComesOnTheRightSide()
    {
        // The trigger passes happen before the red spawn and the double-tap trigger.
        string steps = string.Concat(Enumerable.Repeat("enter Tut PlayerRight; tap 900; ", 4));
        string output = Player.Play("toggle TutToggle on; click CLASSIC; wait 1.1; enter Spawner \"Blue Instantiate\"; " + steps
            + "enter Spawner \"Red Instantiate\"; enter TutDouble PlayerRight; show", Player.Returning);
        Assert.Equal("Hand ^(187.60, 193.00, 0.00)", output.Line("Hand"));
        Assert.Equal("Instruction ^(166.00, 260.00, 0.00) \"double-tap\"", output.Line("Instruction"));
    }

    [Fact]
    public void InsaneTutorialPanelComesTwoAndAHalfSecondsIntoPlay()
    {
        // The shows come at 2.4, 2.6, 4.6 and 5.6 seconds, so the panel's arrival falls between
        // the first two.
        string output = Player.Play("toggle TutToggle on; click INSANE; wait 2.4; show; wait 0.2; show; wait 2; show; send InsaneTutorial hideTut; wait 1; show; prefs", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Null(shows[1].Line("InsaneTutPanel"));
        Assert.Equal("InsaneTutPanel", shows[2].Line("InsaneTutPanel"));
        // The score stays the same across the two seconds the panel is up, so play is held until
        // hideTut.
        Assert.Equal(shows[2].Line("Score"), shows[3].Line("Score"));
        Assert.Null(shows[4].Line("InsaneTutPanel"));
        // Once the panel is hidden, play resumes and the score reaches 3.
        Assert.Equal("Score \"3\"", shows[4].Line("Score"));
        Assert.Contains("\ntutInsane=0\n", output);
    }

    [Fact]
    public void ZigzagTutorialPanelHoldsTheStartUntilHidden()
    {
        // The panel must hold the ball still, at velocity zero. After hideTut the ball takes the
        // same start velocity as in an untutored level 1.
        string output = Player.Play("toggle TutToggle on; click ZIGZAG; click 1; wait 0.1; show; send TutZigzagHide hideTut; wait 0.1; show; prefs", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("  TutZigzag\n", shows[1]);
        Assert.Contains("BasicBall(Clone) @(12.00, 4.57, 10.00) v(0.00, 0.00, 0.00)", shows[1]);
        Assert.DoesNotContain("TutZigzag", shows[2]);
        Assert.Contains("BasicBall(Clone) @(12.00, 4.57, 10.00) v(-4.71, 0.00, 5.18)", shows[2]);
        Assert.Contains("\ntutCross=0\n", output);
    }

    [Fact]
    public void TheToggleSavesTheTutorialFlagOfTheCurrentMode()
    {
        // With mode=1, the toggle writes tutInsane and leaves the classic tutorial flag at 0, so
        // the saved flag follows the mode.
        string output = Player.Play("toggle TutToggle on; send TutToggle onTut; prefs", Player.Returning.Replace("mode=2", "mode=1"));
        Assert.Contains("\ntutInsane=1\n", output);
        Assert.Contains("\ntutorial=0\n", output);
    }

    [Fact]
    public void TutorialPicturesGoBackAndForthThenHome()
    {
        // The picture sequence is next, prev, next, next and next. It is expected to read tut2,
        // tut1 and tut3, and the fifth next, past the last picture, returns to the home scene.
        string output = Player.Play("send Buttons showTutorial; wait 0.1; send Picture next; show; send Picture prev; show; "
            + "send Picture next; send Picture next; show; send Picture next; wait 0.1; show", Player.Returning);
        string[] shows = output.Split("\nMusic (playing)\n");
        Assert.Contains("[scene] 3", output);
        Assert.Equal("Picture [tut2]", shows[1].Line("Picture"));
        Assert.Equal("Picture [tut1]", shows[2].Line("Picture"));
        Assert.Equal("Picture [tut3]", shows[3].Line("Picture"));
        Assert.Contains("Game_Manager", shows[4]);
    }

    [Fact]
    public void CreditsPausePlayAndClosingRestoresTheTutorial()
    {
        // With the tutorial flag on, opening credits during play must freeze the score at 1.
        // Closing them and tapping must let it advance to 2.
        string output = Player.Play("click CLASSIC; wait 1.1; send Buttons onCredits; wait 1; show; send Buttons onCredits_Close; tap 900; wait 1; show",
            Player.Returning.Replace("tutorial=0", "tutorial=1"));
        string[] shows = output.Split("Plugin Object\n");
        Assert.Equal("Credits {show=1}", shows[1].Line("Credits"));
        Assert.Equal("Score \"1\"", shows[1].Line("Score"));
        Assert.Null(shows[2].Line("Credits"));
        Assert.Equal("Score \"2\"", shows[2].Line("Score"));
    }

    [Fact]
    public void AboutShowsTheNameWithACapitalAndGoesBack()
    {
        // The about scene is scene 2. The User label must read exactly "Bob". Back must return to
        // a dump that holds Game_Manager.
        string output = Player.Play("send Buttons onCredits_Click; wait 0.1; show; send Back onBack; wait 0.1; show", Player.Returning);
        Assert.Contains("[scene] 2", output);
        Assert.Equal("User \"Bob\"", output.Line("User"));
        Assert.Contains("Game_Manager", output.After("Music (playing)"));
    }
}
