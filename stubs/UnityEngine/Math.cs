// Stand-in for the Unity engine: vectors, rotations, colours and the maths the scripts call.
using System;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 up => new Vector3(0, 1, 0);

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

	public static float Distance(Vector3 a, Vector3 b) {
		Vector3 d = a - b;
		return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}

	internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

	/// <summary>
	/// A zero vector gives NaN components here, where Unity returns the zero vector.
	/// </summary>
	internal Vector3 normalized => this * (1 / Distance(this, new Vector3()));

	/// A critically damped spring toward the target, solved exactly over Time.deltaTime.
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime) {
		float omega = 2 / smoothTime, dt = Time.deltaTime;
		// The exponential is computed exactly here, while Unity approximates this decay with a
		// polynomial, so results differ slightly.
		float decay = (float)Math.Exp(-omega * dt);
		Vector3 change = current - target;
		Vector3 temp = velocity + change * omega;
		velocity = (velocity - temp * (omega * dt)) * decay;
		return target + (change + temp * dt) * decay;
	}

	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion {
	const float Radians = MathF.PI / 180;
	Numerics.Quaternion m_value;

	Quaternion(Numerics.Quaternion value) {
		m_value = value;
	}

	public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(new Numerics.Vector3(axis.x, axis.y, axis.z)), angle * Radians));

	/// z about Z, then x about X, then y about Y, in degrees.
	public static Quaternion Euler(float x, float y, float z) => new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));

	public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

	public Vector3 eulerAngles { get {
		float x = m_value.X, y = m_value.Y, z = m_value.Z, w = m_value.W;
		double r02 = 2 * (x * z + w * y), r22 = 1 - 2 * (x * x + y * y), r12 = 2 * (y * z - w * x);
		double r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
		return new Vector3(Degrees(Math.Asin(Math.Clamp(-r12, -1, 1))), Degrees(Math.Atan2(r02, r22)), Degrees(Math.Atan2(r10, r11)));
	} }

	static float Degrees(double radians) {
		float degrees = (float)((radians * 180 / Math.PI % 360 + 360) % 360);
		return degrees >= 360 ? 0 : degrees;
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.m_value * b.m_value);

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		Numerics.Vector3 rotated = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), q.m_value);
		return new Vector3(rotated.X, rotated.Y, rotated.Z);
	}
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a = 1) {
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public static Color blue => new Color(0, 0, 1);

	public static Color Lerp(Color from, Color to, float t) => new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));

	public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public static class Mathf {
	public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

	public static float LerpAngle(float a, float b, float t) {
		float delta = ((b - a) % 360 + 360) % 360;
		return Lerp(a, delta > 180 ? a + delta - 360 : a + delta, t);
	}

	public static float Round(float f) => (float)Math.Round(f);
}

public static class Random {
	static System.Random s_random = new System.Random();

	public static float Range(float min, float max) => min + (max - min) * s_random.Next(int.MaxValue) / (int.MaxValue - 1);

	public static int Range(int min, int max) => s_random.Next(min, max);
}

public static class Time {
	/// <summary>
	/// A settable field that Scene.Frame writes before each frame, whereas Unity's deltaTime is
	/// read-only.
	/// </summary>
	public static float deltaTime;
}
