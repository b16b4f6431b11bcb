// Builds the game's scene in code, as the engine's scene file would: the camera carrying the game
// and its managers, the station, the charge meter, the HUD, and a prefab for every object. Fields
// are filled by name, as the scene file fills them.
using System.Linq;
using UnityEngine;

public static class GameScene
{
	public static AdriftGame Build(AdriftGame.GameType type)
	{
		Engine.Reset();
		// With orthographic size 15, this 320 by 480 screen makes AdriftGame.GetScreenBounds
		// report a view 30 units tall and 15 * 320 / 480 * 2 = 20 units wide.
		Screen.width = 320;
		Screen.height = 480;

		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>().orthographicSize = 15;
		AdriftGame game = cam.AddComponent<AdriftGame>();
		SoundManager sound = cam.AddComponent<SoundManager>();
		// Every public AudioClip field of SoundManager gets a half-second clip named after the
		// field minus its first two characters, so a field named m_Boom would hold a clip named
		// Boom.
		foreach (System.Reflection.FieldInfo field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			AudioClip clip = new AudioClip();
			clip.name = field.Name.Substring(2);
			clip.length = 0.5f;
			field.SetValue(sound, clip);
		}
		cam.AddComponent<HighScores>();
		cam.AddComponent<GUID>();

		// This single dying-particles prefab is handed to every MovingObject prefab that Prefab<T>
		// makes.
		GameObject dying = Engine.MakePrefab(new GameObject("DyingParticles"));
		dying.AddComponent<ParticleEmitter>();

		Station station = new GameObject("Station").AddComponent<Station>();
		station.m_Laser = Prefab<Laser>("Laser", dying).gameObject;
		station.m_SaveLaser = Prefab<Laser>("SaveLaser", dying).gameObject;
		station.m_MeteorLaser = Prefab<Laser>("MeteorLaser", dying).gameObject;

		// The meter in the top left corner, its tanks in a row to its right
		ChargeMeter meter = new GameObject("ChargeMeter").AddComponent<ChargeMeter>();
		meter.gameObject.AddComponent<Renderer>();
		// With a camera centred on the origin, x -9 and y 13 sit just inside the half-width 10 and
		// half-height 15 worked out above.
		meter.transform.position = new Vector3(-9, 13, -1);
		GameObject previous = meter.gameObject;
		// Each tank offsets from the one before it, and the first from the meter, which chains the
		// five into a row.
		for (int ii = 1; ii <= 5; ++ii)
		{
			GameObject tank = new GameObject("ChargeTank" + ii);
			tank.transform.position = new Vector3(0, 13, -1);
			tank.AddComponent<Renderer>();
			tank.AddComponent<PackedSprite>().animations = new SpriteAnim[] { new SpriteAnim(), new SpriteAnim() };
			tank.AddComponent<ChargeTank>();
			OffsetFrom offset = tank.AddComponent<OffsetFrom>();
			offset.m_OffsetFrom = previous;
			offset.m_OffsetX = 0.25f;
			// Tank ii goes into the ChargeMeter field whose name is m_ChargeTank followed by ii,
			// so those five names must match the field names.
			typeof(ChargeMeter).GetField("m_ChargeTank" + ii).SetValue(meter, tank);
			previous = tank;
		}

		game.m_ScoreText = new GameObject("Score").AddComponent<SpriteText>();
		GameObject pointText = Engine.MakePrefab(new GameObject("PointText"));
		pointText.AddComponent<SpriteText>();
		pointText.AddComponent<PointText>().m_MoveY = 0.05f;
		game.m_PointText = pointText;
		game.m_ChargeMeter = meter;
		game.m_Station = station;
		game.m_GameType = type;
		// One second between spawns, half of AdriftGame's default of 2.
		game.m_SpawnDelay = 1;

		// Objects that fall get negative y speeds
		Invader invader = Prefab<Invader>("Invader", dying);
		invader.m_VelocityYMin = -1.5f;
		// Passed to AdriftGame.CalcVariance, a min of -1.5 and a variance of -1.5 give a speed
		// from -1.5 to -3.
		invader.m_VelocityYVariance = -1.5f;
		Cow cow = Prefab<Cow>("Cow", dying);
		Wedge wedge = Prefab<Wedge>("Wedge", dying);
		wedge.gameObject.AddComponent<LineRenderer>();
		wedge.m_Cow = cow.gameObject;
		wedge.m_AbductOdds = 0.5f;
		wedge.m_VelocityYMin = -2;
		wedge.m_VelocityYVariance = -1;
		wedge.m_VelocityXMin = 3;
		wedge.m_VelocityXVariance = 1;
		Carrier carrier = Prefab<Carrier>("Carrier", dying);
		// Twice the width of 2 that Prefab<T> gives every sprite.
		carrier.GetComponent<PackedSprite>().width = 4;
		carrier.m_Mech = invader.gameObject;
		carrier.m_MoveSpeedMin = 2.5f;
		carrier.m_MoveSpeedVariance = 1;
		Ally ally = Prefab<Ally>("Ally", dying);
		Lit(ally.gameObject, new Vector3(12, 8, 1));
		ally.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
		ally.m_VelocityYMin = -1.5f;
		ally.m_VelocityYVariance = -1;
		ally.m_VelocityXMin = 0.5f;
		ally.m_VelocityXVariance = 1;
		Satellite satellite = Prefab<Satellite>("Satellite", dying);
		Lit(satellite.gameObject, new Vector3(3, 2, 1));
		satellite.gameObject.AddComponent<ParticleEmitter>();
		// The satellite is aimed at the station, which AdriftGame charges instead of shooting
		// satellites.
		satellite.target = station.gameObject;
		satellite.m_VelocityXMin = 3;
		satellite.m_VelocityXVariance = 1;
		ShootingStar star = Prefab<ShootingStar>("ShootingStar", dying);
		star.gameObject.AddComponent<TrailRenderer>().time = 0.5f;
		star.m_MoveSpeed = 6;
		// AdriftGame picks each spawn with Random.Range over this array, so each of the nine is
		// equally likely; the cow joins the game only through the wedge.
		game.m_SpawnPrefabs = new GameObject[] { invader.gameObject, wedge.gameObject, carrier.gameObject, ally.gameObject,
			Prefab<SpaceCow>("SpaceCow", dying).gameObject, Prefab<SpacePig>("SpacePig", dying).gameObject,
			Prefab<Portolet>("Portolet", dying).gameObject, satellite.gameObject, star.gameObject };

		return game;
	}

	// A sprite that idles and shows it is targeted (both looping), then plays its save animation
	// once
	static T Prefab<T>(string name, GameObject dying) where T : MovingObject, new()
	{
		GameObject go = Engine.MakePrefab(new GameObject(name));
		// At PackedSprite's default of 15 frames a second, these 6 frames last 0.4 seconds before
		// the sprite stops on frame 5.
		SpriteAnim save = new SpriteAnim();
		save.frameCount = 6;
		save.loop = false;
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		sprite.width = sprite.height = 2;
		// Index 2 holds the save animation, after two looping ones.
		sprite.animations = new SpriteAnim[] { new SpriteAnim(), new SpriteAnim(), save };
		T obj = go.AddComponent<T>();
		obj.m_DyingParticles = dying;
		return obj;
	}

	// A mesh with its lit material and its highlight
	static void Lit(GameObject go, Vector3 size)
	{
		Renderer mesh = go.AddComponent<Renderer>();
		mesh.size = size;
		mesh.materials = new Material[] { new Material { name = "lit" }, new Material { name = "highlight" } };
	}
}
