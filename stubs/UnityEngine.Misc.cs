// Stand-in for the Unity engine (UnityEngine): time, input, debug log, application, screen,
// random, physics (rays and triggers on sphere colliders), attributes and the rendering,
// animation and audio holders, which keep what they are given and play nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	// Set by the Host each frame.
	public static class Time
	{
		public static float deltaTime, smoothDeltaTime, unscaledDeltaTime, time, realtimeSinceStartup, timeScale = 1;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	// The host sets keys, buttons and mousePosition; Down and Up hold for the next Host.Step frame.
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; set; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetKeyUp(KeyCode key) => released.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

		internal static void Advance()
		{
			pressed = new HashSet<KeyCode>(held.Except(last));
			released = new HashSet<KeyCode>(last.Except(held));
			last = new HashSet<KeyCode>(held);
		}

		internal static void Reset()
		{
			held.Clear();
			last.Clear();
			pressed.Clear();
			released.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public static class Application
	{
		static string path = Path.Combine(Path.GetTempPath(), "unity-standin");
		// A level load waiting for the next Host.Step, which sends OnLevelWasLoaded; nothing is unloaded.
		internal static int? pending;

		/// <summary>
		/// Always false here, whereas Unity reports true when running in the editor.
		/// </summary>
		public static bool isEditor => false;

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(path);
				return path;
			}
			set => path = value;
		}

		/// <summary>
		/// The name is ignored and level 0 is reported to OnLevelWasLoaded, whereas Unity loads the
		/// scene with that name.
		/// </summary>
		public static void LoadLevel(string name) => pending = 0;
		public static void LoadLevel(int index) => pending = index;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 160 unless set, whereas Unity reports the device's dpi, or 0 when it is unknown.
		/// </summary>
		public static float dpi = 160;
	}

	public static class Random
	{
		/// <summary>
		/// The fixed seed of 0 makes every run draw the same numbers, unlike Unity, which seeds its
		/// generator differently each run.
		/// </summary>
		internal static System.Random rng = new System.Random(0);
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
	}

	public struct RaycastHit
	{
		public float distance;
	}

	// No physics world: colliders are spheres of their radius; triggers are found by the Host.
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The nearest enabled collider of an active object on a layer in layerMask whose sphere the ray meets.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			bool hit = false;
			Vector3 d = direction.normalized;
			foreach (var c in Host.Colliders())
			{
				Vector3 v = c.transform.position - origin;
				float along = Vector3.Dot(v, d), across = v.sqrMagnitude - along * along;
				if ((layerMask & 1 << c.gameObject.layer) == 0 || across > c.radius * c.radius)
					continue;
				float t = along - Mathf.Sqrt(c.radius * c.radius - across);
				if (t >= 0 && t <= maxDistance && (!hit || t < hitInfo.distance))
				{
					hitInfo.distance = t;
					hit = true;
				}
			}
			return hit;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public float radius = 0.5f;
	}

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves with no collision and returns nothing, while Unity's Move stops at colliders and
		/// returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion) => transform.position += motion;

		public bool SimpleMove(Vector3 speed)
		{
			// Vertical speed is dropped, no gravity is applied and the result is always true,
			// whereas Unity's SimpleMove applies gravity and returns whether the controller is
			// grounded.
			transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class Mesh : Object { }

	public class Material : Object { }

	public class Sprite : Object { }

	public class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public class SkinnedMeshRenderer : Component
	{
		public Mesh sharedMesh;
		public Material[] sharedMaterials = new Material[0];
		public Transform[] bones = new Transform[0];
		public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
	}

	// Keeps the floats, the last trigger and the last state played.
	public class Animator : Behaviour
	{
		Dictionary<int, float> floats;
		public string lastTrigger { get; private set; }
		public string lastState { get; private set; }

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name)
				h = h * 31 + c;
			return h;
		}

		public void SetFloat(int id, float value) => (floats ??= new Dictionary<int, float>())[id] = value;
		public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
		public float GetFloat(int id) => floats != null && floats.TryGetValue(id, out float v) ? v : 0;
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public void SetTrigger(string name) => lastTrigger = name;
		public void Play(string stateName) => lastState = stateName;
		public void Play(string stateName, int layer, float normalizedTime) => lastState = stateName;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				states ??= new Dictionary<string, AnimationState>();
				if (!states.TryGetValue(name, out var s))
					states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop, isPlaying;
		public int playCount;

		public void Play()
		{
			isPlaying = true;
			playCount++;
		}
	}
}
