/*
 * Turns snow and snow-ice blocks on the shared PP_GamePlayDatas.PuddingTile board back into NORMAL
 * blocks when a neighbouring block qualifies. Each Check method tests one cell and converts every
 * orthogonal neighbour of the matching kind. ForceChage also randomises the colour and plays a
 * pooled snow explosion, which ReturnEffect sends back to the pool after half a second.
 * ForceChage_SnowIce keeps the colour and plays the ice-break effect of PP_GamePlay_EffectManager.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PP_GamePlay_SnowManager : MonoBehaviour {

	public PP_GamePuddingSetter mPP_GamePuddingSetter;
	public GameObject PuddingEffectCanvas;
	public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// The source cell must not be marked for destruction and must be one of the five listed kinds.
	/// Each in-bounds neighbour to the right, left, top and bottom that is SNOW gets converted.
	/// </summary>
	public void CheckSnowAround(int posX, int posY)
	{
		
		if(PP_GamePlayDatas.PuddingTile[posX,posY].DestroyType == PP_DefType.DESTROY_TYPE.NONE)
		{
			if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
			{				
				// Right
				if(posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
				{
					if(PP_GamePlayDatas.PuddingTile[posX+1,posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)					
					{		

						ForceChage(posX+1, posY);
					}				
				}
				
				// Left
				if(posX - 1 >= 0)
				{
					if(PP_GamePlayDatas.PuddingTile[posX-1,posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)					
					{						

						ForceChage(posX-1, posY);
					}				
				}
				
				// Top
				if(posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
				{
					if(PP_GamePlayDatas.PuddingTile[posX,posY+1].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)					
					{						

						ForceChage(posX, posY+1);
					}				
				}
				
				// Bottom
				if(posY - 1 >= 0)
				{
					if(PP_GamePlayDatas.PuddingTile[posX,posY-1].PuddingType == PP_DefType.PUDDING_TYPE.SNOW)					
					{						

						ForceChage(posX, posY-1);
					}				
				}
			}
		}
	}

	/// <summary>
	/// Uses the same neighbour test as CheckSnowAround, but BUTTERFLY also counts as a source, and
	/// SNOWICE neighbours are the ones converted.
	/// </summary>
	public void CheckSnowIceAround(int posX, int posY)
	{
		if(PP_GamePlayDatas.PuddingTile[posX,posY].DestroyType == PP_DefType.DESTROY_TYPE.NONE)
		{
			if(PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
			   PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW)
			{				
				// Right
				if(posX + 1 < PP_GamePlayDatas.PuddingTile.GetLength(0))
				{
					if(PP_GamePlayDatas.PuddingTile[posX+1,posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)					
					{		
						
						ForceChage_SnowIce(posX+1, posY);
					}				
				}
				
				// Left
				if(posX - 1 >= 0)
				{
					if(PP_GamePlayDatas.PuddingTile[posX-1,posY].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)					
					{						
						
						ForceChage_SnowIce(posX-1, posY);
					}				
				}
				
				// Top
				if(posY + 1 < PP_GamePlayDatas.PuddingTile.GetLength(1))
				{
					if(PP_GamePlayDatas.PuddingTile[posX,posY+1].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)					
					{						
						
						ForceChage_SnowIce(posX, posY+1);
					}				
				}
				
				// Bottom
				if(posY - 1 >= 0)
				{
					if(PP_GamePlayDatas.PuddingTile[posX,posY-1].PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)					
					{						
						
						ForceChage_SnowIce(posX, posY-1);
					}				
				}
			}
		}
	}

	/// <summary>
	/// Type and colour are written to both the tile record and its PuddingClass so the two stay
	/// alike. The touch and move permissions and SetPuddingTypeAndColor take only coordinates, and
	/// they run after these writes so they read the NORMAL type and RANDOM colour.
	/// </summary>
	public void ForceChage(int posX, int posY)
	{
		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingClass.PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
				
		mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);		
		mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);

		mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);	
		ShowEffect(posX, posY);
	}

	/// <summary>
	/// Unlike ForceChage, this keeps the block's existing colour.
	/// </summary>
	public void ForceChage_SnowIce(int posX, int posY)
	{
		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;
		PP_GamePlayDatas.PuddingTile[posX,posY].PuddingClass.PuddingType = PP_DefType.PUDDING_TYPE.NORMAL;

		mPP_GamePuddingSetter.SetPuddingAllowTouch(posX, posY);		
		mPP_GamePuddingSetter.SetPuddingAllowMove(posX, posY);

		mPP_GamePuddingSetter.SetPuddingTypeAndColor(posX, posY);	

		mPP_GamePlay_EffectManager.Play_Effect_IceBreak(posX, posY);
	}

	private void ShowEffect(int posX, int posY)
	{
		// The effect is placed on the effect canvas at the cell's position. The Animator is
		// enabled before Play because ReturnEffect leaves it disabled.
		GameObject GO = PoolManager.Pools["PoolManager"].Spawn("Effect_Snow_Explosion").gameObject;

		GO.transform.parent = PuddingEffectCanvas.transform;
		
		Vector3 Pos = PP_Utils.GetPos(posX, posY);
		
		GO.transform.localPosition = Pos;
		
		GO.GetComponent<Animator>().enabled = true;			
		GO.GetComponent<Animator>().Play("Effect_Snow_Explosion");
		
		StartCoroutine(ReturnEffect(GO));
	}

	/// <summary>
	/// After 0.5 seconds the Animator is reset to Idle and disabled before the object goes back to
	/// the pool. A respawned object therefore stays at rest until ShowEffect plays it again.
	/// </summary>
	IEnumerator ReturnEffect(GameObject go)
	{
		yield return new WaitForSeconds(0.5f);
		go.GetComponent<Animator>().Play("Idle");
		go.GetComponent<Animator>().enabled = false;
		
		PoolManager.Pools["PoolManager"].Despawn(go.transform);
	}
}
