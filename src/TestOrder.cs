using UnityEngine;

/// <summary>
/// Writes _orderLayer into the render queue every frame; exceptions, such as a missing tk2dSprite,
/// are swallowed.
/// </summary>
public class TestOrder : MonoBehaviour 
{
	public int _orderLayer;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		try
		{
			GetComponent<tk2dSprite>().GetComponent<Renderer>().material.renderQueue = _orderLayer;
		}
		catch(System.Exception)
		{
		}
	}
}
