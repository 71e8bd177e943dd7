// Stands in for the engine sample script FractalNoise: a plain replacement, Musgrave's hybrid multifractal over a 2D gradient (Perlin) noise.
using System;

/// <summary>
/// Octave i is weighted by lacunarity^(-i*h). A fractional octave count adds that fraction of one
/// more octave. The noise lattice is shuffled from a fixed seed, so equal input gives equal output.
/// </summary>
public class FractalNoise
{
	readonly float[] exponents;
	readonly float lacunarity, octaves;
	static readonly int[] perm = MakePermutation(1234567);

	public FractalNoise(float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		exponents = new float[(int)octaves + 2];
		for (int i = 0; i < exponents.Length; i++) exponents[i] = (float)Math.Pow(lacunarity, -i * h);
	}

	/// <summary>
	/// The first octave sets the weight; each later octave adds weight*signal and scales the weight by
	/// its signal, the weight capped at 1, stopping early once it falls to 0.001 or below.
	/// </summary>
	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity; y *= lacunarity;
		int i = 1;
		for (; weight > 0.001f && i < (int)octaves; i++)
		{
			if (weight > 1f) weight = 1f;
			float signal = (Noise(x, y) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity; y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder != 0f) result += remainder * Noise(x, y) * exponents[i];
		return result;
	}

	/// <summary>2D gradient noise in about [-1, 1]; 0 on every lattice point.</summary>
	public static float Noise(float x, float y)
	{
		int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
		float fx = x - xi, fy = y - yi;
		int X = xi & 255, Y = yi & 255;
		float u = Fade(fx), v = Fade(fy);
		int a = perm[X] + Y, b = perm[X + 1] + Y;
		float n00 = Grad(perm[a], fx, fy), n10 = Grad(perm[b], fx - 1, fy);
		float n01 = Grad(perm[a + 1], fx, fy - 1), n11 = Grad(perm[b + 1], fx - 1, fy - 1);
		return Lerp(v, Lerp(u, n00, n10), Lerp(u, n01, n11));
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
	static float Lerp(float t, float a, float b) { return a + t * (b - a); }

	// Eight gradient directions: the four axes and the four diagonals.
	static float Grad(int hash, float x, float y)
	{
		switch (hash & 7)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x;
			case 5: return -x;
			case 6: return y;
			default: return -y;
		}
	}

	// 0..255 shuffled (Fisher-Yates with a xorshift generator), repeated once so indices up to 511 work.
	static int[] MakePermutation(uint seed)
	{
		var p = new int[512];
		for (int i = 0; i < 256; i++) p[i] = i;
		for (int i = 255; i > 0; i--)
		{
			seed ^= seed << 13; seed ^= seed >> 17; seed ^= seed << 5;
			int j = (int)(seed % (uint)(i + 1));
			int t = p[i]; p[i] = p[j]; p[j] = t;
		}
		for (int i = 0; i < 256; i++) p[256 + i] = p[i];
		return p;
	}
}
