/// <summary>The object pool, the track it feeds, the pick-ups and the hurdles on its bricks.</summary>
public class PoolTests
{
    /// <summary>
    /// Builds a script fragment that enters and leaves the blue marker, then the red one, once per
    /// pair. Seven pairs are what the hurdle tests run before a HoleBrick is hit.
    /// </summary>
    static string Spawns(int pairs)
    {
        return string.Concat(Enumerable.Repeat("enter Spawner \"Blue Instantiate\"; exit Spawner \"Blue Instantiate\"; enter Spawner \"Red Instantiate\"; exit Spawner \"Red Instantiate\"; ", pairs));
    }

    [Fact]
    public void MarkersSpawnBricksAtTheirZAndPooledObjectsMoveUntilTheirLimit()
    {
        // The markers spawn Brick4 at z 40, in the blue lane at x 8.68 and the red lane at x 4.36,
        // with a gold stone. One second moves the brick to 31.50, 8.5 nearer. By nine seconds,
        // pooled objects past their limit have left the dump.
        string output = Player.Play("click CLASSIC; wait 1.1; enter Spawner \"Blue Instantiate\"; enter Spawner \"Red Instantiate\"; show; wait 1; show; wait 8; show", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("  Blue Brick4 @(8.68, 4.57, 40.00)\n", shows[1]);
        Assert.Contains("  Red Brick4 @(4.36, 4.57, 40.00)\n", shows[1]);
        Assert.Contains("  GoldStone @(", shows[1]);
        Assert.Contains("  Blue Brick4 @(8.68, 4.57, 31.50)\n", shows[2]);
        Assert.DoesNotContain("Brick4", shows[3]);
        Assert.DoesNotContain("GoldStone @(4.43", shows[3]);
    }

    [Fact]
    public void InsaneTakesTheInsaneBrickFromThePool()
    {
        // Insane spawns Brick5 and moves it 7.35 in one second, less than the 8.5 seen in classic.
        string output = Player.Play("click INSANE; wait 0.1; enter Spawner \"Blue Instantiate\"; show; wait 1; show", Player.Returning);
        Assert.Contains("  Blue Brick5 @(8.68, 4.57, 40.00)\n", output);
        // Insane runs at 0.15 a frame, though classic was the mode stored from the last run.
        Assert.Contains("  Blue Brick5 @(8.68, 4.57, 32.65)\n", output);
    }

    [Fact]
    public void PickUpsGiveStonesHaloBridgesLifeBoxesAndDoubleScore()
    {
        // With GAME_SEED 3 the pick-ups come in turn. A gold stone adds 1 and plays its sound, and
        // goldStone_over removes it. The stone destruct gives the right ball a halo. The bridge
        // stone lays bridges at z 10, warned after 10 s and gone 2 s later. The life box raises 4
        // to 5.
        string output = Player.Play("click CLASSIC; wait 1.1; enter GoldStone PlayerRight; show; send GoldStone goldStone_over; show; "
            + "wait 34; enter StoneDestruct PlayerRight; wait 0.1; show; send PlayerRight on_haloEnd; "
            + "wait 33; enter BridgeStone PlayerLeft; wait 0.1; show; wait 10; show; wait 2; show; "
            + "wait 31; enter LifeBox PlayerRight; wait 0.1; prefs; wait 28; enter Score_Multiplier PlayerRight; wait 2; show; wait 10; show", Player.Returning, ("GAME_SEED", "3"));
        string[] shows = output.Split("Plugin Object\n");
        Assert.Equal("GoldStones \"1\"", shows[1].Line("GoldStones"));
        Assert.Equal("StoneCollect (playing)", shows[1].Line("StoneCollect"));
        Assert.DoesNotContain("GoldStone @", shows[2]);
        Assert.Contains("BasicBall(Clone) @(8.71, 4.57, 20.74) v(0.00, 0.00, 0.00) <myball0> {halo=1}", shows[3]);
        Assert.Equal("bridgeRed @(4.36, 4.57, 10.00)", shows[4].Line("bridgeRed"));
        Assert.Equal("bridgeBlue @(8.68, 4.57, 10.00) {warn=1}", shows[5].Line("bridgeBlue"));
        Assert.Null(shows[6].Line("bridgeBlue"));
        Assert.Contains("\nlifebox=5\n", shows[6]);
        // The multiplier appends (+2) to the score text, and ten seconds on the suffix is gone.
        Assert.Matches("^Score \"\\d+\\(\\+2\\)\"$", shows[7].Line("Score"));
        Assert.Matches("^Score \"\\d+\"$", shows[8].Line("Score"));
    }

    [Fact]
    public void HurdlesEndTheRunUnlessPassedAndShatterForTheHaloBall()
    {
        // Inside HolePass the left ball survives the hole brick; outside it the run ends. The
        // haloed right ball shatters the brick: the brick leaves, the pieces appear at its spot
        // and the break sound plays. After destroy, the pieces return to the rest position they
        // hold when unused.
        string output = Player.Play("click CLASSIC; wait 35; enter StoneDestruct PlayerRight; " + Spawns(7)
            + "enter HolePass PlayerLeft; hit HoleBrick PlayerLeft; show; exit HolePass PlayerLeft; hit HoleBrick PlayerLeft; show; "
            + "hit HoleBrick PlayerRight; show; send Buttons onRevive; send shatterBlueBrick destroy; wait 3; show", Player.Returning, ("GAME_SEED", "3"));
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("    HoleBrick @(4.36, 4.57, 39.66)\n", shows[1]);
        Assert.Null(shows[1].Line("GameOverBox"));
        Assert.Equal("GameOverBox {show=1}", shows[2].Line("GameOverBox"));
        Assert.Null(shows[3].Line("HoleBrick"));
        Assert.Equal("shatterBlueBrick @(4.36, 8.34, 39.49)", shows[3].Line("shatterBlueBrick"));
        Assert.Equal("BrickBreak (playing)", shows[3].Line("BrickBreak"));
        Assert.Equal("shatterBlueBrick @(-7.10, 5.45, 42.72)", shows[4].Line("shatterBlueBrick"));
    }

    [Fact]
    public void HaloEndTakesTheShatterPowerAway()
    {
        // With the halo ended first, the hole brick ends the run and the shatter pieces never
        // leave their rest position.
        string output = Player.Play("click CLASSIC; wait 35; enter StoneDestruct PlayerRight; send PlayerRight on_haloEnd; " + Spawns(7)
            + "hit HoleBrick PlayerRight; show", Player.Returning, ("GAME_SEED", "3"));
        Assert.Equal("GameOverBox {show=1}", output.Line("GameOverBox"));
        Assert.Equal("shatterBlueBrick @(-7.10, 5.45, 42.72)", output.Line("shatterBlueBrick"));
    }
}
