// Stand-in for the Unity engine, not Unity: vectors, rotations and number helpers.
using System;
using System.Globalization;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;
    public static Vector2 zero => default;
    public float sqrMagnitude => x * x + y * y;
    /// <summary>
    /// Here and in Vector3.Normalize a zero vector divides by zero and gives NaN, where Unity
    /// leaves a zero vector.
    /// </summary>
    public void Normalize()
    {
      float m = MathF.Sqrt(sqrMagnitude);
      x /= m; y /= m;
    }
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => default;
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float sqrMagnitude => Dot(this, this);
    public void Normalize() => this = this * (1f / MathF.Sqrt(sqrMagnitude));
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
  }

  public struct Quaternion
  {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
      float half = angle * MathF.PI / 360f, s = MathF.Sin(half) / MathF.Sqrt(axis.sqrMagnitude);
      return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
    }
    // Unity's order: about z first, then x, then y
    public static Quaternion Euler(float x, float y, float z) =>
      AngleAxis(y, new Vector3(0, 1, 0)) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, new Vector3(0, 0, 1));
    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
      var u = new Vector3(q.x, q.y, q.z);
      Vector3 t = Vector3.Cross(u, v) * 2f;
      return v + t * q.w + Vector3.Cross(u, t);
    }

    // angles in degrees from 0 to 360, read off the rotation matrix of y * x * z
    public Vector3 eulerAngles
    {
      get
      {
        float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
        float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
        return new Vector3(Deg(MathF.Asin(Math.Clamp(-m12, -1f, 1f))), Deg(MathF.Atan2(m02, m22)), Deg(MathF.Atan2(m10, m11)));
      }
    }
    static float Deg(float radians) => (radians * 180f / MathF.PI % 360f + 360f) % 360f;
  }

  public static class Mathf
  {
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

    // a critically damped spring towards target over one frame, smoothTime being about the time to get there
    public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
    {
      // Unlike Unity's, this takes no speed limit and always steps by one fixed Time.deltaTime.
      float omega = 2f / MathF.Max(smoothTime, 1e-4f), t = Time.deltaTime, c = current - target;
      float d = currentVelocity + omega * c, decay = MathF.Exp(-omega * t);
      currentVelocity = (currentVelocity - omega * d * t) * decay;
      return target + (c + d * t) * decay;
    }
  }

  public static class Random
  {
    static readonly System.Random rng = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
    public static Vector3 insideUnitSphere
    {
      get { Vector3 v; do v = new Vector3(Next(), Next(), Next()); while (v.sqrMagnitude > 1f); return v; }
    }
    static float Next() => (float)rng.NextDouble() * 2f - 1f;
  }

  public struct Color
  {
    public float r, g, b, a;
    public static Color black => new Color { a = 1f };
  }

  public enum Space { World, Self }
}
