/*
 * Start calls SetMessageCount, whose body is empty, so Label_MessageCount is not changed.
 */
using UnityEngine;

public class WorldMap_BT_Message : MonoBehaviour 
{
	public EasyFontTextMesh Label_MessageCount;
	
	void Start ()
	{
		SetMessageCount();
	}
	
	void Update ()
	{	
	}
	
	private void SetMessageCount()
	{
	}
}
