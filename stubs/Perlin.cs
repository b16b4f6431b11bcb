// Stand-in for the noise classes of the engine maker's examples (Perlin, FractalNoise), written
// from the game's calls: Perlin is gradient noise on a lattice with a fixed shuffled table;
// FractalNoise sums octaves of it as a hybrid multifractal.
using System;

public class Perlin
{
	readonly int[] m_Perm = new int[512];

	public Perlin()
	{
		int[] p = new int[256];
		for (int ii = 0; ii < 256; ++ii)
			p[ii] = ii;
		System.Random shuffle = new System.Random(256);
		for (int ii = 255; ii > 0; --ii)
		{
			int jj = shuffle.Next(ii + 1);
			int t = p[ii]; p[ii] = p[jj]; p[jj] = t;
		}
		for (int ii = 0; ii < 512; ++ii)
			m_Perm[ii] = p[ii & 255];
	}

	// About -1 to 1; zero on every lattice point, smooth in between.
	public float Noise(float x, float y, float z)
	{
		int X = (int)Math.Floor(x) & 255, Y = (int)Math.Floor(y) & 255, Z = (int)Math.Floor(z) & 255;
		x -= (float)Math.Floor(x);
		y -= (float)Math.Floor(y);
		z -= (float)Math.Floor(z);
		float u = Fade(x), v = Fade(y), w = Fade(z);
		int A = m_Perm[X] + Y, AA = m_Perm[A] + Z, AB = m_Perm[A + 1] + Z;
		int B = m_Perm[X + 1] + Y, BA = m_Perm[B] + Z, BB = m_Perm[B + 1] + Z;
		return Lerp(w,
			Lerp(v, Lerp(u, Grad(m_Perm[AA], x, y, z), Grad(m_Perm[BA], x - 1, y, z)),
				Lerp(u, Grad(m_Perm[AB], x, y - 1, z), Grad(m_Perm[BB], x - 1, y - 1, z))),
			Lerp(v, Lerp(u, Grad(m_Perm[AA + 1], x, y, z - 1), Grad(m_Perm[BA + 1], x - 1, y, z - 1)),
				Lerp(u, Grad(m_Perm[AB + 1], x, y - 1, z - 1), Grad(m_Perm[BB + 1], x - 1, y - 1, z - 1))));
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static float Lerp(float t, float a, float b) { return a + t * (b - a); }

	// Dot product with one of twelve edge gradients picked by the hash.
	static float Grad(int hash, float x, float y, float z)
	{
		int h = hash & 15;
		float u = h < 8 ? x : y;
		float v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
		return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
	}
}

public class FractalNoise
{
	readonly Perlin m_Noise = new Perlin();
	readonly float[] m_Exponents;
	readonly float m_Lacunarity;
	readonly float m_Octaves;

	// h: how fast higher octaves fade; lacunarity: the frequency step between octaves; octaves
	// may be fractional.
	public FractalNoise(float h, float lacunarity, float octaves)
	{
		m_Lacunarity = lacunarity;
		m_Octaves = octaves;
		m_Exponents = new float[(int)octaves + 1];
		for (int ii = 0; ii < m_Exponents.Length; ++ii)
			m_Exponents[ii] = (float)Math.Pow(lacunarity, -ii * h);
	}

	// Each octave is weighted by the running sum so far, so rough detail gathers where the signal
	// is already high.
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (m_Noise.Noise(x, y, 0) + offset) * m_Exponents[0];
		float weight = result;
		x *= m_Lacunarity;
		y *= m_Lacunarity;
		int ii = 1;
		for (; ii < (int)m_Octaves; ++ii)
		{
			if (weight > 1)
				weight = 1;
			float signal = (m_Noise.Noise(x, y, 0) + offset) * m_Exponents[ii];
			result += weight * signal;
			weight *= signal;
			x *= m_Lacunarity;
			y *= m_Lacunarity;
		}
		float remainder = m_Octaves - (int)m_Octaves;
		if (remainder > 0)
			result += remainder * m_Noise.Noise(x, y, 0) * m_Exponents[ii];
		return result;
	}
}
