/*
 * Checks SoundManager in a game scene, finding each AudioSource by clip name through Play.Sound.
 * It covers which sources start for a sound type, how a type with two clips picks one, the pitch
 * and volume setters, how the tractor beam counts plays, and how a looping sound follows pause and
 * game over. Play.Game seeds Random with 1, so the picks repeat from run to run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SoundTests
{
	static SoundManager Sounds()
	{
		Play.Game(AdriftGame.GameType.TIMED);
		return Camera.main.GetComponent<SoundManager>();
	}

	[Fact]
	public void SoundsPlayPickAVariantAndTakeTheirPitchAndVolume()
	{
		SoundManager sounds = Sounds();

		sounds.PlaySound(SoundManager.SoundTypes.LASER);
		Assert.True(Play.Sound("Laser").isPlaying);

		HashSet<string> picked = new HashSet<string>();
		// Both explosion sources are stopped before each play, so exactly one is playing
		// afterwards; over ten plays both clips must be picked, each with a pitch from 1 to 1.25.
		for (int ii = 0; ii < 10; ++ii)
		{
			Play.Sound("Explode1").Stop();
			Play.Sound("Explode2").Stop();
			sounds.PlaySound(SoundManager.SoundTypes.EXPLODE);
			AudioSource played = Play.Sound("Explode1").isPlaying ? Play.Sound("Explode1") : Play.Sound("Explode2");
			Assert.NotEqual(Play.Sound("Explode1").isPlaying, Play.Sound("Explode2").isPlaying);
			Assert.InRange(played.pitch, 1f, 1.25f);
			picked.Add(played.clip.name);
		}
		Assert.Equal(2, picked.Count);

		sounds.SetPitch(SoundManager.SoundTypes.CHARGE, 1.3f);
		Assert.Equal(1.3f, Play.Sound("Charge").pitch);
		// Volume is clamped to 0..1: 1.5 gives 1, and -0.2 gives 0.
		sounds.SetVolume(1.5f);
		Assert.Equal(1, Play.Sound("Laser").volume);
		sounds.SetVolume(-0.2f);
		Assert.Equal(0, Play.Sound("Charge").volume);
	}

	[Fact]
	public void TheTractorBeamStopsOnlyWhenEveryPlayIsStopped()
	{
		SoundManager sounds = Sounds();
		sounds.PlaySound(SoundManager.SoundTypes.TRACTOR_BEAM);
		// Two plays need two stops; the first stop leaves the beam running.
		sounds.PlaySound(SoundManager.SoundTypes.TRACTOR_BEAM);

		sounds.StopSound(SoundManager.SoundTypes.TRACTOR_BEAM);
		Assert.True(Play.Sound("TractorBeam").isPlaying);
		sounds.StopSound(SoundManager.SoundTypes.TRACTOR_BEAM);
		Assert.False(Play.Sound("TractorBeam").isPlaying);
	}

	[Fact]
	public void TheLoopPausesResumesAndStopsWithTheGame()
	{
		SoundManager sounds = Sounds();
		AdriftGame game = Camera.main.GetComponent<AdriftGame>();
		// A five-second game ends well within Play.Until's 30 s limit.
		game.m_GameTime = 5;
		sounds.PlaySound(SoundManager.SoundTypes.TRACTOR_BEAM);
		sounds.PlaySound(SoundManager.SoundTypes.LASER);

		// Pausing stops the looping beam, and unpausing starts it again.
		Engine.Pause(true);
		Engine.Step(Play.Frame);
		Assert.False(Play.Sound("TractorBeam").isPlaying);
		Assert.True(Play.Sound("Laser").isPlaying);	// a one-shot finishes
		Engine.Pause(false);
		Engine.Step(Play.Frame);
		Assert.True(Play.Sound("TractorBeam").isPlaying);

		Play.Until(() => game.GetGameState() == AdriftGame.GameState.GAME_OVER);
		// One more frame after GAME_OVER is needed before the beam is checked as stopped.
		Engine.Step(Play.Frame);
		Assert.False(Play.Sound("TractorBeam").isPlaying);
	}
}
