/// <summary>The player account on the game service, the leaderboard, the device plugin and share.</summary>
public class ServiceTests
{
    [Fact]
    public void FirstLaunchRegistersTheTypedName()
    {
        // First launch shows the register box. setUser with an empty name sends nothing and leaves
        // serverRegistered at 0. After typing, the add task goes out with the name and an empty
        // device id, and the name, registered and resolved flags are saved.
        string output = Player.Play("wait 0.1; show; send Server setUser false; wait 0.1; prefs; type Username bob; send Server setUser false; wait 0.1; prefs");
        Assert.Equal("RegisterBox {show=1}", output.Line("RegisterBox"));
        Assert.DoesNotContain("&name=&", output);
        Assert.Contains("\nserverRegistered=0\n", output);
        Assert.Contains("[service] task=add&deviceId=&name=bob&lastseen=", output);
        Assert.Contains("\nusername=bob\n", output);
        Assert.Contains("\nserverRegistered=1\n", output);
        Assert.Contains("\nusernameResolved=1\n", output);
    }

    [Fact]
    public void OfflineRegistrationIsSavedLocallyAndStartsTheRegistrationAlarm()
    {
        // Offline, no add task is sent. The plugin sets the registration alarm for the typed name,
        // which is saved and flagged as registered locally.
        string output = Player.Play("wait 0.1; net off; type Username bob; send Server setUser false; wait 0.1; prefs");
        Assert.DoesNotContain("task=add", output);
        Assert.Contains(".setAlarmForReg(com.unity3d.player.UnityPlayer.currentActivity, bob)", output);
        Assert.Contains("\nusername=bob\n", output);
        Assert.Contains("\nserverRegistered=1\n", output);
    }

    [Fact]
    public void ReturningPlayerIsGreetedAndSeesANewerVersionsUpdate()
    {
        // Version 2.4 is newer, so the update box shows the service's text; updateLater hides it
        // and update opens the store. The last seen time is sent with the stored name, and the
        // greeting uses one of four forms.
        string output = Player.Play("wait 0.2; show; send Server updateLater; send Server update; show", Player.Returning,
            ("GAME_SERVICE_VERSION", "2.4"), ("GAME_SERVICE_UPDATE", "New levels"));
        Assert.Matches("^GreetingText \"(Hi bob!|Hello bob!|Welcome bob!|Glad to see you, bob!)\"$", output.Line("GreetingText"));
        Assert.Equal("UpdateText \"New levels\"", output.Split("Plugin Object\n")[1].Line("UpdateText"));
        Assert.Equal("UpdateBox {hide=1,show=1}", output.Line("UpdateBox"));
        Assert.Contains(".openInStore(com.unity3d.player.UnityPlayer.currentActivity)", output);
        Assert.Contains("[service] task=setLastSeen&lastSeen=", output);
        Assert.Contains("&name=bob", output);
        // Under a locale whose decimal separator is a comma, 2.4 still reads as newer, so the box
        // still shows.
        string comma = Player.Play("wait 0.2; show", Player.Returning, ("GAME_SERVICE_VERSION", "2.4"), ("LC_ALL", "de_DE.UTF-8"));
        Assert.Equal("UpdateBox {show=1}", comma.Line("UpdateBox"));
    }

    [Fact]
    public void SameOrOlderVersionShowsNoUpdate()
    {
        // Version 2.301 is asked for but is not newer, so no update box is shown.
        string output = Player.Play("wait 0.2; show", Player.Returning, ("GAME_SERVICE_VERSION", "2.301"));
        Assert.Contains("[service] task=getVersion", output);
        Assert.Null(output.Line("UpdateBox"));
    }

    [Fact]
    public void GlobalMessageIsShownOncePerNewMessage()
    {
        // One prefs file is shared by three runs so that the last seen message carries over. The
        // first run shows the message and it is acknowledged; the same text is not shown again,
        // and a new text is. The file is deleted before the asserts, so a failed assert leaves no
        // file.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, Player.Returning);
        string first = Player.PlayWith(file, "wait 0.2; show; send Server messageOK; show", ("GAME_SERVICE_MESSAGE", "Play the new levels"));
        string again = Player.PlayWith(file, "wait 0.2; show", ("GAME_SERVICE_MESSAGE", "Play the new levels"));
        string other = Player.PlayWith(file, "wait 0.2; show", ("GAME_SERVICE_MESSAGE", "Weekend bonus"));
        File.Delete(file);
        Assert.Equal("MessageText \"Play the new levels\"", first.Line("MessageText"));
        Assert.Equal("MessageBox {hide=1,show=1}", first.Line("MessageBox"));
        Assert.Null(again.Line("MessageBox"));
        Assert.Equal("MessageText \"Weekend bonus\"", other.Line("MessageText"));
    }

