/*
 * Holds a ranking board reference, and its Start and Update are empty.
 */
using UnityEngine;

public class WorldMap_btn_scroll : MonoBehaviour
{
	public	WorldMap_Ranking_Board	mWorldMap_Ranking_Board;
	//»ç¿ë¾ÈÇÔ
	void Start()
	{
	}
	
	void Update ()
	{
	}
}
