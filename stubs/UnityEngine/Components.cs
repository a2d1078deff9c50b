// Stand-in for the Unity engine: components and settings. No renderer, no sound device: sounds print their names.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Component {
	public Color backgroundColor;
	public float fieldOfView = 60;

	public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public class Light : Component {
	public Color color;
}

public class AudioClip : Object { }

public class AudioSource : Component {
	public bool mute;

	public void PlayOneShot(AudioClip clip) {
		if(!mute) {
			Console.WriteLine("Sound: " + clip.name);
		}
	}
}

public class Mesh : Object {
	public Vector3[] vertices;
	public int[] triangles;
	public Vector3[] normals;

	/// <summary>
	/// Does nothing in this stub, whereas Unity recomputes the bounds from the vertices.
	/// </summary>
	public void RecalculateBounds() { }

	public void RecalculateNormals() {
		normals = new Vector3[vertices.Length];
		for(int i = 0; i < triangles.Length; i += 3) {
			Vector3 a = vertices[triangles[i]];
			Vector3 face = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a).normalized;
			for(int k = i; k < i + 3; k++) {
				normals[triangles[k]] += face;
			}
		}
		for(int i = 0; i < normals.Length; i++) {
			normals[i] = normals[i].normalized;
		}
	}
}

public class MeshFilter : Component {
	public Mesh mesh;
}

public class Collider : Component {
	public float radius = 0.5f;
}

public static class RenderSettings {
	public static Color fogColor;
	public static float fogDensity;
}

public static class Input {
	static Dictionary<string, float> s_axes = new Dictionary<string, float>();

	/// <summary>
	/// An axis never set reads 0 here, unlike Unity, which throws for an axis missing from its
	/// input settings. Values come unsmoothed from SetAxis.
	/// </summary>
	public static float GetAxis(string axisName) => s_axes.GetValueOrDefault(axisName);

	public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);

	public static void LogWarning(object message) => Log("Warning: " + message);

	public static void LogError(object message) => Log("Error: " + message);

	public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
}
