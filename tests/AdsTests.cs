/// <summary>Video rewards, the free gold and free life videos, the ad ball, the banner and the power-up boost.</summary>
public class AdsTests
{
    [Fact]
    public void VideoCountdownOffersARewardThatWatchingPays()
    {
        // Six shows split the run. The dumps at 4.5 s and 5.5 s bracket the video countdown; then
        // come the offer after the click, the state after the ad, and the box after its end event.
        // With GAME_SEED 4 the offer is four life boxes, so the returning stock of 4 becomes 8.
        string output = Player.Play("wait 4.5; show; wait 1; show; send Buttons onVideo_click; show; send AdManager ShowAd; wait 0.1; show; prefs; send ConfirmBox onConfirmBox_end; show",
            Player.Returning, ("GAME_SEED", "4"));
        // Every piece after the first begins at a show dump, as the indexes below rely on. So
        // shows[k] is the k-th show plus the log up to the next one, and shows[0] is the log
        // before any show.
        string[] shows = output.Split("Plugin Object\n");
        // Nothing about the ball ad unit is logged in the first 4.5 s. Its load lands between 4.5
        // and 5.5 s, in line with the videoInterval of 5000 saved at first run.
        Assert.DoesNotContain("YOUR_BALL_AD_UNIT_ID", shows[0]);
        Assert.Null(shows[5].Line("ConfirmBox"));
        Assert.Contains("[ads] video YOUR_BALL_AD_UNIT_ID loaded", shows[1]);
        Assert.Contains("  VideoIcon\n", shows[2]);
        Assert.Equal("VideoText \"Watch a video and get 4\"", shows[3].Line("VideoText"));
        Assert.Equal("VideoImage [lifeBoxModel]", shows[3].Line("VideoImage"));
        Assert.Equal("ConfirmBox {show=1}", shows[4].Line("ConfirmBox"));
        Assert.Contains("\nlifebox=8\n", output);
        // Without a seed the same path offers 50 gold stones instead, and the life box stock stays
        // at its returning value of 4.
        string gold = Player.Play("wait 5.5; send Buttons onVideo_click; show; send AdManager ShowAd; wait 0.1; prefs", Player.Returning);
        Assert.Equal("VideoText \"Watch a video and get 50\"", gold.Line("VideoText"));
        Assert.Equal("VideoImage [goldStoneTransparent]", gold.Line("VideoImage"));
        Assert.Contains("\ngoldStones=50\n", gold);
        Assert.Contains("\nlifebox=4\n", gold);
    }

