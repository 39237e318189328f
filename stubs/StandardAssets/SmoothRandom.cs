// Replaces the standard assets' SmoothRandom: a smooth pseudo-random vector drifting with Time.time x speed
// (own value noise: random values at whole steps, smoothly interpolated between them).
using UnityEngine;

public static class SmoothRandom
{
    // Each axis lies within -1..1 and changes smoothly as Time.time x speed advances.
    public static Vector3 GetVector3(float speed)
    {
        float t = Time.time * speed;
        return new Vector3(Noise(t, 0), Noise(t, 1), Noise(t, 2));
    }

    // Value noise for one axis: -1..1, smooth in t.
    private static float Noise(float t, int axis)
    {
        double floor = System.Math.Floor(t);
        long i = (long)floor;
        float f = t - (float)floor;
        float s = f * f * (3f - 2f * f);
        float a = Value(i, axis);
        float b = Value(i + 1, axis);
        return a + (b - a) * s;
    }

    // A fixed pseudo-random value in -1..1 for step i of an axis (an integer hash).
    private static float Value(long i, int axis)
    {
        ulong h = (ulong)i * 0x9E3779B97F4A7C15UL + (ulong)(axis + 1) * 0xC2B2AE3D27D4EB4FUL;
        h ^= h >> 31;
        h *= 0xBF58476D1CE4E5B9UL;
        h ^= h >> 29;
        return (float)((h >> 40) / (double)(1UL << 24)) * 2f - 1f;
    }
}
