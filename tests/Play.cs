// Drives the engine stand-in for the tests: a fresh scene (the example's) with its own saved
// settings, frames, and the pointer.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public const float Frame = 1.0f / 30;

	// A new device: no saved settings.
	public static void NewDevice()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "adrift-" + Guid.NewGuid() + ".json");
		UnityEngine.Random.seed = 1;
	}

	// A game in play, with nothing spawned by the game itself.
	public static AdriftGame Game(AdriftGame.GameType type)
	{
		NewDevice();
		AdriftGame game = GameScene.Build(type);
		game.m_SpawnDelay = 1000;
		Until(() => game.GetGameState() == AdriftGame.GameState.GAME_PLAYING);
		Engine.Step(Frame);	// the first spawn
		foreach (MovingObject obj in UnityEngine.Object.FindObjectsOfType<MovingObject>())
			UnityEngine.Object.Destroy(obj.gameObject);
		Engine.Step(Frame);
		return game;
	}

	public static T Spawn<T>(AdriftGame game) where T : MovingObject
	{
		GameObject prefab = game.m_SpawnPrefabs.First(p => p.GetComponent<T>());
		T obj = game.AddObjectToScene(prefab, prefab.transform.position).GetComponent<T>();
		Engine.Step(Frame);
		return obj;
	}

	public static void Until(Func<bool> done, float seconds = 30)
	{
		for (float end = Time.time + seconds; !done(); )
		{
			Assert.True(Time.time < end, "timed out");
			Engine.Step(Frame);
		}
	}

	// Presses on each object in turn, one a frame, then lets go.
	public static void Shoot(params MovingObject[] targets)
	{
		foreach (MovingObject obj in targets)
		{
			Input.mousePosition = obj.GetBounds().center;
			Input.mouseDown = true;
			Engine.Step(Frame);
		}
		Input.mouseDown = false;
		Engine.Step(Frame);
	}

	// What the code prints while it runs.
	public static string Output(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			run();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static AudioSource Sound(string clip)
	{
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().First(s => s.clip.name == clip);
	}
}
