// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, the lifecycle,
// messages, coroutines and the Host that runs frames in place of the engine. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => (o == null || o is Object) && this == (o as Object);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static T Instantiate<T>(T original) where T : Object => Clone(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, (position, rotation));

		static T Clone<T>(T original, (Vector3, Quaternion)? place) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var o = (Object)((Object)original).MemberwiseClone();
				o.name = original.name + "(Clone)";
				return (T)o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			foreach (var c in made)
				Remap(c, map);
			var p = place ?? (src.transform.position, src.transform.rotation);
			root.transform.position = p.Item1;
			root.transform.rotation = p.Item2;
			root.Refresh();
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
			Transform t = g.transform, st = src.transform;
			t.lp = st.lp;
			t.lr = st.lr;
			if (parent != null)
			{
				t.p = parent;
				parent.children.Add(t);
			}
			map[src] = g;
			map[st] = t;
			foreach (var c in src.comps)
			{
				if (c == st)
					continue;
				var n = (Component)((Object)c).MemberwiseClone();
				n.go = g;
				if (n is Behaviour b)
					b.awoken = b.started = b.on = false;
				g.comps.Add(n);
				Host.comps.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (var ch in st.children)
				CloneTree(ch.gameObject, t, map, made);
			return g;
		}

		// Fields (also array and List elements) pointing into the original tree point at the clones.
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object)
						f.SetValue(c, Map(v, map));
					else if (v is Array a)
					{
						a = (Array)a.Clone();
						for (int i = 0; i < a.Length; i++)
							a.SetValue(Map(a.GetValue(i), map), i);
						f.SetValue(c, a);
					}
					else if (v is IList l && v.GetType().IsGenericType)
					{
						var n = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in l)
							n.Add(Map(e, map));
						f.SetValue(c, n);
					}
				}
		}

		static object Map(object v, Dictionary<object, object> map) => v != null && map.TryGetValue(v, out var n) ? n : v;

		/// <summary>
		/// Destruction happens at once here, so the object compares equal to null right after the
		/// call. Unity waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			// A Transform is skipped silently, whereas Unity refuses to destroy it and logs an
			// error.
			if (obj == null || obj is Transform)
				return;
			if (obj is GameObject g)
			{
				foreach (var t in g.transform.children.ToArray())
					Destroy(t.gameObject);
				foreach (var c in g.comps.ToArray())
					Kill(c);
				g.transform.p?.children.Remove(g.transform);
				g.transform.p = null;
				Host.objects.Remove(g);
			}
			else if (obj is Component c)
			{
				Kill(c);
				c.go.comps.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.on)
				{
					b.on = false;
					Host.Call(b, "OnDisable");
				}
				Host.StopRoutines(b, null);
				if (b.awoken)
					Host.Call(b, "OnDestroy");
			}
			c.destroyed = true;
			Host.comps.Remove(c);
		}

		public static Object FindObjectOfType(Type type) => Host.comps.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true;
		/// <summary>
		/// Any string is accepted here, whereas Unity throws when tag is set to a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			Host.objects.Add(this);
			Host.comps.Add(transform);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => !destroyed && self && (transform.p == null || transform.p.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == self)
				return;
			self = value;
			Refresh();
		}

		// Brings every behaviour of the subtree in line with its active state (Awake, OnEnable, OnDisable).
		internal void Refresh()
		{
			foreach (var c in comps.ToArray())
				(c as Behaviour)?.Refresh();
			foreach (var t in transform.children.ToArray())
				t.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Host.comps.Add(c);
			(c as Behaviour)?.Refresh();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);

		public void SendMessage(string methodName) => Send(methodName, null, 0, 0);
		public void SendMessage(string methodName, object value) => Send(methodName, value, 0, 0);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, options, 0);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, options, 0);
		public void BroadcastMessage(string methodName) => Send(methodName, null, 0, 1);
		public void BroadcastMessage(string methodName, object value) => Send(methodName, value, 0, 1);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Send(methodName, null, options, 1);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, options, 1);
		public void SendMessageUpwards(string methodName) => Send(methodName, null, 0, 2);
		public void SendMessageUpwards(string methodName, object value) => Send(methodName, value, 0, 2);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => Send(methodName, null, options, 2);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Send(methodName, value, options, 2);

		// To scripts (MonoBehaviours), enabled or not. mode 0: this object, 1: it and its descendants, 2: it and its ancestors.
		void Send(string m, object value, SendMessageOptions options, int mode)
		{
			var targets = new List<GameObject>();
			if (mode == 1)
				Collect(targets);
			else
				for (var g = this; g != null; g = mode == 2 ? g.transform.p?.gameObject : null)
					targets.Add(g);
			bool found = false;
			foreach (var g in targets)
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour)
						found |= Host.Call(c, m, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + m + " has no receiver!");
		}

		void Collect(List<GameObject> list)
		{
			list.Add(this);
			foreach (var t in transform.children)
				t.gameObject.Collect(list);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => go.BroadcastMessage(methodName, value);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => go.BroadcastMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => go.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);
	}

	// No scale: position and rotation only.
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }

		public Vector3 position
		{
			get => p == null ? lp : p.rotation * lp + p.position;
			set => lp = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
		}

		public Quaternion rotation
		{
			get => p == null ? lr : p.rotation * lr;
			set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Transform parent { get => p; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform parent) => SetParent(parent, true);

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, p))
				return;
			Vector3 wp = position;
			Quaternion wr = rotation;
			p?.children.Remove(this);
			p = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
			}
			gameObject.Refresh();
		}

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public Vector3 InverseTransformPoint(Vector3 position) => Quaternion.Inverse(rotation) * (position - this.position);

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started, on;

		public bool enabled
		{
			get => _enabled;
			set
			{
				_enabled = value;
				Refresh();
			}
		}

		// Awake once the object is active; OnEnable or OnDisable when "enabled and active" changes.
		internal void Refresh()
		{
			if (destroyed)
				return;
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				Host.Call(this, "Awake");
				active = gameObject.activeInHierarchy;
			}
			bool want = active && _enabled && !destroyed;
			if (want == on)
				return;
			on = want;
			Host.Call(this, want ? "OnEnable" : "OnDisable");
			// Coroutines stop here even when only enabled is cleared. Unity keeps them running in
			// that case and stops them only when the object is deactivated or destroyed.
			if (!want)
				Host.StopRoutines(this, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Animation animation => GetComponent<Animation>();

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);

		public Coroutine StartCoroutine(string methodName) =>
			Host.StartRoutine(this, (IEnumerator)Host.Methods(GetType(), methodName).First(m => m.GetParameters().Length == 0).Invoke(this, null), methodName);

		public void StopCoroutine(string methodName) => Host.StopRoutines(this, methodName);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		internal int frame;
		internal float until;
		internal Coroutine wait;

		// Runs the routine up to its next yield and notes what it waits for.
		internal void Step()
		{
			if (!routine.MoveNext())
			{
				done = true;
				return;
			}
			object y = routine.Current;
			if (y is WaitForSeconds w)
				until = Time.time + w.seconds;
			else if (y is IEnumerator e)
				wait = owner.StartCoroutine(e);
			else if (y is Coroutine c)
				wait = c;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// Plays the engine's part for example/ and tests: Step runs one frame, Reset clears everything.
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int frame;

		public static void Step(float deltaTime)
		{
			frame++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.smoothDeltaTime = Time.deltaTime;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			Input.Advance();
			var bs = comps.OfType<Behaviour>().ToArray();
			if (Application.pending is int level)
			{
				Application.pending = null;
				foreach (var b in bs)
					if (b.on)
						Call(b, "OnLevelWasLoaded", level);
			}
			foreach (var b in bs)
				if (b.on && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (var b in bs)
				if (b.on && b.started)
					Call(b, "Update");
			foreach (var c in routines.ToArray())
			{
				if (!c.owner.on)
					c.done = true;
				if (c.done || c.frame == frame || (c.wait != null && !c.wait.done) || Time.time < c.until)
					continue;
				c.wait = null;
				c.until = 0;
				c.Step();
			}
			routines.RemoveAll(c => c.done);
			// Trigger messages come after Update and coroutines here. In Unity they come from the
			// physics step, which runs before Update.
			Triggers();
		}

		public static void Reset()
		{
			foreach (var g in objects.ToArray().Reverse())
				if (g.transform.p == null)
					try { Object.Destroy(g); }
					catch (Exception e) { Debug.LogWarning("Reset: " + e.Message); }
			objects.Clear();
			comps.Clear();
			routines.Clear();
			touching.Clear();
			frame = 0;
			Time.deltaTime = Time.smoothDeltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.Reset();
			Application.pending = null;
			Random.rng = new System.Random(0);
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Screen.dpi = 160;
		}

		// Methods of that name on the type and its bases, any visibility, most derived first.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var r))
				return r;
			var l = new List<MethodInfo>();
			for (var t = type; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !l.Any(x => x.GetBaseDefinition().MethodHandle == m.GetBaseDefinition().MethodHandle))
						l.Add(m);
			return methods[(type, name)] = l.ToArray();
		}

		// Calls the methods named name that take no parameter, or one the argument fits; a lifecycle
		// call (all false) uses only the most derived class that declares one. True when any ran.
		internal static bool Call(object target, string name, object arg = null, bool all = false)
		{
			Type first = null;
			foreach (var m in Methods(target.GetType(), name))
			{
				if (!all && first != null && m.DeclaringType != first)
					break;
				var ps = m.GetParameters();
				if (ps.Length > 1 || ps.Length == 1 && (arg == null || !ps[0].ParameterType.IsInstanceOfType(arg)))
					continue;
				first = m.DeclaringType;
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, ps.Length == 0 ? null : new[] { arg }, null);
			}
			return first != null;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			var c = new Coroutine { owner = owner, routine = routine, name = name, frame = frame };
			routines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopRoutines(Behaviour owner, string name)
		{
			foreach (var c in routines)
				if (ReferenceEquals(c.owner, owner) && (name == null || c.name == name))
					c.done = true;
		}

		// Enabled colliders on active objects.
		internal static IEnumerable<Collider> Colliders() => comps.OfType<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy);

		// Pairs of live colliders, one a trigger, nearer than their radii's sum.
		static void Triggers()
		{
			var cs = Colliders().ToArray();
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++)
				{
					Collider a = cs[i], b = cs[j];
					// No Rigidbody is needed here, whereas Unity sends trigger messages only when
					// one collider of the pair has a Rigidbody.
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) &&
						Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius)
						now.Add((a, b));
				}
			var old = touching;
			touching = now;
			foreach (var p in now)
				if (!old.Any(q => ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)))
					Tell(p, "OnTriggerEnter");
			foreach (var p in old)
				if (!now.Any(q => ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)))
					Tell(p, "OnTriggerExit");
		}

		static void Tell((Collider a, Collider b) p, string m)
		{
			foreach (var (to, other) in new[] { (p.a, p.b), (p.b, p.a) })
				if (!to.destroyed)
					foreach (var c in to.gameObject.comps.ToArray())
						if (c is MonoBehaviour)
							Call(c, m, other);
		}
	}
}
