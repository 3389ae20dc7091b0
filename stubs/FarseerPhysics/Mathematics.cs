// Stand-in for the Farseer Physics library: vector math, a distance helper and unit conversion.
using System;

namespace FarseerGames.FarseerPhysics.Mathematics;

public struct Vector2
{
    public float X, Y;

    public Vector2(float x, float y)
    {
        X = x;
        Y = y;
    }

    public static Vector2 Zero => new Vector2(0, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
    public static Vector2 operator -(Vector2 a) => new Vector2(-a.X, -a.Y);
    public static Vector2 operator *(Vector2 a, float s) => new Vector2(a.X * s, a.Y * s);
    public static Vector2 operator *(float s, Vector2 a) => a * s;
    public static Vector2 operator /(Vector2 a, float s) => new Vector2(a.X / s, a.Y / s);

    public float Length() => (float)Math.Sqrt(X * X + Y * Y);

    public static float Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;

    internal static float Cross(Vector2 a, Vector2 b) => a.X * b.Y - a.Y * b.X;

    // Velocity of a point at offset r on a body spinning at w.
    internal static Vector2 Cross(float w, Vector2 r) => new Vector2(-w * r.Y, w * r.X);

    internal Vector2 Rotate(float cos, float sin) => new Vector2(X * cos - Y * sin, X * sin + Y * cos);
}

public static class Calculator
{
    public static float DistanceBetweenPointAndLineSegment(Vector2 point, Vector2 lineEndPoint1, Vector2 lineEndPoint2)
    {
        Vector2 d = lineEndPoint2 - lineEndPoint1;
        float t = Vector2.Dot(d, d) > 0 ? Math.Clamp(Vector2.Dot(point - lineEndPoint1, d) / Vector2.Dot(d, d), 0, 1) : 0;
        return (point - lineEndPoint1 - d * t).Length();
    }
}

public static class ConvertUnits
{
    private static float _ratio = 50;

    public static void SetDisplayUnitToSimUnitRatio(float displayUnitsPerSimUnit) => _ratio = displayUnitsPerSimUnit;
    public static float ToSimUnits(float displayUnits) => displayUnits / _ratio;
    public static Vector2 ToSimUnits(float x, float y) => new Vector2(x, y) / _ratio;
    public static Vector2 ToSimUnits(Vector2 displayUnits) => displayUnits / _ratio;
    public static float ToDisplayUnits(float simUnits) => simUnits * _ratio;
    public static Vector2 ToDisplayUnits(Vector2 simUnits) => simUnits * _ratio;
}
