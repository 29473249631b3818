// Stand-in for UnityEngine's math types (Vector2, Vector3, Vector4, Quaternion, Matrix4x4, Mathf, Color, Random).
using System;
using System.Runtime.CompilerServices;
using SN = System.Numerics;
using static System.FormattableString;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => new(0, 0); public static Vector2 one => new(1, 1);
    public float sqrMagnitude => x * x + y * y; public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator *(float d, Vector2 a) => a * d;
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static bool operator ==(Vector2 a, Vector2 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override bool Equals(object o) => o is Vector2 v && (x, y) == (v.x, v.y);
    public override int GetHashCode() => HashCode.Combine(x, y);
    public override string ToString() => Invariant($"({x:F2}, {y:F2})");
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0) { }
    /// <summary>
    /// Internal here, and any index other than 0 or 1 reads or writes z, whereas Unity's public
    /// indexer throws IndexOutOfRangeException for an index outside 0 to 2.
    /// </summary>
    internal float this[int i]
    {
        get => i == 0 ? x : i == 1 ? y : z;
        set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
    }
    public static Vector3 zero => new(0, 0, 0); public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0); public static Vector3 down => new(0, -1, 0);
    public static Vector3 forward => new(0, 0, 1); public static Vector3 back => new(0, 0, -1);
    public static Vector3 left => new(-1, 0, 0); public static Vector3 right => new(1, 0, 0);
    public float sqrMagnitude => x * x + y * y + z * z; public float magnitude => MathF.Sqrt(sqrMagnitude);
    public Vector3 normalized => Normalize(this); public void Normalize() => this = Normalize(this);
    public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDelta)
    {
        Vector3 d = target - current; float m = d.magnitude;
        return m <= maxDelta || m == 0 ? target : current + d / m * maxDelta;
    }
    public static Vector3 ClampMagnitude(Vector3 v, float max) => v.sqrMagnitude > max * max ? v.normalized * max : v;
    public static float Angle(Vector3 from, Vector3 to)
    {
        float den = MathF.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
        return den < 1e-15f ? 0 : MathF.Acos(Mathf.Clamp(Dot(from, to) / den, -1, 1)) * Mathf.Rad2Deg;
    }
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime) =>
        SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
    {
        smoothTime = MathF.Max(0.0001f, smoothTime);
        float omega = 2f / smoothTime, k = omega * deltaTime, exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
        Vector3 change = ClampMagnitude(current - target, maxSpeed * smoothTime), to = target;
        target = current - change;
        Vector3 temp = (currentVelocity + omega * change) * deltaTime;
        currentVelocity = (currentVelocity - omega * temp) * exp;
        Vector3 output = target + (change + temp) * exp;
        if (Dot(to - current, output - to) > 0) { output = to; currentVelocity = zero; }
        return output;
    }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public override bool Equals(object o) => o is Vector3 v && (x, y, z) == (v.x, v.y, v.z);
    public override int GetHashCode() => HashCode.Combine(x, y, z);
    public override string ToString() => Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Vector4
{
    public float x, y, z, w;
    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Vector4 zero => new(0, 0, 0, 0);
    public static bool operator ==(Vector4 a, Vector4 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z).sqrMagnitude + (a.w - b.w) * (a.w - b.w) < 1e-10f;
    public static bool operator !=(Vector4 a, Vector4 b) => !(a == b);
    public override bool Equals(object o) => o is Vector4 v && (x, y, z, w) == (v.x, v.y, v.z, v.w);
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => Invariant($"({x:F2}, {y:F2}, {z:F2}, {w:F2})");
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);
    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        axis = axis.normalized;
        if (axis.sqrMagnitude == 0) return identity;
        float h = angle * Mathf.Deg2Rad * 0.5f, s = MathF.Sin(h);
        return new(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(h));
    }
    public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
    public Vector3 eulerAngles
    {
        get
        {
            float m00 = 1 - 2 * (y * y + z * z), m01 = 2 * (x * y - w * z), m02 = 2 * (x * z + w * y), m10 = 2 * (x * y + w * z);
            float m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - w * x), m22 = 1 - 2 * (x * x + y * y);
            float cx = MathF.Sqrt(m10 * m10 + m11 * m11), ex, ey, ez = 0;
            if (cx > 5e-4f) { ex = MathF.Atan2(-m12, cx); ey = MathF.Atan2(m02, m22); ez = MathF.Atan2(m10, m11); }
            else if (m12 < 0) { ex = MathF.PI / 2; ey = MathF.Atan2(m01, m00); }
            else { ex = -MathF.PI / 2; ey = MathF.Atan2(-m01, m00); }
            return new(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
        }
        set => this = Euler(value);
    }
    static float Wrap(float a) { a %= 360f; if (a <= 0) a += 360f; return a >= 360f ? 0 : a; }
    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 c2 = forward.normalized, c0 = Vector3.Cross(upwards, c2);
        // A zero forward vector silently gives identity here, while Unity also logs a message that
        // the viewing vector is zero.
        if (c2.sqrMagnitude == 0) return identity;
        if (c0.sqrMagnitude < 1e-10f) c0 = Vector3.Cross(MathF.Abs(c2.z) < 0.9f ? new Vector3(0, 0, c2.y >= 0 ? -1 : 1) : Vector3.up, c2);
        Vector3 c1 = Vector3.Cross(c2, c0.normalized);
        Quaternion q = FromToRotation(Vector3.forward, c2);
        Vector3 u = q * Vector3.up;
        return (AngleAxis(MathF.Atan2(Vector3.Dot(Vector3.Cross(u, c1), c2), Vector3.Dot(u, c1)) * Mathf.Rad2Deg, c2) * q).normalized;
    }
    public static Quaternion FromToRotation(Vector3 from, Vector3 to)
    {
        Vector3 f = from.normalized, t = to.normalized, c = Vector3.Cross(f, t);
        if (f.sqrMagnitude == 0 || t.sqrMagnitude == 0) return identity;
        float d = Vector3.Dot(f, t);
        if (d > -0.999999f) return new Quaternion(c.x, c.y, c.z, 1 + d).normalized;
        Vector3 axis = Vector3.Cross(Vector3.right, f);
        return AngleAxis(180f, axis.sqrMagnitude < 1e-6f ? Vector3.Cross(Vector3.up, f) : axis);
    }
    public static Quaternion Inverse(Quaternion q) { float n = Dot(q, q); return n == 0 ? q : new(-q.x / n, -q.y / n, -q.z / n, q.w / n); }
    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        t = Mathf.Clamp01(t);
        float c = Dot(a, b), wa = 1 - t, wb = t;
        if (c < 0) { c = -c; b = new(-b.x, -b.y, -b.z, -b.w); }
        if (c < 0.9995f) { float th = MathF.Acos(c), s = MathF.Sin(th); wa = MathF.Sin((1 - t) * th) / s; wb = MathF.Sin(t * th) / s; }
        return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
    }
    public Quaternion normalized { get { float m = MathF.Sqrt(Dot(this, this)); return m < 1e-6f ? identity : new(x / m, y / m, z / m, w / m); } }
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
        return v + q.w * t + Vector3.Cross(u, t);
    }
    /// <summary>
    /// The absolute dot product makes q and -q equal here; Unity compares the signed dot product,
    /// so there they are unequal.
    /// </summary>
    public static bool operator ==(Quaternion a, Quaternion b) => MathF.Abs(Dot(a, b)) > 1f - 1e-6f;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
    public override bool Equals(object o) => o is Quaternion q && (x, y, z, w) == (q.x, q.y, q.z, q.w);
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
    public override string ToString() => Invariant($"({x:F5}, {y:F5}, {z:F5}, {w:F5})");
}

