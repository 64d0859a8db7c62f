// Stands in for the Unity engine's math types (UnityEngine), which can't be had here, with Unity's
// conventions: left-handed, y up, Euler angles in degrees applied z, x, y.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 up => new Vector3(0, 1, 0);

    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);

    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);

    public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);

    public static bool operator ==(Vector3 a, Vector3 b) => N.Vector3.DistanceSquared(a, b) < 9.99999944E-11f;

    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a, b);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        return distance <= maxDistanceDelta ? target : N.Vector3.Lerp(current, target, maxDistanceDelta / distance);
    }

    /// <summary>
    /// Unity prints two fixed decimals; this stub drops trailing zeros, so (2, 3, -10) shows where
    /// Unity shows (2.00, 3.00, -10.00).
    /// </summary>
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => new Vector2(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t));
}

public struct Quaternion
{
    N.Quaternion value;

    Quaternion(N.Quaternion value)
    {
        this.value = value;
    }

    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

    /// <summary>
    /// Internal here, so scripts cannot call it, whereas Unity's Quaternion.Euler is public.
    /// </summary>
    internal static Quaternion Euler(Vector3 angles) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(angles.y * MathF.PI / 180, angles.x * MathF.PI / 180, angles.z * MathF.PI / 180));

    internal static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation.value));

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.value, b.value, Mathf.Clamp(t, 0, 1)));

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        if (forward == Vector3.zero)
        {
            return identity;
        }
        N.Vector3 z = N.Vector3.Normalize(forward);
        N.Vector3 x = N.Vector3.Normalize(N.Vector3.Cross(upwards, z));
        N.Vector3 y = N.Vector3.Cross(z, x);
        return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.value * b.value);

    public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.value);

    public Vector3 eulerAngles
    {
        get
        {
            Vector3 forward = this * new Vector3(0, 0, 1), right = this * new Vector3(1, 0, 0), up = this * Vector3.up;
            return new Vector3(Degrees(MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z))), Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
        }
    }

    /// <summary>
    /// Rounds to four decimal places, which Unity's eulerAngles does not do.
    /// </summary>
    static float Degrees(float radians) => Mathf.Repeat(MathF.Round(radians * 180 / MathF.PI, 4), 360);
}

public static class Mathf
{
    public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0, length);

    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

    public static float LerpAngle(float a, float b, float t)
    {
        float delta = Repeat(b - a, 360);
        return Lerp(a, a + (delta > 180 ? delta - 360 : delta), t);
    }

    public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;

    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

    public static float Floor(float f) => MathF.Floor(f);
}

public static class Random
{
    static System.Random generator = new System.Random();

    public static int Range(int min, int max) => generator.Next(min, max);
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:0.##}, y:{1:0.##}, width:{2:0.##}, height:{3:0.##})", x, y, width, height);
}

public struct LayerMask
{
    int mask;

    public static implicit operator int(LayerMask layerMask) => layerMask.mask;
}
