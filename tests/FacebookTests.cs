using System;
using System.IO;
using System.Linq;
using Facebook;
using Parse;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	[Fact]
	public void AfterTheSecondGameThePopupOffersFacebook_ConnectPouncesThenSucceeds()
	{
		Player.Start();
		Player.PlayRound();
		Player.GetCaught();
		Player.Do("wait 2");
		// One finished game shows no connect popup; after a second game, the popup with its
		// Connect button must appear.
		Assert.False(Player.Shows("ConnectPopup"));
		Player.Do("tap Replay", "wait 2", "down PlayerMouse");
		Player.GetCaught();
		Player.Do("wait 1");
		Assert.True(Player.Shows("ConnectMessage") && Player.Shows("Connect"));
		Player.Do("tap Connect", "wait 1");
		Assert.True(Player.Shows("Pouncing"));
		Player.Do("wait 1.5");
		// Connect shows Pouncing for at least a second; 1.5 s later the player must be signed in
		// and Success shown, and 2 s after that the popup must be gone.
		Assert.True(FB.IsLoggedIn && Player.Shows("Success"));
		Player.Do("wait 2");
		Assert.False(Player.Shows("ConnectPopup"));
	}

	[Theory]
	[InlineData("\"cancel\":true", "Whoops", 2f)]
	[InlineData("\"dialogSeconds\":20", "Whoops", 16.5f)]
	[InlineData("", "Permissions", 2f)]
	public void AFailedSignInShowsWhoops_DeclinedFriendsAreRevokedAndSignedOut_AndNopeCloses(string dialog, string state, float wait)
	{
		// Each case adds an option to the account: a cancelled dialog or a dialog lasting 20 s.
		// With no option, the account never grants user_friends, and the Permissions state is
		// expected instead of Whoops.
		string permissions = dialog == "" ? "\"email\",\"publish_actions\"" : "\"email\",\"publish_actions\",\"user_friends\"";
		Player.Start(account: Player.Account(permissions, dialog == "" ? "" : "," + dialog));
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "tap Connect", "wait 0.3");
		Assert.True(Player.Shows("Pouncing"));
		// Waits count from 0.3 s after Connect: 2 s for the cancel and missing-permission cases,
		// and 16.5 s for the 20-second dialog, so that check falls at 16.8 s, before the dialog
		// ends.
		Player.Do("wait " + wait);
		Assert.True(Player.Shows(state) && Player.Shows("TryAgain"));
		// In all three cases the player must end signed out.
		Assert.False(FB.IsLoggedIn);
		Player.Do("tap Nope", "wait 1");
		Assert.False(Player.Shows("FacebookConnect"));
	}

	[Fact]
	public void AfterTheTimeOutTryAgainCanStillSucceed()
	{
		Player.Start(account: Player.Account("\"email\",\"publish_actions\",\"user_friends\"", ",\"dialogSeconds\":20"));
		// The 17 s wait is still short of the dialog's 20 s, yet Whoops must already show;
		// TryAgain must then succeed within 5 s.
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "tap Connect", "wait 17");
		Assert.True(Player.Shows("Whoops"));
		Player.Do("tap TryAgain", "wait 5");
		Assert.True(FB.IsLoggedIn && Player.Shows("Success"));
	}

	[Fact]
	public void TheFirstSignInSavesTheProfileAndThePlayer_ANewBestGoesToTheServerAndTheBoard()
	{
		Player.Start();
		Player.PlayRound();
		int first = Player.GetCaught();
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "tap Connect", "wait 4");
		// The first sign-in must leave exactly one _User row with the profile's name and id, and
		// one Player row holding the round's score.
		ParseObject user = Player.Rows("_User").Single();
		Assert.Equal("Molly Whiskerton", user["displayName"]);
		Assert.Equal(Player.Molly, user["facebookId"]);
		ParseObject row = Player.Rows("Player").Single();
		Assert.Equal(Player.Molly, row["facebookId"]);
		Assert.Equal(first, row.Get<int>("highScore"));

		Player.Do("tap Back", "wait 2", "tap Replay", "wait 2", "down PlayerMouse");
		// Surviving 9 s must beat the first score; the new best must replace the Player row's
		// highScore and head the world board as rank, name and score.
		Assert.True(Player.Dodge(9f));
		int best = Player.GetCaught();
		Assert.True(best > first);
		Assert.Equal(best, Player.Rows("Player").Single().Get<int>("highScore"));
		Player.Do("wait 1", "tap Leaderboard", "wait 3");
		Assert.Equal(new[] { "1 Molly Whiskerton " + best }, Player.Board("WorldScores"));
	}

	[Theory]
	[InlineData(30, 10)]
	[InlineData(10, 30)]
	[InlineData(20, 20)]
	public void SigningInKeepsTheHigherBestOnBothSides(int server, int local)
	{
		Player.Start(best: local);
		Player.SaveRow("Molly Whiskerton", Player.Molly, server);
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "tap Connect", "wait 4");
		// For server and local bests of 30 and 10, 10 and 30, or 20 and 20, the best is 30, 30 and
		// 20; it must reach the Player row, PlayerPrefs and the YourBestScore text alike.
		int best = Math.Max(server, local);
		Assert.Equal(best, Player.Rows("Player").Single().Get<int>("highScore"));
		Assert.Equal(best, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(best.ToString(), Player.Text("YourBestScore"));
	}

	[Fact]
	public void ADuplicatedPlayerRowStillSignsIn()
	{
		Player.Start(best: 10);
		Player.SaveRow("Molly Whiskerton", Player.Molly, 30);
		// Two Player rows for the same Facebook id must not stop sign-in; the local best of 10
		// still rises to 30.
		Player.SaveRow("Molly Whiskerton", Player.Molly, 30);
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "tap Connect", "wait 4");
		Assert.Equal(30, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal("30", Player.Text("YourBestScore"));
	}

	[Fact]
	public void ShareSignsInTakesTheSnapshotAndPostsIt_CancelCloses()
	{
		Player.Start();
		Player.PlayRound();
		int score = Player.GetCaught();
		// The first Share followed by Cancel closes the share screen; the second Share reaches
		// ShareVerify, and a third tap posts the photo.
		Player.Do("wait 1", "tap Share", "wait 1", "tap Cancel", "wait 1");
		Assert.False(Player.Shows("ShareScreen"));
		Player.Do("tap Share", "wait 1");
		Assert.True(Player.Shows("ShareVerify"));
		Player.Do("tap Share", "wait 4");
		Assert.True(Player.Shows("ShareSuccess"));
		Assert.Equal(score.ToString(), Player.Text("SnapScore"));
		Assert.Contains(Player.Text("SnapCaption"), Player.Find("ShareScreen").GetComponent<ShareController>().captions);
		Assert.True(Player.Shows("Glasses1") && !Player.Shows("Glasses2") && !Player.Shows("Glasses3"));
		FacebookStandIn.PostedPhoto photo = FacebookStandIn.Photos.Last();
		// The posted image must start with the four bytes given, and bytes 18 and 19, read
		// big-endian, must give 640 (2 * 256 + 128); a file named by the photo's id must exist
		// under the photos folder.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, photo.Image.Take(4));
		Assert.Equal(640, (photo.Image[18] << 8) | photo.Image[19]);
		Assert.True(File.Exists(Path.Combine(Player.Folder, "photos", photo.Id + ".png")));
		Player.Do("wait 3");
		// Three seconds later the share screen must have closed by itself.
		Assert.False(Player.Shows("ShareScreen"));
	}

	[Fact]
	public void WithoutPublishPermissionTheShareFails_AndTheNextAsksForItAgain()
	{
		Player.Start(account: Player.Account("\"email\",\"user_friends\""));
		Player.PlayRound();
		Player.GetCaught();
		int photos = FacebookStandIn.Photos.Count;
		Player.Do("wait 1", "tap Share", "wait 1", "tap Share", "wait 4");
		// Without publish_actions the player stays signed in, but the post must fail with
		// ShareWhoops and add no photo.
		Assert.True(FB.IsLoggedIn && Player.Shows("ShareWhoops"));
		Assert.Equal(photos, FacebookStandIn.Photos.Count);
		Player.Do("wait 4", "tap Share", "wait 1", "tap Share", "wait 3");
		// The next share must ask again, showing ShareConnect in its Permissions state.
		Assert.True(Player.Shows("ShareConnect") && Player.Shows("Permissions"));
	}

	[Fact]
	public void AShareWhoseSignInFailsClosesBackToTheGameOverScreen()
	{
		Player.Start(account: Player.Account("\"email\",\"publish_actions\",\"user_friends\"", ",\"cancel\":true"));
		Player.PlayRound();
		Player.GetCaught();
		Player.Do("wait 1", "tap Share", "wait 1", "tap Share", "wait 3", "tap Nope", "wait 2");
		Assert.False(Player.Shows("ShareScreen"));
		// After Nope closes the share screen, Escape must bring back the screen showing Play.
		Player.Do("key Escape", "wait 2");
		Assert.True(Player.Shows("Play"));
	}
}
