/*
 * Component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;

public class WorldMap_BT_BackMap : MonoBehaviour 
{
	void Start ()
	{
	}
	
	void Update ()
	{	
	}
}