    [Fact]
    public void NameUpdateAndReviewReachTheService()
    {
        // setUser true with an empty new name sends nothing. After typing, updateUser carries both
        // the new and the old name. The review is then sent under the new name, and the name and
        // the reviewGiven flag are saved.
        string output = Player.Play("wait 0.2; send Server showNameUpdateBox; send Server setUser true; wait 0.1; type NewUsername alice; send Server setUser true; wait 0.1; "
            + "send Server setReview_click 2; wait 0.1; show; prefs", Player.Returning);
        Assert.DoesNotContain("newname=&", output);
        Assert.Contains("[service] task=updateUser&newname=alice&name=bob", output);
        Assert.Contains("[service] task=setReview&review=zigzag&name=alice", output);
        Assert.Equal("NameUpdateBox {hide=1,show=1}", output.Line("NameUpdateBox"));
        Assert.Contains("\nusername=alice\n", output);
        Assert.Contains("\nreviewGiven=1\n", output);
    }

    [Fact]
    public void SignInReportsTheStoredBestAsZeroUntilAReportSucceeds()
    {
        // Removing the reset line makes sign-in report 0 rather than the stored 42, and then save
        // reset=1. With the line kept, opening the board reports 42 and shows it as the best.
        string output = Player.Play("wait 0.1; prefs", Player.Returning.Replace("score=0", "score=42").Replace("i reset=1\n", ""));
        Assert.Contains("[play games] signed in", output);
        Assert.Contains("[play games] score 0 reported to", output);
        Assert.Contains("\nreset=1\n", output);
        string later = Player.Play("wait 0.1; send \"Google Play\" OnShowLeaderBoard", Player.Returning.Replace("i score=0", "i score=42"));
        Assert.Contains("[play games] score 42 reported to YOUR_CLASSIC_LEADERBOARD_ID", later);
        Assert.Contains("[play games] leaderboard YOUR_CLASSIC_LEADERBOARD_ID, best 42", later);
    }

    [Fact]
    public void LeaderboardOfTheModeOrAToastInZigzag()
    {
        string output = Player.Play("send \"Google Play\" OnShowLeaderBoard; click ZIGZAG; send \"Google Play\" OnShowLeaderBoard", Player.Returning);
        // Asked before the launch sign-in has answered, the board comes once its own sign-in has.
        Assert.Contains("[play games] signed in\n[play games] leaderboard YOUR_CLASSIC_LEADERBOARD_ID", output);
        // Zigzag has no board, so a toast says so instead.
        Assert.Contains(".showToast(com.unity3d.player.UnityPlayer.currentActivity, Leaderboard not available in Zigzag Challenge)", output);
    }

    [Fact]
    public void PluginCallsReachTheJavaBridgeAndUpdateResultLoadsScene4()
    {
        // Each plugin message reaches its Java call with the current activity and the stored name.
        // updateResult loads scene 4, after which the show has no Game_Manager past the music
        // line.
        string output = Player.Play("wait 0.1; send \"Plugin Object\" startAlarm; send \"Plugin Object\" startRegAlarm; send \"Plugin Object\" showToast Hello; "
            + "send \"Plugin Object\" openInStore; send \"Plugin Object\" getDeviceName; send \"Plugin Object\" isRegisteredFromService; "
            + "send \"Plugin Object\" updateResult done; wait 0.1; show", Player.Returning);
        Assert.Contains(".setAlarm(com.unity3d.player.UnityPlayer.currentActivity, bob, true)", output);
        Assert.Contains(".setAlarmForReg(com.unity3d.player.UnityPlayer.currentActivity, bob)", output);
        Assert.Contains(".showToast(com.unity3d.player.UnityPlayer.currentActivity, Hello)", output);
        Assert.Contains(".openInStore(com.unity3d.player.UnityPlayer.currentActivity)", output);
        Assert.Contains(".getDeviceName()", output);
        Assert.Contains(".isAlreadyRegisteredFromService(com.unity3d.player.UnityPlayer.currentActivity)", output);
        Assert.Contains("[scene] 4", output);
        Assert.DoesNotContain("Game_Manager", output.After("Music"));
    }

    [Fact]
    public void ShareStartsTheSendIntent()
    {
        // Share builds a plain-text send intent and puts the message, then the message with the
        // store link, as extras. It then starts the intent from the current activity.
        string output = Player.Play("wait 0.1; send Buttons share", Player.Returning);
        Assert.Contains("[android] android.content.Intent.setType(text/plain)", output);
        Assert.Contains("[android] android.content.Intent.putExtra(null, Check out this challenging game on Play Store!!)", output);
        Assert.Contains("[android] android.content.Intent.putExtra(null, Check out this challenging game on Play Store!!\\nhttps://play.google.com/store/apps/details?id=", output);
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", output);
    }
}
