// Stand-in for the Unity engine, which these machines lack: the math, input, time and component
// types that the scripts call, in their plainest working form. It draws nothing and plays no video.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 0 ? this / magnitude : this;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        var d = target - current;
        return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
    }

    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);

    // Turns about z, then x, then y, as Unity does.
    public static Quaternion Euler(Vector3 euler)
    {
        var e = euler * (MathF.PI / 360);
        float cx = MathF.Cos(e.x), sx = MathF.Sin(e.x), cy = MathF.Cos(e.y), sy = MathF.Sin(e.y), cz = MathF.Cos(e.z), sz = MathF.Sin(e.z);
        return new(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
    }

    // The rotation that turns the up axis onto the direction; none for a zero direction.
    internal static Quaternion UpTo(Vector3 direction)
    {
        var d = direction.normalized;
        float n = MathF.Sqrt(d.z * d.z + d.x * d.x + (1 + d.y) * (1 + d.y));
        return n > 0 ? new(d.z / n, 0, -d.x / n, (1 + d.y) / n) : new(1, 0, 0, 0);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = Cross(u, v) * 2;
        return v + t * q.w + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Abs(float f) => Math.Abs(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
}

public static class Random
{
    static readonly System.Random random = new();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);

    public static Vector3 insideUnitSphere
    {
        get { Vector3 v; do v = new(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude > 1); return v; }
    }
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public enum KeyCode { Space, R }

// Holds the axis values and keys that the host sets for the coming frames.
public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<KeyCode> keys = new();
    internal static HashSet<KeyCode> last = new();
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static bool GetKeyUp(KeyCode key) => last.Contains(key) && !keys.Contains(key);
}

public class Camera : Component { public float orthographicSize; }

// Keeps the parameters set on it, so they can be read back.
public class Animator : Component
{
    Dictionary<string, object> set;
    // Made on first use, so that copies of a prefab do not share one.
    public Dictionary<string, object> parameters => set ??= new();
    public void SetTrigger(string name) => parameters[name] = true;
    public void SetBool(string name, bool value) => parameters[name] = value;
    public void SetInteger(string name, int value) => parameters[name] = value;
    public void SetFloat(string name, float value) => parameters[name] = value;
}

public enum RigidbodyConstraints { None, FreezeRotation, FreezeAll }
public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public RigidbodyConstraints constraints;
    internal Vector3 velocity;
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

// A sphere of the given radius around the object's position.
public class Collider : Component
{
    public float radius = 0.5f;
    public bool isTrigger;
}

public class Collision { public ContactPoint[] contacts; }
public struct ContactPoint { public Vector3 point; }
public class SpriteRenderer : Component { public bool flipX; }

public class MeshRenderer : Component
{
    Material made;
    public Material material => made ??= new();
}

public class Material
{
    public readonly Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
}

public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
