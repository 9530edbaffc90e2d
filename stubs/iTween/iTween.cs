// Stand-in for iTween: MoveTo along a path ("path", a Catmull-Rom curve from where the object is
// through the points) or to a "position", over "time" seconds of scaled game time with an
// "easetype", stepped once a frame after the coroutines; at the end it sends "oncomplete" (with
// "oncompleteparams") to "oncompletetarget" (the moved object when not given). Positions are world
// positions. The move pauses while the object is inactive and stops if it is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
	}

	class Move
	{
		public GameObject target;
		public Vector3[] spline;
		public Vector3 from, to;
		public float time, elapsed;
		public EaseType ease;
		public string onComplete;
		public GameObject onCompleteTarget;
		public object onCompleteParams;
		public bool hasParams;
		public bool done;
	}

	static readonly List<Move> moves = new List<Move>();
	static bool hooked;

	static iTween()
	{
		Engine.OnReset(() => { moves.Clear(); hooked = false; });
	}

	/// <summary>A Hashtable from name, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		if (target == null || args == null) return;
		Move m = new Move { target = target, time = 1f, ease = EaseType.linear, onCompleteTarget = target };
		if (args.Contains("time")) m.time = Convert.ToSingle(args["time"]);
		if (args.Contains("easetype")) m.ease = (EaseType)args["easetype"];
		if (args.Contains("oncomplete")) m.onComplete = (string)args["oncomplete"];
		if (args.Contains("oncompletetarget")) m.onCompleteTarget = (GameObject)args["oncompletetarget"];
		if (args.Contains("oncompleteparams"))
		{
			m.onCompleteParams = args["oncompleteparams"];
			m.hasParams = true;
		}
		m.from = target.transform.position;
		Vector3[] path = args["path"] as Vector3[];
		if (path != null && path.Length > 0) m.spline = Spline(m.from, path);
		else if (args["position"] is Transform) m.to = ((Transform)args["position"]).position;
		else if (args["position"] is Vector3) m.to = (Vector3)args["position"];
		else m.to = m.from;

		if (!hooked)
		{
			hooked = true;
			Engine.LateFrame += Step;
		}
		moves.Add(m);
	}

	/// <summary>The points, led by the start when it is not the first point, with a mirrored
	/// control point at each end.</summary>
	static Vector3[] Spline(Vector3 start, Vector3[] path)
	{
		List<Vector3> pts = new List<Vector3>();
		if (start != path[0]) pts.Add(start);
		pts.AddRange(path);
		if (pts.Count == 1) pts.Add(pts[0]);
		pts.Insert(0, pts[0] + (pts[0] - pts[1]));
		int n = pts.Count;
		pts.Add(pts[n - 1] + (pts[n - 1] - pts[n - 2]));
		return pts.ToArray();
	}

	static Vector3 Interp(Vector3[] pts, float t)
	{
		int sections = pts.Length - 3;
		int i = Math.Max(0, Math.Min((int)Math.Floor(t * sections), sections - 1));
		float u = t * sections - i;
		Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
		return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
	}

	static void Step()
	{
		float dt = Time.deltaTime;
		foreach (Move m in moves.ToArray())
		{
			if (m.target == null) { m.done = true; continue; }
			if (!m.target.activeInHierarchy) continue;
			m.elapsed += dt;
			float t = m.time <= 0f || m.elapsed >= m.time - 1e-5f ? 1f : m.elapsed / m.time;
			m.target.transform.position = m.spline != null ? Interp(m.spline, t) : Vector3.Lerp(m.from, m.to, t);
			if (t < 1f) continue;
			m.done = true;
			if (string.IsNullOrEmpty(m.onComplete) || m.onCompleteTarget == null) continue;
			if (m.hasParams) m.onCompleteTarget.SendMessage(m.onComplete, m.onCompleteParams, SendMessageOptions.DontRequireReceiver);
			else m.onCompleteTarget.SendMessage(m.onComplete, SendMessageOptions.DontRequireReceiver);
		}
		moves.RemoveAll(m => m.done);
	}
}
