using System;

/// <summary>
/// A random source that gives the same sequence for the same seed.
/// </summary>
public class Randomor
{
	Random _random;

	public Randomor(float seed)
	{
		_random = new Random(BitConverter.SingleToInt32Bits(seed));
	}

	public float Range(float min, float max)
	{
		return min + (float)_random.NextDouble() * (max - min);
	}
}