    [Fact]
    public void ClosingTheVideoBoxRestartsTheCountdownFrom21000()
    {
        // The box is closed right after the first offer, so the countdown starts over: there is no
        // second request by 20 s, and there is one by 21 s.
        string output = Player.Play("wait 5.5; send Buttons onVideo_click; send VideoBoxClose onVideoBox_close; wait 20; show; wait 1; show; send AdManager ShowAd; wait 0.1; prefs", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        // Exactly one request line comes before the 20 s show; a second one there would mean the
        // close did not restart the countdown.
        Assert.Single(shows[0].Split('\n'), l => l == "[ads] video YOUR_BALL_AD_UNIT_ID requested");
        Assert.Contains("[ads] video YOUR_BALL_AD_UNIT_ID requested", shows[1]);
        Assert.Null(shows[1].Line("VideoBox"));
        // The second video's reward is paid once, though the first video's load came before it.
        Assert.Contains("\ngoldStones=50\n", output);
    }

    [Fact]
    public void FreeGoldVideoLoadedAtLaunchPays25()
    {
        // The free gold video is ready 0.1 s after launch. showFreeAd pays 25 stones, updates the
        // counter and removes the icon.
        string output = Player.Play("wait 0.1; show; send AdManager showFreeAd; show; prefs", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.Contains("  VideoIcon\n", shows[1]);
        Assert.Equal("GoldStones \"25\"", shows[2].Line("GoldStones"));
        Assert.DoesNotContain("VideoIcon", shows[2]);
        Assert.Contains("\ngoldStones=25\n", output);
    }

    [Fact]
    public void FreeLifeOfferRevivesForNothing()
    {
        // The jump disabler ends the run at score 2. The free life offer is absent until
        // getFreeLifeAd, and then it appears one level deeper in the dump.
        string output = Player.Play("click CLASSIC; wait 2.1; enter \"Jump disabler\" PlayerRight; show; send AdManager getFreeLifeAd; wait 0.1; show; "
            + "send Buttons onFreeLife; wait 1; show; prefs", Player.Returning);
        string[] shows = output.Split("Plugin Object\n");
        Assert.DoesNotContain("FreeLife", shows[1]);
        Assert.Contains("    FreeLife\n", shows[2]);
        // onFreeLife closes the game over box and play goes on, reaching 3 a second later. The
        // life box stock stays 4, unlike a paid revive.
        Assert.Null(shows[3].Line("GameOverBox"));
        Assert.Equal("Score \"3\"", shows[3].Line("Score"));
        Assert.Contains("\nlifebox=4\n", output);
    }

    [Fact]
    public void WatchingTheAdBallsVideoGivesBallOne()
    {
        // The ad ball's video selects ball 1 and appends it to the colon-ended list of owned
        // balls, after ball 0.
        string output = Player.Play("send Buttons onBalls_Click; wait 0.1; send AdBall checkForAd; wait 0.1; send AdBall ShowAd; wait 0.1; show; prefs", Player.Returning);
        Assert.Contains("\ncurrentBall=1\n", output);
        Assert.Contains("\nselectedBalls=0:1:\n", output);
        // Labels are read in dump order after the menu music line. Select, Selected and Buy lead,
        // matching ball 0 owned and ball 1 current, out of 18 labels.
        string[] labels = output.After("Music (playing)").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Label \"")).ToArray();
        Assert.Equal(new[] { "Label \"Select\"", "Label \"Selected\"", "Label \"Buy\"" }, labels.Take(3));
        Assert.Equal(18, labels.Length);
    }

    [Fact]
    public void BannerIsShownOnceLoadedAndNotRequestedOffline()
    {
        string output = Player.Play("net off; send AdManager RequestBanner; wait 0.1; prefs; net on; send AdManager RequestBanner; wait 0.1", Player.Returning);
        // The prefs dump after the offline request is the cut point: up to its bridgeTime line the
        // word banner never appears, so nothing was requested offline.
        Assert.DoesNotContain("banner", output.Substring(0, output.IndexOf("\nbridgeTime=")));
        Assert.Contains("[ads] banner YOUR_BANNER_AD_UNIT_ID loaded\n[ads] banner YOUR_BANNER_AD_UNIT_ID shown", output);
    }

    [Fact]
    public void BoostVideoAddsTenPercentToTheStoneTheBoxShows()
    {
        // With GAME_SEED 3, a run past 50 followed by home offers the bridge stone boost. Its
        // video raises bridgeTime from 10 by a tenth to 11, leaves halo and scoreMultiplierTime at
        // 10, and stores 50 as the used tier.
        string output = Player.Play("click CLASSIC; wait 51; enter \"Jump disabler\" PlayerRight; send Buttons onHome; wait 0.2; show; send AdManager ShowAd; wait 0.1; show; prefs",
            Player.Returning, ("GAME_SEED", "3"));
        string[] shows = output.Split("Plugin Object\n");
        Assert.Equal("PowerupLimit \"You scored more than 50!\"", shows[1].Line("PowerupLimit"));
        Assert.Contains("  PowerupBox {show=1}\n    bridgeStone\n    PowerupTitle\n", shows[1]);
        // The boost video replaced the free gold one, so the free gold offer is not shown for it.
        Assert.DoesNotContain("VideoIcon", shows[1]);
        Assert.DoesNotContain("PowerupBox", shows[2]);
        Assert.Contains("\nbridgeTime=11\n", output);
        Assert.Contains("\nhalo=10\n", output);
        Assert.Contains("\nscoreMultiplierTime=10\n", output);
        Assert.Contains("\npowerupRange=50\n", output);
    }

    [Fact]
    public void UsedBoostTierIsNotOfferedAgain()
    {
        string output = Player.Play("click CLASSIC; wait 51; enter \"Jump disabler\" PlayerRight; send Buttons onHome; wait 0.2; show",
            Player.Returning.Replace("powerupRange=0", "powerupRange=50"));
        Assert.DoesNotContain("PowerupBox", output.After("Plugin Object"));
    }
}
