// Stand-in for the Unity engine: objects, components, coroutines and the frame loop that a host runs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
	public string name;
	internal bool m_destroyed;

	/// <summary>
	/// Only this conversion treats a destroyed object as gone: obj == null still sees it. Unity
	/// overloads == so that destroyed objects also compare equal to null.
	/// </summary>
	public static implicit operator bool(Object obj) => obj != null && !obj.m_destroyed;

	public static GameObject Instantiate(GameObject original) {
		GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
		copy.m_components.Clear();
		foreach(Component component in original.m_components) {
			// A shallow copy: arrays stay shared with the original, and a behaviour copied after
			// its Start ran counts as started. Its clone then never gets Start, unlike in Unity.
			Component clone = (Component)component.MemberwiseClone();
			clone.gameObject = copy;
			copy.m_components.Add(clone);
		}
		return copy;
	}

	public static void Destroy(Object obj) => Scene.s_destroyed.Add(obj);
}

public class GameObject : Object {
	public string tag = "Untagged";
	internal List<Component> m_components = new List<Component>();

	public GameObject(string name) {
		this.name = name;
		AddComponent<Transform>();
		Scene.Objects.Add(this);
	}

	public Transform transform => GetComponent<Transform>();

	public T GetComponent<T>() where T : Component => m_components.OfType<T>().FirstOrDefault();

	public T AddComponent<T>() where T : Component, new() {
		T component = new T { gameObject = this };
		m_components.Add(component);
		return component;
	}

	public static GameObject Find(string name) => Scene.Objects.Find(obj => obj.name == name);

	public static GameObject FindGameObjectWithTag(string tag) => Scene.Objects.Find(obj => obj.tag == tag);
}

public class Component : Object {
	public GameObject gameObject;

	public Transform transform => gameObject.transform;

	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

	public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();

	public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component {
	public Vector3 position;
	public Quaternion rotation = Quaternion.Euler(0, 0, 0);
	public Transform parent;

	/// <summary>
	/// Position and rotation are world values that a parent never moves, and localRotation equals
	/// rotation even under a parent. In Unity, children follow their parent.
	/// </summary>
	public Quaternion localRotation => rotation;
	public Vector3 eulerAngles => rotation.eulerAngles;
	public Vector3 forward => rotation * new Vector3(0, 0, 1);

	public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

	public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
}

public class MonoBehaviour : Component {
	internal bool m_started;

	public void StartCoroutine(IEnumerator routine) {
		Scene.Start(new Coroutine { m_owner = this, m_routine = routine });
	}

	public void StartCoroutine(string methodName) {
		Scene.Start(new Coroutine { m_owner = this, m_name = methodName, m_routine = (IEnumerator)Call(methodName) });
	}

	public void StopCoroutine(string methodName) => Scene.s_coroutines.RemoveAll(c => c.m_owner == this && c.m_name == methodName);

	internal object Call(string method, params object[] args) {
		MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		return info?.Invoke(this, args);
	}
}

public class WaitForSeconds {
	internal float m_seconds;

	public WaitForSeconds(float seconds) => m_seconds = seconds;
}

public class WaitForEndOfFrame { }

class Coroutine {
	public MonoBehaviour m_owner;
	public string m_name;
	public IEnumerator m_routine;
	public float m_until;
	public bool m_endOfFrame;
}

/// The host's side: the objects of the scene and the frame loop, as Unity's player loop runs them.
public static class Scene {
	public static List<GameObject> Objects = new List<GameObject>();
	internal static List<Coroutine> s_coroutines = new List<Coroutine>();
	internal static List<Object> s_destroyed = new List<Object>();
	static HashSet<(Collider, Collider)> s_overlaps = new HashSet<(Collider, Collider)>();
	static float s_time;

	public static void Clear() {
		Objects.Clear();
		s_coroutines.Clear();
	}

	public static void Frame(float deltaTime) {
		Time.deltaTime = deltaTime;
		s_time += deltaTime;
		List<MonoBehaviour> behaviours = Objects.SelectMany(obj => obj.m_components.OfType<MonoBehaviour>()).ToList();
		foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.m_started)) {
			behaviour.m_started = true;
			behaviour.Call("Start");
		}
		Triggers();
		behaviours.ForEach(b => b.Call("Update"));
		Resume(false);
		behaviours.ForEach(b => b.Call("LateUpdate"));
		Resume(true);
		foreach(Object obj in s_destroyed) {
			obj.m_destroyed = true;
			if(obj is GameObject gameObject) {
				Objects.Remove(gameObject);
				gameObject.m_components.ForEach(c => c.m_destroyed = true);
			}
			else if(obj is Component component) {
				component.gameObject.m_components.Remove(component);
			}
		}
		s_destroyed.Clear();
	}

	internal static void Start(Coroutine coroutine) {
		s_coroutines.Add(coroutine);
		Step(coroutine);
	}

	static void Step(Coroutine coroutine) {
		if(!coroutine.m_routine.MoveNext()) {
			s_coroutines.Remove(coroutine);
			return;
		}
		object wait = coroutine.m_routine.Current;
		coroutine.m_endOfFrame = wait is WaitForEndOfFrame;
		coroutine.m_until = s_time + (wait is WaitForSeconds seconds ? seconds.m_seconds : 0);
	}

	static void Resume(bool endOfFrame) {
		foreach(Coroutine coroutine in s_coroutines.ToList()) {
			if(coroutine.m_owner && s_coroutines.Contains(coroutine) && coroutine.m_endOfFrame == endOfFrame && coroutine.m_until <= s_time) {
				Step(coroutine);
			}
		}
	}

	/// <summary>
	/// Any two colliders within their summed radii fire OnTriggerEnter, checked once per frame,
	/// with no Rigidbody or isTrigger needed and no stay or exit events, unlike Unity.
	/// </summary>
	static void Triggers() {
		List<Collider> colliders = Objects.Select(obj => obj.GetComponent<Collider>()).Where(c => c != null).ToList();
		HashSet<(Collider, Collider)> overlaps = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b)))
			.Where(p => Vector3.Distance(p.a.transform.position, p.b.transform.position) <= p.a.radius + p.b.radius).ToHashSet();
		foreach((Collider a, Collider b) in overlaps.Except(s_overlaps)) {
			Enter(a, b);
			Enter(b, a);
		}
		s_overlaps = overlaps;
	}

	static void Enter(Collider self, Collider other) {
		foreach(MonoBehaviour behaviour in self.gameObject.m_components.OfType<MonoBehaviour>()) {
			behaviour.Call("OnTriggerEnter", other);
		}
	}
}
