/*
 * Samples one lazily created, shared fractal noise over game time, giving values that change
 * smoothly.
 */
using UnityEngine;

public class SmoothRandom
{
	static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed)
	{
		float time = (Time.time * .01f) * speed;
		return new Vector3(
				Get().HybridMultifractal(time, 15.73f, .58f),
				Get().HybridMultifractal(time, 63.94f, .58f),
				Get().HybridMultifractal(time, 0.2f, .58f)
			);
	}
	
	public static float Get(float speed)
	{
		float time = (Time.time * .01f) * speed;
		// Time is scaled down another hundredfold here, so this value drifts far slower than
		// GetVector3.
		return ( Get().HybridMultifractal((time * 0.01f), 15.7f, .65f) );
	}
	static FractalNoise Get()
	{
		if(s_Noise == null) s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		return s_Noise;
	}
	
}
