using UnityEngine;

/// <summary>
/// Get(speed) samples at a hundredth of GetVector3's rate: after 100 seconds at speed 1 it samples
/// the noise at 0.01, not 1.
/// </summary>
public class SmoothRandom {
	static FractalNoise	s_Noise;

	// Position
	public static Vector3 GetVector3( float speed )
	{
		// Value
		float	_val	= Time.time * 0.01f * speed;
		
		// Noise
		return new Vector3(
			Get().HybridMultifractal( _val, 15.73f,  0.58f ),
			Get().HybridMultifractal( _val, 63.94f,  0.58f ),
			Get().HybridMultifractal( _val, 0.2f,  0.58f )
		);
	}
	
	// Float
	public static float Get( float speed )
	{
		// Value
		float	_val	= Time.time * 0.01f * speed;
		
		// Noise
		return Get().HybridMultifractal( _val * 0.01f, 15.7f, 0.65f );
	}

	// Noise
	static FractalNoise Get()
	{
		// Created once on first use and shared by all callers.
		if( s_Noise== null ){
			s_Noise	= new FractalNoise ( 1.27f, 2.04f, 8.36f );
		}
		return	s_Noise;
	}

}
