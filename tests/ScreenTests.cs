/*
 * Checks single screen and effect components, most of them on a reset engine stepped one frame at
 * a time. The tests that need a game use Play.Game, which gives a playing scene with no spawned
 * objects. Results are read from component state such as SpriteText.Text, transforms, sprite
 * animation indexes and printed console text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void TheCreditsShowTheVersion()
	{
		Engine.Reset();
		GameObject screen = new GameObject();
		Credits credits = screen.AddComponent<Credits>();
		credits.m_VersionText = screen.AddComponent<SpriteText>();
		Engine.Step(Play.Frame);
		Assert.Equal("Version: 1.0.1", credits.m_VersionText.Text);
	}

	[Fact]
	public void BuyFullVersionOpensTheStoreLink()
	{
		// Play.Output captures the console, so opening the store is seen as printed text.
		Assert.Contains("market://details?id=com.example.anb", Play.Output(GameAds.BuyFullVersion));
	}

	[Fact]
	public void OffsetFromPlacesOnceBesideItsTarget()
	{
		Engine.Reset();
		GameObject target = new GameObject();
		target.AddComponent<Renderer>().size = new Vector3(2, 2, 1);
		target.transform.position = new Vector3(1, 5, 0);
		OffsetFrom placed = new GameObject().AddComponent<OffsetFrom>();
		placed.transform.position = new Vector3(0, 3, 0);
		placed.m_OffsetFrom = target;
		placed.m_OffsetX = 0.5f;
		placed.m_OffsetY = -1;

		Engine.Step(Play.Frame);
		Assert.Equal(new Vector3(3.5f, 5, 0), placed.transform.position);	// x: 1 + 0.5 + 2, y: 3 + 5 - 1 - 2
		// After moving the target, the placed object stays where it was, so the offset is applied
		// once, on the first frame.
		target.transform.position = Vector3.zero;
		Engine.Step(Play.Frame);
		Assert.Equal(new Vector3(3.5f, 5, 0), placed.transform.position);
	}

	[Fact]
	public void APointTextGrowsFadesInAndOutThenGoes()
	{
		Engine.Reset();
		GameObject go = new GameObject();
		SpriteText text = go.AddComponent<SpriteText>();
		PointText points = go.AddComponent<PointText>();
		points.m_MoveY = 0.1f;
		points.SetScale(2);	// 0.625 s, growing to 1.4
		points.Invert();

		// At 0.3 s the text is almost fully faded in, has moved below 0 (Invert turns the positive
		// m_MoveY downward), and has grown to about 1.1.
		Program.Run(0.3f);
		Assert.InRange(text.Color.a, 0.95f, 1);
		Assert.True(go.transform.position.y < 0);
		Assert.InRange(go.transform.localScale.x, 1.05f, 1.15f);
		Program.Run(0.3f);
		Assert.InRange(go.transform.localScale.x, 1.3f, 1.4f);
		Assert.True(go);
		// At 0.7 s the 0.625 s lifetime has passed; Unity's bool conversion of a destroyed object
		// gives false.
		Program.Run(0.1f);
		Assert.False(go);
	}

	[Fact]
	public void AMissAtTheTopShowsItsPointsInsideTheScreenMovingDown()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		// Reports -30 points at y = 30, above the visible area; the text must be placed inside the
		// screen bounds and then move down.
		game.HitOrMiss(new Vector3(0, 30, 0), -30);
		Engine.Step(Play.Frame);
		Transform text = Object.FindObjectsOfType<PointText>().Single().transform;
		Vector3 shown = text.position;

		Assert.True(game.GetScreenBounds(0).Contains(shown));
		Engine.Step(Play.Frame);
		Assert.True(text.position.y < shown.y);
	}

	[Fact]
	public void TheChargeMeterFillsTanksUpToTheLevel()
	{
		Play.Game(AdriftGame.GameType.TIMED);
		ChargeMeter meter = Object.FindObjectsOfType<ChargeMeter>().Single();
		ChargeTank[] tanks = Object.FindObjectsOfType<ChargeTank>();

		meter.SetChargeLevel(3);
		// Three of the five tanks show animation index 1 and the rest index 0.
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, tanks.Select(t => t.GetComponent<PackedSprite>().CurAnimIndex));
		meter.SetChargeLevel(0);
		meter.SetChargeLevel(6);
		Assert.Equal(new[] { 1, 1, 1, 0, 0 }, tanks.Select(t => t.GetComponent<PackedSprite>().CurAnimIndex));
		// The tanks come back ordered left to right, which the index-by-index comparisons above
		// depend on.
		Assert.True(tanks[1].transform.position.x > tanks[0].transform.position.x);
	}

	[Fact]
	public void SmoothRandomChangesLittleFromFrameToFrameAndMuchOverTime()
	{
		Engine.Reset();
		float first = SmoothRandom.Get(100);
		Vector3 firstVector = SmoothRandom.GetVector3(1);
		Engine.Step(Play.Frame);
		// Within one 1/30 s frame each value moves by no more than 0.01, and after 100 s both
		// values differ by more than 0.05.
		Assert.InRange(SmoothRandom.Get(100) - first, -0.01f, 0.01f);
		Assert.InRange((SmoothRandom.GetVector3(1) - firstVector).magnitude, 0, 0.01f);
		Program.Run(100);
		Assert.True(Mathf.Abs(SmoothRandom.Get(100) - first) > 0.05f);
		Assert.True((SmoothRandom.GetVector3(1) - firstVector).magnitude > 0.05f);
	}
}
