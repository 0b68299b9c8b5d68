// Stands in for the Unity engine: what the scripts call, and a frame loop (Engine.Frame) sending their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
	}

	public class GameObject : Object
	{
		public static readonly List<GameObject> all = new List<GameObject>();
		public readonly List<Component> components = new List<Component>();
		public bool activeSelf = true;
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			// Unlike Unity, which runs Awake inside AddComponent on an active object, this stub
			// leaves Awake and Start to the next Engine.Frame.
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A component without the method is skipped silently, while Unity's SendMessage by default
		/// reports an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName, object value) => components.ToList().ForEach(c => c.Call(methodName, value));
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;

		// Calls the message by name, private methods too, as the engine does.
		internal void Call(string methodName, object value = null)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			object[] args = method?.GetParameters().Length > 0 ? new[] { value } : null;
			// Exceptions thrown by a message reach the caller of Frame, whereas Unity logs them
			// and carries on with the frame.
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public class MonoBehaviour : Component { }
	public class Collider : Component { }
	public class Collider2D : Component { }

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180f / MathF.PI, MathF.Atan2(d.x, d.z) * 180f / MathF.PI, 0f);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Animator : Component
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName, menuName;
		public int order;
	}

	public class TextAreaAttribute : Attribute { }

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) => (this.x, this.y) = (x, y);

		public static Vector2 zero => default;
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	// Holds Euler angles.
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float unscaledDeltaTime;
	}

	public enum KeyCode { Return, V, Mouse0 }

	public static class Input
	{
		// Pressed in this frame, as the host says.
		public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Engine
	{
		public static void Frame(float seconds)
		{
			Time.unscaledDeltaTime = seconds;
			float step = seconds * Time.timeScale;
			Send("Awake", awoken.Add);
			Send("Start", started.Add);
			// FixedUpdate and one gravity step run once per frame over the whole scaled time, not
			// at Unity's fixed interval, and no collisions are resolved.
			if (step > 0f)
			{
				Send("FixedUpdate");
				foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>())
				{
					body.velocity = body.velocity + Physics2D.gravity * step;
					body.transform.position = body.transform.position + body.velocity * step;
				}
			}
			Send("Update");
			Input.down.Clear();
		}

		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();

		static List<Component> Live() => GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();

		static void Send(string message, Func<Component, bool> due = null) => Live().Where(due ?? (c => true)).ToList().ForEach(c => c.Call(message));
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
