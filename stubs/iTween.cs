// Stand-in for the iTween plug-in (iTween and iTweenPath): Catmull-Rom paths, MoveTo/RotateTo tweens.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
	public enum EaseType { easeInOutSine, linear }

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// Uniform in the node index: n nodes give n - 1 equal shares of 0..1. A path whose last node
	// repeats the first is a closed loop and borrows its neighbours across the seam; otherwise the
	// ends are mirrored.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int last = path.Length - 1;
		if (last < 1)
			return path[0];

		float t = Math.Min(Math.Max(percent, 0f), 1f) * last;
		int i = Math.Min((int)t, last - 1);
		float u = t - i;
		bool closed = last > 1 && path[0] == path[last];

		Vector3 p1 = path[i], p2 = path[i + 1];
		Vector3 p0 = i > 0 ? path[i - 1] : closed ? path[last - 1] : p1 + (p1 - p2);
		Vector3 p3 = i + 2 <= last ? path[i + 2] : closed ? path[1] : p2 + (p2 - p1);

		return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
			+ (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}

	public static float PathLength(Vector3[] path)
	{
		int samples = Math.Max(path.Length - 1, 1) * 20;
		float length = 0;
		Vector3 prev = PointOnPath(path, 0);
		for (int i = 1; i <= samples; i++)
		{
			Vector3 next = PointOnPath(path, (float)i / samples);
			length += Vector3.Distance(prev, next);
			prev = next;
		}
		return length;
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Runner(target).move = new iTweenMotion.Tween(target.transform.position, (Vector3)args["position"], args);
	}

	// Turns each euler angle the short way round.
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 from = target.transform.eulerAngles, to = (Vector3)args["rotation"];
		to = new Vector3(from.x + Shortest(to.x - from.x), from.y + Shortest(to.y - from.y), from.z + Shortest(to.z - from.z));
		Runner(target).turn = new iTweenMotion.Tween(from, to, args);
	}

	public static void Stop(GameObject target)
	{
		iTweenMotion runner = target.GetComponent<iTweenMotion>();
		if (runner != null)
			runner.move = runner.turn = null;
	}

	static float Shortest(float angle)
	{
		angle %= 360f;
		return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
	}

	static iTweenMotion Runner(GameObject target)
	{
		iTweenMotion runner = target.GetComponent<iTweenMotion>();
		return runner != null ? runner : target.AddComponent<iTweenMotion>();
	}
}

// One per tweened object, kept when idle: a new MoveTo or RotateTo replaces the running one.
internal class iTweenMotion : MonoBehaviour
{
	internal class Tween
	{
		public Vector3 from, to;
		public float time, elapsed;
		public iTween.EaseType ease;

		public Tween(Vector3 from, Vector3 to, Hashtable args)
		{
			this.from = from;
			this.to = to;
			time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
			ease = args.ContainsKey("easetype") ? (iTween.EaseType)args["easetype"] : iTween.EaseType.easeInOutSine;
		}

		// Returns the value at the new time and whether the tween has ended.
		public bool Advance(float dt, out Vector3 value)
		{
			elapsed += dt;
			float t = time > 0 ? Math.Min(elapsed / time, 1f) : 1f;
			if (ease == iTween.EaseType.easeInOutSine)
				t = (float)(0.5 - 0.5 * Math.Cos(Math.PI * t));
			value = from + (to - from) * t;
			return elapsed >= time;
		}
	}

	internal Tween move, turn;

	void Update()
	{
		Vector3 value;
		if (move != null)
		{
			bool done = move.Advance(Time.deltaTime, out value);
			transform.position = value;
			if (done)
				move = null;
		}
		if (turn != null)
		{
			bool done = turn.Advance(Time.deltaTime, out value);
			transform.eulerAngles = value;
			if (done)
				turn = null;
		}
	}
}

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	// A destroyed path stays here until a path of the same name replaces it; GetPath skips it.
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	// Public so the engine finds it on derived types too.
	public void OnEnable()
	{
		paths[(pathName ?? "").ToLower()] = this;
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath found;
		if (!paths.TryGetValue(requestedName.ToLower(), out found) || found == null)
			return null;
		return found.nodes.ToArray();
	}

	public Vector3[] getMyPath()
	{
		return nodes.ToArray();
	}
}