public struct Matrix4x4
{
    public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
    public float this[int row, int column]
    {
        get => Unsafe.Add(ref m00, Idx(row, column));
        set => Unsafe.Add(ref m00, Idx(row, column)) = value;
    }
    static int Idx(int r, int c) => (uint)r < 4 && (uint)c < 4 ? r * 4 + c : throw new IndexOutOfRangeException();
    public static Matrix4x4 zero => new();
    public static Matrix4x4 identity => new() { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
    public static Matrix4x4 Inverse(Matrix4x4 m)
    {
        var s = new SN.Matrix4x4();
        for (int i = 0; i < 16; i++) s[i / 4, i % 4] = m[i / 4, i % 4];
        if (!SN.Matrix4x4.Invert(s, out var r)) return zero;
        for (int i = 0; i < 16; i++) m[i / 4, i % 4] = r[i / 4, i % 4];
        return m;
    }
    public Vector3 MultiplyPoint3x4(Vector3 p) =>
        new(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
    public Vector3 MultiplyPoint(Vector3 p) => MultiplyPoint3x4(p) * (1f / (m30 * p.x + m31 * p.y + m32 * p.z + m33));
}

public static class Mathf
{
    public const float PI = MathF.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Infinity = float.PositiveInfinity;
    public static float Sin(float f) => MathF.Sin(f); public static float Cos(float f) => MathF.Cos(f);
    public static float Tan(float f) => MathF.Tan(f); public static float Acos(float f) => MathF.Acos(f);
    public static float Abs(float f) => MathF.Abs(f);
    public static float Min(float a, float b) => a < b ? a : b; public static float Max(float a, float b) => a > b ? a : b;
    public static float Sign(float f) => f >= 0f ? 1f : -1f;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
    public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;
    public static float Repeat(float t, float length) => Clamp(t - MathF.Floor(t / length) * length, 0f, length);
    public static float DeltaAngle(float current, float target) { float d = Repeat(target - current, 360f); return d > 180f ? d - 360f : d; }
    public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
    public static float MoveTowards(float current, float target, float maxDelta) =>
        MathF.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
    static float Grad(int ix, int iy, float dx, float dy)
    {
        uint h = unchecked((uint)ix * 374761393u + (uint)iy * 668265263u);
        h = unchecked((h ^ (h >> 13)) * 1274126177u);
        float ang = ((h ^ (h >> 16)) & 255) * (2f * PI / 256f);
        return MathF.Cos(ang) * dx + MathF.Sin(ang) * dy;
    }
    static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
    /// <summary>
    /// Gradients come from an integer hash of each lattice corner rather than Unity's own tables,
    /// so values at the same coordinates differ from Unity's, and the result is clamped to 0..1
    /// while Unity's can slightly pass those ends.
    /// </summary>
    public static float PerlinNoise(float x, float y)
    {
        float fx = MathF.Floor(x), fy = MathF.Floor(y), dx = x - fx, dy = y - fy, u = Fade(dx);
        int ix = (int)fx, iy = (int)fy;
        float a = LerpUnclamped(Grad(ix, iy, dx, dy), Grad(ix + 1, iy, dx - 1, dy), u);
        float b = LerpUnclamped(Grad(ix, iy + 1, dx, dy - 1), Grad(ix + 1, iy + 1, dx - 1, dy - 1), u);
        return Clamp01(0.5f + 0.7071f * LerpUnclamped(a, b, Fade(dy)));
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1f) { }
    public static Color white => new(1, 1, 1); public static Color red => new(1, 0, 0); public static Color green => new(0, 1, 0);
    public static Color Lerp(Color x, Color y, float t)
    {
        t = Mathf.Clamp01(t);
        return new(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }
    public static bool operator ==(Color x, Color y) => new Vector4(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a) == Vector4.zero;
    public static bool operator !=(Color x, Color y) => !(x == y);
    public override bool Equals(object o) => o is Color c && (r, g, b, a) == (c.r, c.g, c.b, c.a);
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    public override string ToString() => Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}

public static class Random
{
    static readonly System.Random rng = new();
    public static float value => (float)(rng.Next() / (double)(int.MaxValue - 1));
    public static float Range(float min, float max) => min + (max - min) * value;
}
