/*
 * Component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;

public class UI_BoostShop : MonoBehaviour 
{
	void Start ()
	{
	}
	
	void Update ()
	{	
	}
}
