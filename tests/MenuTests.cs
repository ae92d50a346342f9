/*
 * Boots the scenes in turn and checks the menu: splash to intro to game on timers, the intro clip
 * picked by screen size, the tablet layout, the music switch, the Facebook button and quitting on
 * Escape. The default screen, 1136x640, gets the universal intro clip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BootShowsTheSplashThenTheIntroMovieThenTheGame()
	{
		Player.Start("Splash");
		Assert.True(Player.Shows("SplashLogo"));
		// The splash has ended by 5.4 seconds, and the intro movie by 6.1 seconds after that.
		Player.Do("wait 5.4");
		Assert.Equal("Intro", StandIn.Scene);
		Assert.True(Player.Shows("IntroVideo_Universal"));
		Player.Do("wait 6.1");
		Assert.Equal("Game", StandIn.Scene);
		Assert.True(Player.Shows("Play"));
	}

	[Theory]
	[InlineData("1024x768", "IntroVideo_Tablet")]
	[InlineData("960x640", "IntroVideo_iPhone4")]
	public void TheIntroMovieIsTheOneForTheScreen(string screen, string video)
	{
		Player.Start("Intro", screen);
		// Exactly one active object carries an IntroVideo, and it is named for the screen.
		Assert.Equal(new[] { video }, StandIn.Objects.Where(o => o.activeInHierarchy && o.GetComponent<IntroVideo>() != null).Select(o => o.name));
	}

	[Fact]
	public void TheMenuShowsTitleButtonsMusicAndCrossingCats_AndEscapeQuits()
	{
		Player.Start();
		Player.Do("wait 5");
		// The name is passed as the failure message, so a missing item is named in the result.
		foreach (string name in new[] { "TitleLogo", "Play", "Leaderboard", "FacebookLogo", "MusicSwitch", "Background" }) Assert.True(Player.Shows(name), name);
		Assert.Equal(new[] { 1f }, Player.Sound("titleMusic"));
		GameObject cat = StandIn.Objects.First(o => o.activeInHierarchy && o.GetComponent<CatMenu>() != null);
		Vector3 from = cat.transform.position;
		Player.Do("wait 1");
		// A menu cat travels more than one unit in a second.
		Assert.True(Vector3.Distance(from, cat.transform.position) > 1f);
		Player.Do("key Escape");
		// Escape on the menu asks the application to quit, which StandIn records.
		Assert.True(StandIn.QuitRequested);
	}

	[Fact]
	public void ATabletGetsItsBackgroundAndLayout()
	{
		Player.Start(screen: "1024x768");
		Player.Do("wait 1.5");
		Assert.True(Player.Shows("TabletBackground") && !Player.Shows("Background"));
		Assert.Equal(new Vector3(0f, 3f, 0f), Player.Find("Title").transform.localPosition);
		Assert.Equal(0.8f, Player.Find("Title").transform.localScale.x);
		Player.Do("tap Leaderboard", "wait 3");
		// The tablet layout hides the cat heads on the leaderboard and moves and shrinks the list
		// as it does the title.
		Assert.False(Player.Shows("CatHeads"));
		Assert.Equal(new Vector3(0f, 0.5f, 0f), Player.Find("WorldScores").transform.localPosition);
		Assert.Equal(0.8f, Player.Find("WorldScores").transform.localScale.x);
	}

	[Fact]
	public void TheMusicSwitchMutesAndUnmutesTheMusic()
	{
		Player.Start();
		Player.Do("wait 1", "tap MusicSwitch");
		Assert.Equal(new[] { 0f }, Player.Sound("titleMusic"));
		// Sprite 1 marks the muted switch, and the mute carries into the round's music.
		Assert.Equal(1, Player.Find("MusicSwitch").GetComponent<tk2dSprite>().spriteId);
		Player.Do("tap Play", "wait 1.5");
		Assert.Equal(new[] { 0f }, Player.Sound("gameMusic"));
		// A fresh Start uses a new folder, so the earlier mute does not carry over; after two taps
		// the music is unmuted.
		Player.Start();
		Player.Do("wait 1", "tap MusicSwitch", "tap MusicSwitch");
		Assert.Equal(new[] { 1f }, Player.Sound("titleMusic"));
		Assert.Equal(0, Player.Find("MusicSwitch").GetComponent<tk2dSprite>().spriteId);
	}

	[Fact]
	public void TheFacebookButtonOpensTheGamesPage()
	{
		Player.Start();
		Player.Do("wait 1", "tap FacebookLogo", "wait 0.5");
		// The opened link is read from the console output that Start redirected into Player.Log.
		Assert.Contains("Application.OpenURL: https://www.facebook.com/NippyCats", Player.Log.ToString());
	}
}
