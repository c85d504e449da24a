// Stand-in for the Unity engine core and its player loop.
global using Quaternion = System.Numerics.Quaternion;
global using Vector3 = System.Numerics.Vector3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute { }
	public class CreateAssetMenu : Attribute { }
	public enum ForceMode { Impulse }
	public enum CursorLockMode { None, Locked }

	public class Object
	{
		public string name;
		internal bool destroyed;
		public override string ToString() => name;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;
		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			var root = Clone((original as Component)?.gameObject ?? original as GameObject, map);
			foreach (var copy in map.Values)
				foreach (var f in Engine.Fields(copy.GetType()))
					if (f.GetValue(copy) is Object o && map.ContainsKey(o))
						f.SetValue(copy, map[o]);
			root.transform.SetParent(parent, false);
			// The copy is always activated, while Unity gives it the original's active state.
			root.SetActive(true);
			Engine.Awaken();
			return (T)map[original];
		}

		static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
		{
			// Fields are copied shallowly, so a list field is shared with the original, while
			// Unity's copy gets its own.
			var copy = (GameObject)(map[g] = (Object)g.MemberwiseClone());
			copy.components = g.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
			Engine.objects.Add(copy);
			foreach (var t in g.transform.children)
				Clone(t.gameObject, map);
			return copy;
		}

		/// <summary>
		/// Destruction is immediate here; Unity finishes it after the current frame's updates.
		/// </summary>
		public static void Destroy(GameObject g)
		{
			Engine.objects.Remove(g);
			g.destroyed = true;
			foreach (var c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour { awake: true } b)
					Engine.Send(b, "OnDestroy");
			}
			foreach (var t in g.transform.children)
				Destroy(t.gameObject);
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new();
		bool active = true;
		public int layer;
		public Transform transform;
		public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); Engine.objects.Add(this); }
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		/// <summary>
		/// Awake waits for the next Engine.Awaken, while Unity calls it inside AddComponent on an
		/// active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			components.Add(new T { gameObject = this, name = name });
			return (T)components[^1];
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.components.OfType<T>().FirstOrDefault();
		public bool TryGetComponent<T>(out T c) where T : class => (c = GetComponent<T>()) != null;
		/// <summary>
		/// Inactive children are searched too; Unity skips them by default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class => GetComponent<T>() ?? transform.children.Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { internal bool awake, started; }
	public class ScriptableObject : Object { }
	public class Collider : Behaviour { }
	public class AudioSource : Behaviour { }
	public class Canvas : Behaviour { }
	/// <summary>
	/// Any active camera qualifies, while Unity takes the first enabled one tagged MainCamera.
	/// </summary>
	public class Camera : Behaviour { public static Camera main => FindObjectOfType<Camera>(); }

	public class Transform : Component
	{
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		public Transform parent { get; private set; }
		internal Transform[] children => Engine.objects.Select(g => g.transform).Where(t => t.parent == this).ToArray();
		public int childCount => children.Length;
		public Transform GetChild(int index) => children[index];
		public Vector3 forward => Vector3.Transform(Vector3.UnitZ, rotation);
		public Vector3 up => Vector3.Transform(Vector3.UnitY, rotation);
		public Vector3 right => Vector3.Transform(Vector3.UnitX, rotation);
		/// <summary>
		/// Parent scale is ignored, unlike in Unity.
		/// </summary>
		public Vector3 position { get => parent ? parent.position + Vector3.Transform(localPosition, parent.rotation) : localPosition; set => localPosition = parent ? Vector3.Transform(value - parent.position, Quaternion.Inverse(parent.rotation)) : value; }
		public Quaternion rotation => parent ? parent.rotation * localRotation : localRotation;

		public void LookAt(Vector3 target)
		{
			var d = Vector3.Normalize(target - position);
			localRotation = Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.X, d.Z), -MathF.Asin(d.Y), 0);
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			var p = position;
			parent = newParent;
			if (worldPositionStays)
				position = p;
		}
	}

	public static class VectorNames
	{
		extension(Vector3 v)
		{
			public float x => v.X;
			public float y => v.Y;
			public float z => v.Z;
			public static Vector3 zero => Vector3.Zero;
			public static Vector3 one => Vector3.One;
			public static Vector3 up => Vector3.UnitY;
			public static Vector3 Scale(Vector3 a, Vector3 b) => a * b;
		}

		extension(Quaternion)
		{
			public static Quaternion identity => Quaternion.Identity;
			public static Quaternion Euler(Vector3 e) => Quaternion.CreateFromYawPitchRoll(e.Y * MathF.PI / 180, e.X * MathF.PI / 180, e.Z * MathF.PI / 180);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		/// <summary>
		/// Mode and mass are ignored, and AddTorque does nothing, unlike in Unity.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) => velocity += isKinematic ? default : force;
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddExplosionForce(float force, Vector3 origin, float radius) => AddForce(Vector3.Normalize(transform.position - origin) * force, ForceMode.Impulse);
	}

	public static class Cursor { public static bool visible = true; public static CursorLockMode lockState; }
	public static class Random { public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min); }
	public static class Application { public static bool quit; public static void Quit() => quit = true; }

	public static class Time
	{
		public static float timeScale = 1, time, unscaledTime;
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Engine
	{
		public static readonly List<GameObject> objects = new();
		public static int frame;
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static IEnumerable<MonoBehaviour> Live() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList().Where(b => b && b.gameObject.activeInHierarchy);

		internal static void Awaken()
		{
			foreach (var b in Live().Where(b => !b.awake))
			{
				b.awake = true;
				Send(b, "Awake");
			}
		}

		public static void Frame()
		{
			frame++;
			Awaken();
			foreach (var message in new[] { "Start", "FixedUpdate", "Update" })
				foreach (var b in Live().Where(b => b.enabled && b.started != (message == "Start")))
				{
					b.started = true;
					Send(b, message);
				}
			DG.Tweening.DOTween.Step();
			Time.time += Time.deltaTime;
			Time.unscaledTime += 0.02f;
		}

		internal static void Send(MonoBehaviour b, string message) => Try(() => b.GetType().GetMethod(message, all)?.Invoke(b, null));

		public static void Try(Action action)
		{
			try { action(); }
			catch (Exception e) { Console.WriteLine(e.InnerException ?? e); }
		}

		public static IEnumerable<FieldInfo> Fields(Type type) => type == null ? [] : type.GetFields(all | BindingFlags.DeclaredOnly).Concat(Fields(type.BaseType));

		public static T Set<T>(this T target, string field, object value)
		{
			Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);
			return target;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Action[] scenes;

		/// <summary>
		/// Loading is immediate here; Unity completes it in a later frame.
		/// </summary>
		public static void LoadScene(int index)
		{
			foreach (var g in Engine.objects.Where(g => !g.transform.parent).ToArray())
				Object.Destroy(g);
			scenes[index]();
		}
	}
}
