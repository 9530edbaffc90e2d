/*
 * Component whose only method, Start, is empty; it does nothing.
 */
using UnityEngine;

public class UI_Heart : MonoBehaviour 
{
	public void Start()
	{
	}
}
