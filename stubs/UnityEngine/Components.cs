// Stand-in for the Unity engine's built-in components (Camera, Light, Renderer, TrailRenderer,
// LineRenderer, Material, AudioClip, AudioSource, ParticleEmitter): not the engine and no renderer
// or sound device, only the members the game's scripts and the example call. A sound that plays is
// printed, as the device's speaker would make it heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic, looking down z.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Scene)
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam)
						return cam;
				}
				return null;
			}
		}

		// Screen pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float pixelsPerUnit = Screen.height / (2.0f * orthographicSize);
			return new Vector3((p.x - c.x) * pixelsPerUnit + Screen.width / 2.0f, (p.y - c.y) * pixelsPerUnit + Screen.height / 2.0f, p.z - c.z);
		}
	}

	public class Light : Behaviour
	{
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		// The mesh's size at scale one; the engine reads it from the mesh.
		public Vector3 size = Vector3.one;
		Material[] m_Materials = new Material[0];

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.localScale;
				return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
			}
		}

		// Returns a copy; assign the array back to change them.
		public Material[] materials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); }
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1;
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		internal override Component Clone()
		{
			LineRenderer copy = (LineRenderer)base.Clone();
			copy.m_Positions = (Vector3[])m_Positions.Clone();
			return copy;
		}
	}

	public class AudioClip : Object
	{
		// Seconds.
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool loop;
		public float pitch = 1;
		public float volume = 1;

		bool m_Playing;
		float m_Start;
		float m_PausedAt;

		// A clip that does not loop is over after its length, at its pitch.
		public bool isPlaying
		{
			get { return m_Playing && (loop || clip == null || Played() < clip.length); }
		}

		float Played()
		{
			return (Time.time - m_Start) * pitch;
		}

		// Resumes a paused clip, else starts it from the beginning.
		public void Play()
		{
			m_Start = Time.time - m_PausedAt / pitch;
			m_PausedAt = 0;
			m_Playing = true;
			Console.WriteLine("sound: " + (clip ? clip.name : "(none)") + (pitch != 1 ? String.Format(" (pitch {0:0.##})", pitch) : ""));
		}

		public void Pause()
		{
			if (isPlaying)
				m_PausedAt = Played();
			m_Playing = false;
		}

		public void Stop()
		{
			m_Playing = false;
			m_PausedAt = 0;
		}
	}

	public struct Particle
	{
		public Vector3 position;
		public Color color;
		public float energy;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		Particle[] m_Particles = new Particle[0];

		// Returns a copy; assign the array back to change them.
		public Particle[] particles
		{
			get { return (Particle[])m_Particles.Clone(); }
			set { m_Particles = (Particle[])value.Clone(); }
		}

		// A burst of new particles at the emitter.
		public void Emit(int count)
		{
			List<Particle> all = new List<Particle>(m_Particles);
			for (int ii = 0; ii < count; ++ii)
			{
				Particle p = new Particle();
				p.position = transform.position;
				p.color = Color.white;
				p.energy = 1;
				all.Add(p);
			}
			m_Particles = all.ToArray();
		}

		public void ClearParticles()
		{
			m_Particles = new Particle[0];
		}
	}
}
