// Stand-in for 2D Toolkit (tk2d): the text label. There is no renderer; it keeps its text (for the
// host's view) and its scale.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Vector3 _scale = Vector3.one;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}
}
