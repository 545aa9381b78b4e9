// Stand-in for the Unity engine (not Unity's code): vectors, colours and the maths the game calls.
using System;

namespace UnityEngine;

public struct Vector2 : IEquatable<Vector2>
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 up { get { return new Vector2(0, 1); } }
    public static Vector2 down { get { return new Vector2(0, -1); } }
    public static Vector2 left { get { return new Vector2(-1, 0); } }
    public static Vector2 right { get { return new Vector2(1, 0); } }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

    // exact, as List.Contains and Remove need
    public bool Equals(Vector2 other) { return x == other.x && y == other.y; }
    public override bool Equals(object obj) { return obj is Vector2 && Equals((Vector2)obj); }
    public override int GetHashCode() { return HashCode.Combine(x, y); }
    public override string ToString() { return "(" + x + ", " + y + ")"; }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
}

public struct Quaternion
{
    /// <summary>
    /// This stub Quaternion has no components at all, unlike Unity, whose identity is (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity { get { return new Quaternion(); } }
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color green { get { return new Color(0, 1, 0); } }
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static int Abs(int value) { return Math.Abs(value); }
}

public static class Random
{
    static System.Random random = new System.Random();

    // max excluded
    public static int Range(int min, int max) { return random.Next(min, max); }
}
