using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	[Fact]
	public void AGameStartsObjectsOfEveryKindMoveAndFreezeOnPause()
	{
		Play.NewDevice();
		AdriftGame game = GameScene.Build(AdriftGame.GameType.TIMED);
		Engine.Step(Play.Frame);
		Assert.Equal(AdriftGame.GameState.GAME_STARTING, game.GetGameState());
		Program.Run(3);
		Assert.Equal(AdriftGame.GameState.GAME_PLAYING, game.GetGameState());
		Assert.NotEmpty(Object.FindObjectsOfType<MovingObject>());

		List<MovingObject> all = game.m_SpawnPrefabs.Select(p => game.AddObjectToScene(p, p.transform.position).GetComponent<MovingObject>()).ToList();
		Program.Run(0.5f);
		Dictionary<MovingObject, Vector3> before = all.ToDictionary(o => o, o => o.transform.position);
		Program.Run(0.5f);
		Assert.All(all, o => Assert.NotEqual(before[o], o.transform.position));
		Assert.True(all.OfType<Invader>().Single().transform.position.y < before[all.OfType<Invader>().Single()].y);
		Assert.True(all.OfType<SpaceCow>().Single().transform.position.y > before[all.OfType<SpaceCow>().Single()].y);
		Assert.True(all.OfType<Satellite>().Single().transform.position.x > before[all.OfType<Satellite>().Single()].x);
		Assert.True(all.OfType<ShootingStar>().Single().transform.position.x < before[all.OfType<ShootingStar>().Single()].x);

		Engine.Pause(true);
		before = all.ToDictionary(o => o, o => o.transform.position);
		Program.Run(1);
		Assert.Equal(AdriftGame.GameState.GAME_PAUSED, game.GetGameState());
		Assert.All(all, o => Assert.Equal(before[o], o.transform.position));
		Engine.Pause(false);
		Assert.Equal(AdriftGame.GameState.GAME_PLAYING, game.GetGameState());
	}

	[Fact]
	public void AVolleyKillsItsTargetsForPointsTimesTheirNumber()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		game.AddToShotLevel();
		Invader a = Play.Spawn<Invader>(game);
		Invader b = Play.Spawn<Invader>(game);
		List<string> texts = new List<string>();

		Play.Shoot(a, b);
		for (int ii = 0; ii < 30; ++ii)
		{
			Engine.Step(Play.Frame);
			texts.AddRange(Object.FindObjectsOfType<PointText>().Select(t => t.GetComponent<SpriteText>().Text));
		}

		Assert.False(a);
		Assert.False(b);
		Assert.Equal(new[] { "20" }, texts.Distinct());
		Assert.Equal("40", game.m_ScoreText.Text);
	}

	[Fact]
	public void EachKindGetsItsLaserAndEachLaserSoundPlaysOnceAVolley()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		for (int ii = 0; ii < 4; ++ii)
			game.AddToShotLevel();
		MovingObject[] targets = { Play.Spawn<Invader>(game), Play.Spawn<Invader>(game), Play.Spawn<SpaceCow>(game),
			Play.Spawn<SpacePig>(game), Play.Spawn<ShootingStar>(game) };

		string[] sounds = Play.Output(() => Play.Shoot(targets)).Split('\n');

		Assert.Equal(new[] { "Laser(Clone)", "Laser(Clone)", "MeteorLaser(Clone)", "SaveLaser(Clone)", "SaveLaser(Clone)" },
			Object.FindObjectsOfType<Laser>().Select(l => l.gameObject.name).OrderBy(n => n));
		Assert.Single(sounds, "sound: Laser");
		Assert.Single(sounds, "sound: SaveLaser");
	}

	[Fact]
	public void ALaserWhoseTargetIsGoneGoesAndScoresNothing()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		Invader invader = Play.Spawn<Invader>(game);
		Play.Shoot(invader);
		Assert.Single(Object.FindObjectsOfType<Laser>());

		Object.Destroy(invader.gameObject);
		Program.Run(1);
		Assert.Empty(Object.FindObjectsOfType<Laser>());
		Assert.Equal("0", game.m_ScoreText.Text);
	}

	[Fact]
	public void TouchTakesOnlyAliveObjectsWhileTheVolleyHasRoom()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		Invader a = Play.Spawn<Invader>(game);
		Invader b = Play.Spawn<Invader>(game);
		Satellite satellite = Play.Spawn<Satellite>(game);
		a.SetState(AdriftGame.ObjectState.SPAWN);	// it goes ALIVE in its next update

		Input.mouseDown = true;
		foreach (MovingObject obj in new MovingObject[] { a, b, a, satellite })
		{
			Input.mousePosition = obj.GetBounds().center;
			Engine.Step(Play.Frame);
		}

		Assert.Equal(AdriftGame.ObjectState.TARGETED, b.GetState());
		Assert.Equal(AdriftGame.ObjectState.ALIVE, a.GetState());	// the volley of one is full
		Assert.Equal(AdriftGame.ObjectState.TOUCHED, satellite.GetState());
	}

	[Fact]
	public void MissesCostPointsAndEndAnArcadeGameWhichSavesTheScore()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.ARCADE);
		game.m_MaxMisses = 2;
		game.m_SpawnPrefabs[0].GetComponent<Invader>().m_VelocityYMin = -20;
		Play.Spawn<Invader>(game);
		Play.Spawn<Invader>(game);

		Play.Until(() => game.GetGameState() == AdriftGame.GameState.GAME_OVER);

		Assert.Equal("-60", game.m_ScoreText.Text);
		PointText shown = Object.FindObjectsOfType<PointText>().First();
		Assert.Equal("-30", shown.GetComponent<SpriteText>().Text);
		Assert.True(game.GetScreenBounds(0).Contains(new Vector3(shown.transform.position.x, shown.transform.position.y, 0)));
		Assert.Equal(-60, Camera.main.GetComponent<HighScores>().GetHighestScoreOfType(AdriftGame.GameType.ARCADE).m_Score);
		Assert.Equal((int)AdriftGame.GameType.ARCADE, HighScores.GetCameFrom());
	}

	[Fact]
	public void AWedgeThatEscapesOffTheTopCostsTwentyAndCountsAsAMiss()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.ARCADE);
		game.m_MaxMisses = 1;
		Play.Spawn<Wedge>(Abducting(game));

		Play.Until(() => game.GetGameState() == AdriftGame.GameState.GAME_OVER, 60);
		Assert.Equal("-20", game.m_ScoreText.Text);
	}

	// A game whose wedges always beam up a cow
	static AdriftGame Abducting(AdriftGame game)
	{
		Wedge wedge = game.m_SpawnPrefabs[1].GetComponent<Wedge>();
		wedge.m_AbductOdds = 1;
		wedge.m_AbductYMinThreshold = -100;
		wedge.m_AbductYMaxThreshold = 100;
		return game;
	}

	[Fact]
	public void ATimedGameEndsAfterItsTime()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		game.m_GameTime = 5;
		Program.Run(4.8f);
		Assert.Equal(AdriftGame.GameState.GAME_PLAYING, game.GetGameState());
		Program.Run(0.3f);
		Assert.Equal(AdriftGame.GameState.GAME_OVER, game.GetGameState());
		Assert.Single(Camera.main.GetComponent<HighScores>().GetLocalScores(AdriftGame.GameType.TIMED));
	}

	[Fact]
	public void SpeedsScaleWithTheLevel()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		Assert.Equal(2, game.CalcSpeed(2, 0));
		Program.Run(20);
		Assert.Equal(2, game.GetLevel());
		Assert.Equal(2.2f, game.CalcSpeed(2, 0), 3);
		Assert.Equal(2, game.CalcVariance(2, 0));
	}

	[Fact]
	public void AWedgeBeamsUpACowAndDropsItWhenShot()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		Wedge wedge = Play.Spawn<Wedge>(Abducting(game));

		Play.Until(() => Object.FindObjectsOfType<Cow>().Length == 1);
		Cow cow = Object.FindObjectsOfType<Cow>().Single();
		float y = cow.transform.position.y;
		Program.Run(0.5f);
		Assert.True(cow.transform.position.y > y);	// beamed up
		Assert.Equal(AdriftGame.ObjectState.SPAWN, cow.GetState());

		Play.Shoot(wedge);
		Play.Until(() => !wedge);
		Assert.Equal(AdriftGame.ObjectState.ALIVE, cow.GetState());
		Program.Run(1);
		y = cow.transform.position.y;
		Program.Run(1);
		Assert.True(cow.transform.position.y < y);	// falls

		Play.Shoot(cow);
		Play.Until(() => !cow);
		Assert.Equal("20", game.m_ScoreText.Text);	// the wedge and the cow

		// A cow beamed up with no wedge to climb to grows to full size
		Cow lone = game.AddObjectToScene(wedge.m_Cow, Vector3.zero).GetComponent<Cow>();
		Program.Run(3);
		Assert.Equal(Vector3.one, lone.transform.localScale);
	}

	[Fact]
	public void ACarrierFliesInHoversAndDropsItsChildren()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		Carrier carrier = Play.Spawn<Carrier>(game);

		Vector3 hover = Vector3.zero;
		Play.Until(() => { Vector3 last = hover; hover = carrier.transform.position; return last.Equals(hover); });
		Assert.True(game.GetScreenBounds(0).Contains(new Vector3(hover.x, hover.y, 0)));
		Assert.Empty(Object.FindObjectsOfType<Invader>());

		Play.Until(() => Object.FindObjectsOfType<Invader>().Length > 0);
		Assert.InRange(Object.FindObjectsOfType<Invader>().Length, 2, 6);
		Assert.Equal(hover, carrier.transform.position);

		// One whose drop roll fails moves on after its hover all the same
		game.m_SpawnPrefabs.First(p => p.GetComponent<Carrier>()).GetComponent<Carrier>().m_DropOdds = 0;
		Carrier other = Play.Spawn<Carrier>(game);
		Play.Until(() => !other, 60);
	}

	[Fact]
	public void ATouchedSatelliteChargesTheStation()
	{
		AdriftGame game = Play.Game(AdriftGame.GameType.TIMED);
		Satellite satellite = Play.Spawn<Satellite>(game);
		Play.Until(() => satellite.transform.position.x > -8);

		Play.Shoot(satellite);

		Assert.Equal(2, game.GetShotLevel());
		Assert.True(Play.Sound("Charge").isPlaying);
		Assert.Equal(1.1f, Play.Sound("Charge").pitch, 3);
		ChargeTank[] tanks = Object.FindObjectsOfType<ChargeTank>();
		Assert.Equal(1, tanks.Count(t => t.GetComponent<PackedSprite>().CurAnimIndex == 1));
		Program.Run(3.1f);
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, tanks.Select(t => t.GetComponent<PackedSprite>().CurAnimIndex));
		Assert.Equal(AdriftGame.ObjectState.ALIVE, satellite.GetState());

		Play.Shoot(satellite);
		Assert.Equal(AdriftGame.ObjectState.TOUCHED, satellite.GetState());
		Assert.Equal(2, game.GetShotLevel());	// it charges only on its first touch
		for (int ii = 0; ii < 5; ++ii)
			game.AddToShotLevel();
		Assert.Equal(5, game.GetShotLevel());
	}
}
