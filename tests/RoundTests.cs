/*
 * Plays rounds and checks what happens in them: the start on grabbing the catnip, cats arriving
 * and scoring, the bar falling to a treat that cats eat and brawl over, and cats that sleep or
 * walk off. Player.Dodge keeps the mouse uncaught while each test waits, and an optional condition
 * ends it early. A false return means the mouse was caught or the condition never came.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// The round bar's current value, read as 0 once emptied and above 90 once refilled.
	/// </summary>
	static int Bar() { return Player.Find("RoundBar").GetComponent<EnergyBar>().valueCurrent; }

	[Fact]
	public void ARoundStartsOnGrabbingTheCatnip_CatsComeInAndScore_TheBarFalls_DraggingMovesTheMouse()
	{
		Player.Start();
		// One second after Play the mouse is out but the grab prompt is not; it appears within two
		// more seconds.
		Player.Do("wait 1", "tap Play", "wait 1");
		Assert.False(Player.Shows("Play"));
		Assert.True(Player.Shows("PlayerMouse") && !Player.Shows("GrabIt"));
		Assert.Equal(new[] { 0.6f }, Player.Sound("gameMusic"));
		Player.Do("wait 2");
		Assert.True(Player.Shows("GrabIt"));
		Player.Do("down PlayerMouse");
		Assert.False(Player.Shows("GrabIt"));
		Assert.True(Player.Dodge(4.1f));
		// About four seconds of play brings in two cats, scores two points and lowers the bar.
		Assert.Equal(2, Player.Cats().Count);
		Assert.Equal("2", Player.Text("Score"));
		Assert.InRange(Bar(), 85, 92);
		Player.DragTo(new Vector3(3f, -2f, 0f));
		Player.Do("wait 0.2");
		Assert.True(Vector3.Distance(new Vector3(3f, -2f, 0f), Player.Find("PlayerMouse").transform.position) < 0.1f);
	}

	[Fact]
	public void WhenTheBarEmptiesATreatLands_CatsEatIt_ThenItFadesAndTheRoundStartsAgain()
	{
		Player.Start();
		Player.PlayRound();
		// Waits up to 25 seconds for the treat; by then the bar has emptied.
		Assert.True(Player.Dodge(25f, () => Player.Shows("Treat(Clone)")));
		Assert.Equal(0, Bar());
		Assert.True(Player.Dodge(3f));
		Assert.NotEmpty(Player.Sound("munchingCat"));
		Assert.True(Player.Dodge(6f, () => Bar() > 90));
		Assert.Empty(Player.Sound("munchingCat"));
		Assert.True(Player.Dodge(1f));
		// A precision of 1 compares the alpha to one decimal place.
		Assert.Equal(1f, Player.Find("TreatEaten").GetComponent<tk2dSprite>().color.a, 1);
		Assert.True(Player.Dodge(10f, () => !Player.Shows("Treat(Clone)")));
	}

	[Fact]
	public void AnEatingCrowdMayBrawlAndKnockCatsOff()
	{
		// Seed 4 fixes the random run that this test depends on.
		Player.Start(seed: 4);
		Player.PlayRound();
		Assert.True(Player.Dodge(60f, () => Player.Sound("catBrawl").Any()));
		Assert.True(Player.Find("BrawlCloud").GetComponent<ParticleSystem>().isPlaying);
		Assert.Empty(Player.Sound("munchingCat"));
		Vector3 treat = Player.Find("Treat(Clone)").transform.position;
		// A cat knocked off near the treat has its collider turned off.
		Assert.True(Player.Dodge(1f, () => Player.Cats().Any(c => !c.GetComponent<Collider>().enabled && Vector3.Distance(c.transform.position, treat) < 1.5f)));
	}

	[Fact]
	public void ABoredCatSleeps_WakesWhenTheMouseComesNear_ElseWalksOffAndGoes()
	{
		Player.Start();
		Player.PlayRound();
		Assert.True(Player.Dodge(30f, () => Player.Cats().Count(c => Player.Clip(c).EndsWith("_Sleep")) >= 2));
		Vector3 mouse = Player.Find("PlayerMouse").transform.position;
		Cat sleeper = Player.Cats().Where(c => Player.Clip(c).EndsWith("_Sleep")).OrderBy(c => Vector3.Distance(c.transform.position, mouse)).First();
		Assert.True(sleeper.sleepEffect.activeSelf);
		int snores = Player.Sound("catSleep").Count;
		// Each sleeping cat plays its own snore source, so waking one drops the count by one.
		Assert.Equal(Player.Cats().Count(c => Player.Clip(c).EndsWith("_Sleep")), snores);
		Player.DragTo(sleeper.transform.position);
		Player.Do("wait 0.1");
		Assert.EndsWith("_Wake", Player.Clip(sleeper));
		Player.Do("wait 0.2");
		Assert.EndsWith("_Run", Player.Clip(sleeper));
		Assert.Equal(snores - 1, Player.Sound("catSleep").Count);

		Cat walker = null;
		// The condition stores the first cat with its collider off, the one walking away, in
		// walker.
		Assert.True(Player.Dodge(20f, () => (walker = Player.Cats().FirstOrDefault(c => !c.GetComponent<Collider>().enabled)) != null));
		Assert.True(Player.Shows("Scrunch(Clone)"));
		// The walker then has to be gone, comparing equal to null, within 11 seconds.
		Assert.True(Player.Dodge(11f, () => walker == null));
	}
}
