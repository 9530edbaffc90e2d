/*
 * A MonoBehaviour with empty Start and Update methods and no fields.
 */
using UnityEngine;

public class PP_WorldMap_LevelPopupChecker : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
