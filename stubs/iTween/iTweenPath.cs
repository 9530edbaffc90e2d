// Stand-in for iTween's iTweenPath: a named list of world points. While its object is active it is
// registered under its name (any case), and GetPath gives a copy of its current points.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	[SerializeField] string pathName = "";
	public List<Vector3> nodes = new List<Vector3> { Vector3.zero, Vector3.zero };

	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	static iTweenPath()
	{
		Engine.OnReset(() => paths.Clear());
	}

	void OnEnable()
	{
		if (!paths.ContainsKey(pathName.ToLower())) paths.Add(pathName.ToLower(), this);
	}

	void OnDisable()
	{
		iTweenPath found;
		if (paths.TryGetValue(pathName.ToLower(), out found) && ReferenceEquals(found, this)) paths.Remove(pathName.ToLower());
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (paths.TryGetValue(requestedName.ToLower(), out path)) return path.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
