/*
 * Saves Parse rows before the board opens, then reads the world and friends lists and the row
 * pictures. The world list ranks by high score and keeps only rows that have a Facebook id and no
 * ban flag. Tapping Connect signs in as the default account, which joins the list with a score of
 * 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	[Fact]
	public void TheWorldLeaderboardRanksPlayersWithFacebookByBest_WithoutTheBanned_AndBackReturnsToTheMenu()
	{
		Player.Start();
		Player.SaveRow("Bob", "1", 30);
		Player.SaveRow("Cheater", "2", 99, banned: true);
		Player.SaveRow("Nobody", null, 50);
		Player.SaveRow("Cara", "3", 12);
		Player.Do("wait 1", "tap Leaderboard", "wait 3");
		Assert.Equal(new[] { "1 Bob 30", "2 Cara 12" }, Player.Board("WorldScores"));
		// A fresh prefs file means there is no best yet.
		Assert.Equal("0", Player.Text("YourBestScore"));
		Player.Do("tap Connect", "wait 4");
		Assert.Equal(new[] { "1 Bob 30", "2 Cara 12", "3 Molly Whiskerton 0" }, Player.Board("WorldScores"));
		Player.Do("tap Back", "wait 2");
		Assert.True(Player.Shows("Play") && !Player.Shows("Back"));
	}

	[Fact]
	public void TheFriendsLeaderboardAsksForFacebook_ThenRanksYouAndYourFriendsOnly()
	{
		Player.Start();
		Player.SaveRow("Tobias Pawley", "100003981265473", 20);
		Player.SaveRow("Stranger", "5", 40);
		Player.SaveRow("Greta Mousewood", "100005512870329", 8);
		// The friends list needs Facebook, so it shows the connect message until sign-in;
		// afterwards the row with id 5 is left out.
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "tap LeaderboardSwitch", "wait 1");
		Assert.True(Player.Shows("FriendsTitle") && Player.Shows("FriendConnectMessage"));
		Player.Do("tap Connect", "wait 5");
		Assert.False(Player.Shows("FriendConnectMessage"));
		Assert.Equal(new[] { "1 Tobias Pawley 20", "2 Greta Mousewood 8", "3 Molly Whiskerton 0" }, Player.Board("FriendScores"));
	}

	[Fact]
	public void EachRowLoadsItsPlayersPictureCroppedSquare()
	{
		Player.Start();
		Player.SaveRow("Bob", "1", 30);
		Player.SaveRow("Cara", "3", 12);
		Player.Do("wait 1", "tap Leaderboard", "wait 3");
		Texture[] pictures = StandIn.Objects.Where(o => o.name == "PlayerImage" && o.activeInHierarchy).Select(o => o.GetComponent<Renderer>().material.mainTexture).ToArray();
		Assert.Equal(2, pictures.Length);
		// Each picture is cropped to 150 by 150.
		Assert.All(pictures, p => Assert.True(p.width == 150 && p.height == 150));
	}
}
