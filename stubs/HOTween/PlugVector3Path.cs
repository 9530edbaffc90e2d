// Stand-in for HOTween 1.x plugins (Holoville.HOTween.Plugins): moving a Vector3 along a path. The
// tween's start value is the path's first point, followed by the given points; a curved path is a
// Catmull-Rom spline through them all, run with the tween's ease.
using System;
using UnityEngine;

namespace Holoville.HOTween.Plugins.Core
{
	/// <summary>Works out a property's value from the eased share of the tween.</summary>
	public abstract class ABSTweenPlugin
	{
		internal abstract bool Accepts(Type type);
		internal abstract void Startup(object startValue);
		internal abstract object Evaluate(float e);
	}
}

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path : Core.ABSTweenPlugin
	{
		readonly Vector3[] points;
		Vector3[] spline;

		public PlugVector3Path(Vector3[] p_path, PathType p_pathType)
		{
			points = (Vector3[])p_path.Clone();
		}

		internal override bool Accepts(Type type) { return type == typeof(Vector3); }

		/// <summary>The start, the points, and a mirrored control point at each end.</summary>
		internal override void Startup(object startValue)
		{
			spline = new Vector3[points.Length + 3];
			spline[1] = (Vector3)startValue;
			Array.Copy(points, 0, spline, 2, points.Length);
			int n = spline.Length;
			spline[0] = spline[1] + (spline[1] - spline[2]);
			spline[n - 1] = spline[n - 2] + (spline[n - 2] - spline[n - 3]);
		}

		internal override object Evaluate(float e)
		{
			if (points.Length == 0) return spline[1];
			int sections = spline.Length - 3;
			int i = Math.Max(0, Math.Min((int)Math.Floor(e * sections), sections - 1));
			float u = e * sections - i;
			Vector3 a = spline[i], b = spline[i + 1], c = spline[i + 2], d = spline[i + 3];
			return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
		}
	}
}
