/*
 * Plays whole rounds through Player and checks what follows a catch: the new best on the game-over
 * screen, the sounds, the Marathon button, replaying, the idle return to the menu, a best kept
 * across restarts and where Escape leads. The first round on a fresh folder always sets the best,
 * so a later and quicker catch must show the plain score screen.
 */
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class GameOverTests
{
	[Fact]
	public void CaughtShowsTheNewBestThenTheScoreScreen_WithReplayMarathonAndTheCat()
	{
		Player.Start();
		Player.PlayRound();
		Assert.True(Player.Dodge(6f));
		int best = Player.GetCaught();
		Assert.Equal(best.ToString(), Player.Text("HighScoreText"));
		Assert.Contains("Handheld.Vibrate", Player.Log.ToString());
		// Six seconds of dodging must earn a few points, so the replay's immediate catch below
		// scores less and the best stays.
		Assert.True(best >= 3);
		Assert.True(Player.Shows("NewBest"));
		Player.Do("wait 1");
		Assert.True(Player.Shows("Stamp1") && Player.Shows("Stamp2"));
		Assert.Empty(Player.Sound("gameMusic"));
		Assert.Equal(new[] { 1f }, Player.Sound("titleMusic"));
		Assert.True(Player.Find("GameOverCat").GetComponent<tk2dSpriteAnimator>().Playing);
		// Two taps on Marathon play no blast; only the third tap does.
		Player.Do("tap Marathon", "tap Marathon");
		Assert.Empty(Player.Sound("frogBlast"));
		Player.Do("tap Marathon");
		Assert.NotEmpty(Player.Sound("frogBlast"));

		Player.Do("tap Replay", "wait 2", "down PlayerMouse");
		Assert.True(GameController.instance.gameRunning);
		int score = Player.GetCaught();
		Assert.True(Player.Shows("ScoreScreen") && !Player.Shows("NewHighScore"));
		Assert.Equal(score.ToString(), Player.Text("ScoreText"));
		Assert.True(score < best);
		Assert.Equal(best.ToString(), Player.Text("BestText"));
	}
}

public class GameOverRuleTests
{
	[Fact]
	public void TheBestScoreIsKeptAcrossRestarts()
	{
		Player.Start();
		Player.PlayRound();
		int best = Player.GetCaught();
		// Restarting on the same folder reuses its prefs file, which holds the best.
		Player.Start(folder: Player.Folder);
		Player.Do("wait 1", "tap Leaderboard", "wait 3");
		Assert.Equal(best.ToString(), Player.Text("YourBestScore"));
	}

	[Fact]
	public void TheGameOverScreenGoesBackToTheMenuAfterThirtyIdleSeconds()
	{
		Player.Start();
		Player.PlayRound();
		Player.GetCaught();
		// GetCaught has already waited one second after release, so these two checks put the idle
		// limit between 29 and 32 seconds after the catch.
		Player.Do("wait 28");
		Assert.False(Player.Shows("Play"));
		Player.Do("wait 3");
		Assert.True(Player.Shows("Play") && !Player.Shows("NewHighScore"));
		Assert.Equal(0f, Player.Find("MenuTransition").GetComponent<tk2dSprite>().color.a);
	}

	[Fact]
	public void EscapeLeavesTheLeaderboardForTheGameOverScreen_ThenTheGameOverScreenForTheMenu()
	{
		Player.Start();
		Player.PlayRound();
		Player.GetCaught();
		Player.Do("wait 1", "tap Leaderboard", "wait 3", "key Escape", "wait 2");
		Assert.True(Player.Shows("ScoreScreen") && !Player.Shows("Back"));
		Player.Do("key Escape", "wait 2");
		Assert.True(Player.Shows("Play") && !Player.Shows("ScoreScreen"));
	}
}
