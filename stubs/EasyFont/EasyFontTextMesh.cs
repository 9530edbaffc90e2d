// Stand-in for EasyFont's EasyFontTextMesh: a text label. There is no renderer; it keeps its text
// (for the host's view).
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	[SerializeField] string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	/// <summary>Rebuilds the label's mesh in the editor; with no mesh here the text is already current.</summary>
	public void RefreshMeshEditor()
	{
	}
}
