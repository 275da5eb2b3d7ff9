/*
 * Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), which cannot run here: only the members
 * the game's scripts call, plus Engine, the engine's part that scripts never call (a new scene, a frame).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static implicit operator bool(Object o) => o is not null;

		// Only objects that are active are found.
		public static Object FindObjectOfType(Type type) =>
			Engine.Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object {
		private readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		// Calls the method of that name on every component that has one; with none, writes an error line.
		public void SendMessage(string methodName, object value) {
			var receivers = components.Select(c => (c, method: c.GetType().GetMethod(methodName, Engine.AnyInstance))).Where(r => r.method != null).ToList();
			if(receivers.Count == 0) {
				Console.Error.WriteLine($"SendMessage {methodName} has no receiver!");
			}
			foreach(var (component, method) in receivers) {
				method.Invoke(component, new[] { value });
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public override string ToString() => $"({x}, {y}, {z})";
	}

	public record struct Quaternion(float x, float y, float z, float w);

	public class Camera : Behaviour {
		public float farClipPlane = 1000;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	// Keeps its ints in a small text file in the working directory, so the next run reads them.
	public static class PlayerPrefs {
		private const string FileName = "PlayerPrefs.txt";

		private static Dictionary<string, int> Read() => File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Read().GetValueOrDefault(key);

		public static void SetInt(string key, int value) {
			var values = Read();
			values[key] = value;
			File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum KeyCode { C = 99 }

	public static class Input {
		internal static KeyCode[] released = { };

		public static bool GetKeyUp(KeyCode key) => released.Contains(key);
	}

	public static class Time {
		public static float time { get; internal set; }
	}

	// The engine's part: a new scene drops every object; a frame moves time on, lets GetKeyUp see the
	// keys released in it, calls Start once on enabled scripts of active objects, runs the frame's
	// events (a button press), then calls Update and LateUpdate on those scripts.
	public static class Engine {
		internal const BindingFlags AnyInstance = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		public static readonly List<GameObject> Objects = new List<GameObject>();

		public static void NewScene() => Objects.Clear();

		public static void Frame(float seconds, Action events = null, params KeyCode[] released) {
			Time.time += seconds;
			Input.released = released;
			var scripts = Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();
			foreach(var script in scripts.Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start");
			}
			events?.Invoke();
			scripts.ForEach(s => Call(s, "Update"));
			scripts.ForEach(s => Call(s, "LateUpdate"));
		}

		private static void Call(MonoBehaviour script, string method) => script.GetType().GetMethod(method, AnyInstance)?.Invoke(script, null);
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}
}
