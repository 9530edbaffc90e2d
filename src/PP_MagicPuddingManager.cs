/*
 * Manages magic puddings on a Unity match board. As a drag grows, CheckMagicPudding spawns a
 * pooled marker at the drag's last cell each time the drag length reaches the next threshold. One
 * of the ExcuteMagicPudding variants then picks a random eligible tile for each pending marker,
 * tweens the marker there, despawns it when the tween completes and resets the level counter.
 * CheckLines rebuilds guideLineList and magicStartPointList from the drag, following chains of
 * magic puddings through CheckLine_Rotation, and CheckMagicPuddingStartPoint reads the result back
 * one cell at a time. Managed_Start must run before any drag is checked, because it is what brings
 * the level counter down to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PathologicalGames;

public class PP_MagicPuddingManager : MonoBehaviour
{
	/// <summary>
	/// Both managers are used only by the parade completion path, to add the score and show its
	/// effect once a last-pudding marker lands.
	/// </summary>
	public PP_GamePlay_EffectManager mPP_GamePlay_EffectManager;
	public PP_GameScoreManager mPP_GameScoreManager;
	
	/// <summary>
	/// Parent of every marker object; ForceDelete despawns whatever pooled children it holds.
	/// </summary>
	public GameObject MagicPuddingCanvas;
	/// <summary>
	/// Parent of the "BlackGuideLine" objects spawned by CheckLine_Rotation.
	/// </summary>
	public GameObject PuddingGuideLineCanvas;
	/// <summary>
	/// Parent of the "Effect_Horizontal" shot effects spawned by both ShootMagicPuddingEffect
	/// methods.
	/// </summary>
	public GameObject PuddingEffectTextCanvas;
	/// <summary>
	/// ExcuteMagicPudding_LastPudding starts each marker just below and in front of this transform
	/// before flying it to the board.
	/// </summary>
	public Transform Label_Moves_Transform;
	public TutorialChecker mTutorialChecker;
	
	
    /// <summary>
    /// Pending markers, each holding a grid cell and its spawned object. An entry leaves the list
    /// only when it is placed on a tile, removed by DeleteMagicPuding, or cleared by ForceDelete. A
    /// marker that found no eligible tile therefore stays here and is tried again on the next
    /// execute call.
    /// </summary>
    private List<PP_Data_Pudding> magicPuddingPosList = new List<PP_Data_Pudding>();
	
	/// <summary>
	/// Cells already covered by a guide line in the current CheckLines pass. It also works as the
	/// visited set, so a row or column sweep never spawns a second line on the same cell.
	/// </summary>
	private List<PP_Data_Pudding> guideLineList = new List<PP_Data_Pudding>();
	/// <summary>
	/// Holds at most one entry per cell, because every add goes through AddMagicStartPoint.
	/// PP_Data_Pudding is a reference type, so flags set on an entry after it is added still show
	/// through to CheckMagicPuddingStartPoint.
	/// </summary>
	private List<PP_Data_Pudding> magicStartPointList = new List<PP_Data_Pudding>();
	
	/// <summary>
	/// Magic puddings inside the current drag. CheckLine_Rotation skips these cells so they are not
	/// chained a second time.
	/// </summary>
	public List<PP_Data_Pudding> firstMagicPuddingList = new List<PP_Data_Pudding>();
	
	
    /// <summary>
    /// Counts markers earned by the current drag. The initializer of 1 is replaced by 0 when
    /// Managed_Start calls Reset.
    /// </summary>
    private int currentMagicPuddingLevel = 1;
	
	/// <summary>
	/// These values give drag lengths of 7, 12, 15, 18, 21 and so on for successive markers (7,
	/// 7+5, then 3 more each time).
	/// </summary>
	private int needPuddingCountForMagicPudding_1 = 7;
	private int needPuddingCountForMagicPudding_2 = 5;
	private int needPuddingCountForMagicPudding_3 = 3;
	
	
	public void Start()
	{
		
	}
	
	/// <summary>
	/// Reset sets currentMagicPuddingLevel to 0, the state CheckMagicPudding needs to award its
	/// first marker at 7 puddings.
	/// </summary>
	public void Managed_Start()
	{
		Reset();
	}
	
    /// <summary>
    /// Meant to be called as the drag list changes. Each branch compares the count with equality,
    /// so a threshold fires once, at the moment the drag reaches it. A count that skipped past a
    /// threshold between calls would earn nothing. Each hit raises the level by one and queues one
    /// marker at the drag's last cell.
    /// </summary>
    public void CheckMagicPudding(List<PP_Data_Pudding> dragPuddingList)
	{
		// Stages below MAGIC_PUDDING_LEVEL never earn markers.
		if(PP_GamePlayDatas.MAGIC_PUDDING_LEVEL > PP_GamePlayDatas.GameStageNum)
		{
			return;
		}
		
		if(currentMagicPuddingLevel == 0)
		{
			if(dragPuddingList.Count == needPuddingCountForMagicPudding_1)
			{
				currentMagicPuddingLevel = 1;
				
				PP_Data_Pudding newPudding = new PP_Data_Pudding();
				// The marker records the cell of the pudding that completed the threshold, and it
				// is drawn there until it is executed.
				newPudding.PosX = dragPuddingList[dragPuddingList.Count - 1].PosX;
				newPudding.PosY = dragPuddingList[dragPuddingList.Count - 1].PosY;
				
				
				// Markers come from the shared pool and sit at z 0 on MagicPuddingCanvas. The
				// execute paths later move them to z -12 for the flight.
				GameObject magicPudding = PoolManager.Pools["PoolManager"].Spawn("Effect_LevelBall_Border").gameObject;
				magicPudding.transform.parent = MagicPuddingCanvas.transform;
				Vector3 pos = PP_Utils.GetPos(newPudding.PosX, newPudding.PosY);
				magicPudding.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
				magicPudding.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				
				newPudding.PuddingGameObject = magicPudding;
				
				magicPuddingPosList.Add(newPudding);
			}
		}
		else if(currentMagicPuddingLevel == 1)
		{
			if(dragPuddingList.Count == needPuddingCountForMagicPudding_1 + needPuddingCountForMagicPudding_2)
			{
				currentMagicPuddingLevel = 2;
				
				PP_Data_Pudding newPudding = new PP_Data_Pudding();
				newPudding.PosX = dragPuddingList[dragPuddingList.Count - 1].PosX;
				newPudding.PosY = dragPuddingList[dragPuddingList.Count - 1].PosY;
				
				
				GameObject magicPudding = PoolManager.Pools["PoolManager"].Spawn("Effect_LevelBall_Border").gameObject;
				magicPudding.transform.parent = MagicPuddingCanvas.transform;
				Vector3 pos = PP_Utils.GetPos(newPudding.PosX, newPudding.PosY);
				magicPudding.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
				magicPudding.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				
				newPudding.PuddingGameObject = magicPudding;
				
				magicPuddingPosList.Add(newPudding);
			}	
		}
		else if(currentMagicPuddingLevel >= 2)
		{
			// Worked thresholds: at level 2 the target is 7 + 5 + 3*1 = 15, and at level 3 it is 7
			// + 5 + 3*2 = 18.
			if(dragPuddingList.Count == needPuddingCountForMagicPudding_1 + needPuddingCountForMagicPudding_2 + (needPuddingCountForMagicPudding_3 * (currentMagicPuddingLevel - 1)))
			{
				currentMagicPuddingLevel = currentMagicPuddingLevel + 1;
				
				PP_Data_Pudding newPudding = new PP_Data_Pudding();
				newPudding.PosX = dragPuddingList[dragPuddingList.Count - 1].PosX;
				newPudding.PosY = dragPuddingList[dragPuddingList.Count - 1].PosY;
				
				
				GameObject magicPudding = PoolManager.Pools["PoolManager"].Spawn("Effect_LevelBall_Border").gameObject;
				magicPudding.transform.parent = MagicPuddingCanvas.transform;
				Vector3 pos = PP_Utils.GetPos(newPudding.PosX, newPudding.PosY);
				magicPudding.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
				magicPudding.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				
				newPudding.PuddingGameObject = magicPudding;
				
				magicPuddingPosList.Add(newPudding);
			}	
		}
	}
	
	
	/// <summary>
	/// Places every pending marker on a random eligible tile. The marker keeps the cell it was
	/// queued at, and after a 0.5 s flight TweenComplete returns it to the pool. Markers that were
	/// placed are dropped from the list, and the level counter is reset.
	/// </summary>
	public void ExcuteMagicPudding()
	{
		List<PP_Data_Pudding> insertedList = new List<PP_Data_Pudding>();
		
		if(magicPuddingPosList.Count > 0)
		{
			foreach(PP_Data_Pudding data in magicPuddingPosList)
			{
				// The do-while below exits only when it finds a matching cell. This check,
				// repeated for each marker, confirms a match exists before the search starts.
				if(CheckInsertMagicPudding() == true)
				{
					bool canInsert = false;
					
					// Retries random cells until one passes every test: NORMAL type, one of the
					// six plain colours, and no magic yet. CheckInsertMagicPudding checks the
					// same three tests.
					do
					{
						int posX = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(0));
						int posY = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(1));
						
						
						// A non-NORMAL tile leaves canInsert false, so the loop draws another
						// cell.
						if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.NORMAL)
						{
							//하.. 상처입은 푸딩은 마법푸딩으로 변하면 안된다...=_=;;
						}
						else
						{
							if(IsPlainColor(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor))
							{
								if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
								{
									canInsert = true;
									
									// The tile's current magic type is passed in, and the test
									// just above has ensured it is NORMAL.
									PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetMagicPudding(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType);
									
									Vector3 pos = PP_Utils.GetPos(posX, posY);
									
									
									// The marker is pushed forward to z -12 in place first, so the
									// tween below only moves it in x and y.
									data.PuddingGameObject.transform.localPosition = new Vector3(data.PuddingGameObject.transform.localPosition.x, data.PuddingGameObject.transform.localPosition.y, -12.0f);
									
									
									PP_SoundManager.PlaySound_CreateMagicPudding();
									
									
									// data is the first OnComplete argument, which is why the
									// completion handlers read the marker back from parms[0].
									HOTween.To(data.PuddingGameObject.transform, 0.5f, new TweenParms().
								      Prop("localPosition", new Vector3(pos.x, pos.y, -12.0f)).Ease(EaseType.EaseInQuad).OnComplete(this.TweenComplete, data, posX, posY));
									
									
									insertedList.Add(data);
									
								}
							}
						}
					}
					while(!canInsert);
				}
			}
		}
		
		
		// Placed markers are removed after the foreach has finished. Removing them inside it would
		// modify the list during enumeration, which List<T> rejects with an exception.
		if(magicPuddingPosList.Count > 0)
		{
			for(int i = 0; i < insertedList.Count; ++i)
			{
				magicPuddingPosList.Remove(insertedList[i]);
			}
		}
		
		
		Reset();
	}
	
	/// <summary>
	/// The six plain colours: a magic pudding is only ever placed on one of them.
	/// </summary>
	private static bool IsPlainColor(PP_DefType.PUDDING_COLOR color)
	{
		return color == PP_DefType.PUDDING_COLOR.BLUE ||
			   color == PP_DefType.PUDDING_COLOR.GREEN ||
			   color == PP_DefType.PUDDING_COLOR.ORANGE ||
			   color == PP_DefType.PUDDING_COLOR.PURPLE ||
			   color == PP_DefType.PUDDING_COLOR.RED ||
			   color == PP_DefType.PUDDING_COLOR.YELLOW;
	}
	
    /// <summary>
    /// True when at least one tile is NORMAL type, one of the six plain colours and with no magic,
    /// meaning the random search has a possible target. The name reads the opposite way, but
    /// callers treat true as room to insert.
    /// </summary>
    private bool CheckInsertMagicPudding()
	{
		bool alreadHasMagic = false;
		
		for(int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); ++i)
		{
			for(int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); ++j)
			{
				if(PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL &&
				   PP_GamePlayDatas.PuddingTile[i, j].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL &&
				   IsPlainColor(PP_GamePlayDatas.PuddingTile[i, j].PuddingColor))
				{
					alreadHasMagic = true;
					break;
				}
			}
		}

		return alreadHasMagic;
	}
	
	/// <summary>
	/// Works like ExcuteMagicPudding, with two differences. The marker is not moved to z -12 here,
	/// because ChangeMagicPuddingForPassive already spawns it at that depth. The marker's cell is
	/// also updated to the chosen tile.
	/// </summary>
	public void ExcuteMagicPudding_Passive()
	{
		List<PP_Data_Pudding> insertedList = new List<PP_Data_Pudding>();
		
		if(magicPuddingPosList.Count > 0)
		{
			foreach(PP_Data_Pudding data in magicPuddingPosList)
			{
				if(CheckInsertMagicPudding() == true)
				{
					bool canInsert = false;
					
					do
					{
						int posX = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(0));
						int posY = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(1));
						
						
						if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.NORMAL)
						{
							//하.. 상처입은 푸딩은 마법푸딩으로 변하면 안된다...=_=;;
						}
						else
						{
							if(IsPlainColor(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor))
							{
								if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
								{
									canInsert = true;
									
									PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetMagicPudding(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType);
									
									Vector3 pos = PP_Utils.GetPos(posX, posY);
									
									
									
									PP_SoundManager.PlaySound_CreateMagicPudding();
									// After this, data holds the destination cell rather than the
									// spawn cell.
									data.PosX = posX;
									data.PosY = posY;
									
									HOTween.To(data.PuddingGameObject.transform, 0.5f, new TweenParms().
								      Prop("localPosition", new Vector3(pos.x, pos.y, -12.0f)).Ease(EaseType.EaseInQuad).OnComplete(this.TweenComplete_Passive, data, posX, posY));
									
									
									insertedList.Add(data);
									
								}
							}
						}
					}
					while(!canInsert);
				}
			}
		}
		
		
		if(magicPuddingPosList.Count > 0)
		{
			for(int i = 0; i < insertedList.Count; ++i)
			{
				magicPuddingPosList.Remove(insertedList[i]);
			}
		}
		
		
		Reset();
	}
	
	
	/// <summary>
	/// StartCoroutine is given the method name as a string, so renaming the coroutine without
	/// changing this string stops the despawn from running.
	/// </summary>
	private void TweenComplete_Passive(TweenEvent eventData)
    {
        StartCoroutine("TweenComplete_Passive_Coroutine", eventData);
    }
	
    private IEnumerator TweenComplete_Passive_Coroutine(TweenEvent eventData)
    {
        PP_Data_Pudding data = (eventData.parms[0] as PP_Data_Pudding);
		
		// The marker stays on its tile for 0.1 s before it goes back to the pool.
		yield return new WaitForSeconds(0.1f);
		
		PoolManager.Pools["PoolManager"].Despawn(data.PuddingGameObject.transform);
	}
	
	
	/// <summary>
	/// Parade variant: each marker first jumps to a point 30 units below and 10 units in front of
	/// the moves label, then flies to its tile in 0.2 s. On arrival TweenComplete_ForParade awards
	/// score at the chosen cell.
	/// </summary>
	public void ExcuteMagicPudding_LastPudding()
	{
		List<PP_Data_Pudding> insertedList = new List<PP_Data_Pudding>();
		
		if(magicPuddingPosList.Count > 0)
		{
			foreach(PP_Data_Pudding data in magicPuddingPosList)
			{
				if(CheckInsertMagicPudding() == true)
				{
					bool canInsert = false;
					
					do
					{
						int posX = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(0));
						int posY = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(1));
						
						
						if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.NORMAL)
						{
							//하.. 상처입은 푸딩은 마법푸딩으로 변하면 안된다...=_=;;
						}
						else
						{
							if(IsPlainColor(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor))
							{
								if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
								{
									canInsert = true;
									
									PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetMagicPudding(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType);
									
									
									// This sets world position, not local, so the start point
									// follows the label wherever it sits in the scene.
									data.PuddingGameObject.transform.position = new Vector3(Label_Moves_Transform.position.x,
									                                                        Label_Moves_Transform.position.y - 30.0f,
									                                                        Label_Moves_Transform.position.z - 10.0f);
									
									Vector3 pos = PP_Utils.GetPos(posX, posY);
									
									
									PP_SoundManager.PlaySound_CreateMagicPudding();
									// The score effect in TweenComplete_ForParade_Coroutine reads
									// these coordinates, so they must point at the target tile.
									data.PosX = posX;
									data.PosY = posY;
									
									HOTween.To(data.PuddingGameObject.transform, 0.2f, new TweenParms().
								      Prop("localPosition", new Vector3(pos.x, pos.y, -12.0f)).Ease(EaseType.EaseInQuad).OnComplete(this.TweenComplete_ForParade, data, posX, posY));
									
									
									insertedList.Add(data);
									
								}
							}
						}
					}
					while(!canInsert);
				}
			}
		}
		
		
		if(magicPuddingPosList.Count > 0)
		{
			for(int i = 0; i < insertedList.Count; ++i)
			{
				magicPuddingPosList.Remove(insertedList[i]);
			}
		}
		
		
		Reset();
	}
	
	
	private void TweenComplete_ForParade(TweenEvent eventData)
    {
        StartCoroutine("TweenComplete_ForParade_Coroutine", eventData);
    }
	
    private IEnumerator TweenComplete_ForParade_Coroutine(TweenEvent eventData)
    {
        PP_Data_Pudding data = (eventData.parms[0] as PP_Data_Pudding);
		
		// The score is added as soon as the marker lands. Only the despawn waits for the 0.1 s
		// delay.
		int score = mPP_GameScoreManager.AddScore1000_Pudding();
		
		
		mPP_GamePlay_EffectManager.Play_Effect_GetParadeScore(data.PosX, data.PosY, score);
		
		
		yield return new WaitForSeconds(0.1f);
		
		PoolManager.Pools["PoolManager"].Despawn(data.PuddingGameObject.transform);
	}
	
	
	/// <summary>
	/// Coroutine form of ExcuteMagicPudding with a tutorial override. When markers are pending it
	/// waits after launching their tweens; when there are none it only resets.
	/// </summary>
	public IEnumerator ExcuteMagicPudding_Coroutine()
	{
		List<PP_Data_Pudding> insertedList = new List<PP_Data_Pudding>();
		
		if(magicPuddingPosList.Count > 0)
		{
			foreach(PP_Data_Pudding data in magicPuddingPosList)
			{
				if(CheckInsertMagicPudding() == true)
				{
					bool canInsert = false;
					
					do
					{
						int posX = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(0));
						int posY = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength(1));
						
						
						// In this tutorial step every draw is forced to cell (1,4), so the marker
						// always lands on the same tile while that step is active.
						if(TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial002_11)
						{
							posX = 1;
							posY = 4;
						}
						
						
						if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingType != PP_DefType.PUDDING_TYPE.NORMAL)
						{
							//하.. 상처입은 푸딩은 마법푸딩으로 변하면 안된다...=_=;;
						}
						else
						{
							if(IsPlainColor(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor))
							{
								if(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.NORMAL)
								{
									canInsert = true;
									
									PP_GamePlayDatas.PuddingTile[posX, posY].PuddingClass.SetMagicPudding(PP_GamePlayDatas.PuddingTile[posX, posY].PuddingMagicType);
									
									data.PuddingGameObject.transform.localPosition = new Vector3(data.PuddingGameObject.transform.localPosition.x, data.PuddingGameObject.transform.localPosition.y, -12.0f);
									
									Vector3 pos = PP_Utils.GetPos(posX, posY);
									
									
									PP_SoundManager.PlaySound_CreateMagicPudding();
									
									HOTween.To(data.PuddingGameObject.transform, 0.5f, new TweenParms().
								      Prop("localPosition", new Vector3(pos.x, pos.y, -12.0f)).Ease(EaseType.EaseInQuad).OnComplete(this.TweenComplete, data, posX, posY));
									
									
									insertedList.Add(data);
									
								}
							}
						}
					}
					while(!canInsert);
				}
			}
			
			
			if(magicPuddingPosList.Count > 0)
			{
				for(int i = 0; i < insertedList.Count; ++i)
				{
					magicPuddingPosList.Remove(insertedList[i]);
				}
			}
			
			
			Reset();

			// 0.6 s is the 0.5 s flight plus the 0.1 s delay in TweenComplete_Coroutine. A caller
			// that yields on this coroutine resumes after the markers have landed and been
			// despawned.
			yield return new WaitForSeconds(0.6f);	
		}
		else
		{
			// With nothing pending, the counter is reset and the coroutine ends at once, without
			// any wait.
			Reset();
		}
	}
    
	
	/// <summary>
	/// The coroutine is started by name, so the string must match TweenComplete_Coroutine exactly.
	/// </summary>
	private void TweenComplete(TweenEvent eventData)
    {
        StartCoroutine("TweenComplete_Coroutine", eventData);
    }
	
    private IEnumerator TweenComplete_Coroutine(TweenEvent eventData)
    {			
		yield return new WaitForSeconds(0.1f);
		
		// parms[0] is the PP_Data_Pudding passed first to OnComplete in the execute methods.
		PP_Data_Pudding data = (eventData.parms[0] as PP_Data_Pudding);
		PoolManager.Pools["PoolManager"].Despawn(data.PuddingGameObject.transform);
	}
	
	
	
	/// <summary>
	/// Drops every pending marker and resets the level. It then returns to the pool each pooled
	/// object under MagicPuddingCanvas, including any marker still in flight.
	/// </summary>
	public void ForceDelete()
	{
		magicPuddingPosList.Clear();
		currentMagicPuddingLevel = 0;
		
		
		// Despawn reparents children to the pool, so this loop runs from the last index down.
		for(int i = MagicPuddingCanvas.transform.childCount - 1; i >= 0; --i)
		{
			// Only pool-spawned children are despawned, and any other child of the canvas is left
			// in place.
			if(PoolManager.Pools["PoolManager"].IsSpawned(MagicPuddingCanvas.transform.GetChild(i)) == true)
			{
				PoolManager.Pools["PoolManager"].Despawn(MagicPuddingCanvas.transform.GetChild(i));
			}
		}
	}
	
    /// <summary>
    /// In effect only the level counter changes. The list is cleared only when it is already empty,
    /// so markers that could not be placed stay pending.
    /// </summary>
    private void Reset()
	{
		if(magicPuddingPosList.Count <= 0)
        {
            magicPuddingPosList.Clear();
            currentMagicPuddingLevel = 0;
        }
        else
        {
            currentMagicPuddingLevel = 0;
        }
	}
	
	/// <summary>
	/// Removes every pending marker whose cell matches currentPudding's cell, despawning its
	/// object.
	/// </summary>
	public void DeleteMagicPuding(PP_Data_Pudding currentPudding)
    {
		for(int i = 0; i < magicPuddingPosList.Count; i++)
		{
			PP_Data_Pudding data = magicPuddingPosList[i];
			
			if(data.PosX == currentPudding.PosX && data.PosY == currentPudding.PosY)
			{
				PathologicalGames.PoolManager.Pools["PoolManager"].Despawn(data.PuddingGameObject.transform);
				
				magicPuddingPosList.Remove(data);
				
				// Undoes the increment that came with spawning this marker.
				currentMagicPuddingLevel--;
				// Remove shifts the later entries down one place, so the index steps back to look
				// at the entry that now sits at i.
				i--;
			}
		}
    }
	
	/// <summary>
	/// Fires one beam from the cell, 1000 units in the cannon's direction over 0.3 s. The rotation
	/// faces the sprite: 0 for left, a 180-degree turn about y for right, -90 about z for up and 90
	/// about z for down.
	/// </summary>
	public void ShootMagicPuddingEffect_Half(int posX, int posY, PP_DefType.CANNON_SHOOT_TYPE cannonType)
	{
		PP_SoundManager.PlaySound_DestroyMagicPudding();
		
		
		GameObject effect_1 = PoolManager.Pools["PoolManager"].Spawn("Effect_Horizontal").gameObject;
		effect_1.transform.parent = PuddingEffectTextCanvas.transform;
		
		Vector3 pos = PP_Utils.GetPos(posX, posY);
		pos.z = -10.0f;
		
		effect_1.transform.localPosition = pos;
		
		
		if(cannonType == PP_DefType.CANNON_SHOOT_TYPE.LEFT)
		{
			effect_1.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0);
			HOTween.To(effect_1.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x - 1000.0f, pos.y, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_1));
		}
		else if(cannonType == PP_DefType.CANNON_SHOOT_TYPE.RIGHT)
		{
			effect_1.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0);	
			HOTween.To(effect_1.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x + 1000.0f, pos.y, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_1));
		}
		else if(cannonType == PP_DefType.CANNON_SHOOT_TYPE.UP)
		{
			effect_1.transform.eulerAngles = new Vector3(0.0f, 0.0f, -90);			
			HOTween.To(effect_1.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x, pos.y + 1000.0f, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_1));
		}
		else if(cannonType == PP_DefType.CANNON_SHOOT_TYPE.DOWN)
		{
			effect_1.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90);
			
			HOTween.To(effect_1.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x, pos.y - 1000.0f, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_1));
		}
	}
	
	/// <summary>
	/// Fires two beams from the cell in opposite directions, each 1000 units over 0.3 s. HORIZONTAL
	/// sends them right and left, and VERTICAL sends them up and down, using the same rotations as
	/// the single-beam version.
	/// </summary>
	public void ShootMagicPuddingEffect(int posX, int posY, PP_DefType.PUDDING_MAGIC magicType)
	{
		PP_SoundManager.PlaySound_DestroyMagicPudding();
		
		
		GameObject effect_1 = PoolManager.Pools["PoolManager"].Spawn("Effect_Horizontal").gameObject;
		GameObject effect_2 = PoolManager.Pools["PoolManager"].Spawn("Effect_Horizontal").gameObject;
		
		effect_1.transform.parent = PuddingEffectTextCanvas.transform;
		effect_2.transform.parent = PuddingEffectTextCanvas.transform;
		
		Vector3 pos = PP_Utils.GetPos(posX, posY);
		pos.z = -10.0f;
		
		
		effect_1.transform.localPosition = pos;
		effect_2.transform.localPosition = pos;
		
		if(magicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
		{
			effect_1.transform.eulerAngles = new Vector3(0.0f, 180.0f, 0);			
			HOTween.To(effect_1.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x + 1000.0f, pos.y, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_1));
			
			
			effect_2.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0);
			HOTween.To(effect_2.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x - 1000.0f, pos.y, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_2));
		}
		else if(magicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
		{
			effect_1.transform.eulerAngles = new Vector3(0.0f, 0.0f, -90);
			
			HOTween.To(effect_1.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x, pos.y + 1000.0f, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_1));
			
			
			effect_2.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90);
			
			HOTween.To(effect_2.transform, 0.3f, new TweenParms().
		      Prop("localPosition", new Vector3(pos.x, pos.y - 1000.0f, pos.z)).Ease(EaseType.EaseInQuad).OnComplete(this.ShootMagicPuddingEffect_Complete, effect_2));
		}
	}
	
	
	/// <summary>
	/// Shared completion handler for both shot methods. parms[0] is the effect object passed to
	/// OnComplete.
	/// </summary>
	void ShootMagicPuddingEffect_Complete(TweenEvent eventData)
	{
		GameObject gameObject = eventData.parms[0] as GameObject;
		
		PoolManager.Pools["PoolManager"].Despawn(gameObject.transform);		
	}
	
	/// <summary>
	/// Rebuilds the guide lines and start points for a drag. The drag list must not be empty, since
	/// its last entry is read directly. Magic puddings in the drag set the sweep directions: one
	/// HORIZONTAL gives a row, one VERTICAL gives a column, and a second pudding of the same kind
	/// or any CROSS adds the other direction. Two HORIZONTAL puddings therefore give both a row and
	/// a column.
	/// </summary>
	public void CheckLines(List<PP_Data_Pudding> dragPuddingList)
	{
		ClearMagicStartPointList();
		
		ResetGuideLine();
		
		bool isHorizental = false;
		bool isVertical = false;
		
		firstMagicPuddingList.Clear();
		
		
		foreach(PP_Data_Pudding data in dragPuddingList)
		{
			// SPIDER_WEB and SNOWICE entries add no direction, and they are not recorded in
			// firstMagicPuddingList either.
			if(data.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
			   data.PuddingType == PP_DefType.PUDDING_TYPE.SNOWICE)
			{
				continue;
			}
			
			
			if(data.PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
			{
				if(!isHorizental)
				{
					isHorizental = true;
				}
				else
				{
					isVertical = true;
				}
				
				firstMagicPuddingList.Add(data);
			}
			else if(data.PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
			{
				if(!isVertical)
				{
					isVertical = true;
				}
				else
				{
					isHorizental = true;
				}
				
				firstMagicPuddingList.Add(data);
			}
			else if(data.PuddingMagicType == PP_DefType.PUDDING_MAGIC.CROSS)
			{
				if(!isVertical)
				{
					isVertical = true;
				}
				
				if(!isHorizental)
				{
					isHorizental = true;
				}
				
				firstMagicPuddingList.Add(data);
			}
		}
		
		
		// The sweeps start from the last cell of the drag.
		PP_Data_Pudding dragedData = dragPuddingList[dragPuddingList.Count - 1];
		
		if(isHorizental || isVertical)
		{
			// These flags are written onto the caller's own drag entry, so the start-point list
			// holds that very object.
			dragedData.HorizontalStartPoint = isHorizental;
			dragedData.VerticalStartPoint = isVertical;
			
			AddMagicStartPoint(dragedData);
		}
		
		// Called even when both flags are false, in which case CheckLine_Rotation does nothing.
		CheckLine_Rotation(dragedData, isHorizental, isVertical);
	}
	
	/// <summary>
	/// Sweeps the whole row of data when isHORIZONTAL is true, and the whole column when isVERTICAL
	/// is true. It spawns a guide line on every cell not yet covered. A magic pudding found on the
	/// line becomes a new start point that turns the sweep, and the method recurses from it.
	/// Example: a row sweep from (2,3) finds VERTICAL magic at (5,3), which is not in the drag, and
	/// then sweeps column 5. Cell (5,3) is skipped there because it is already in guideLineList.
	/// </summary>
	private void CheckLine_Rotation(PP_Data_Pudding data, bool isHORIZONTAL, bool isVERTICAL)
	{
		if(isHORIZONTAL == true)										
		{
			for(int X = 0; X < PP_GamePlayDatas.PuddingTile.GetLength(0); ++X)
			{
				bool canCreate = true;
				
				// Cells already swept, including those from earlier recursive calls, are skipped,
				// so crossing lines share one guide object.
				foreach(PP_Data_Pudding checkData in guideLineList)
				{
					if(checkData.PosX == X && checkData.PosY == data.PosY)
					{
						canCreate = false;
						break;
					}
				}
				
				
				if(canCreate)
				{
		            GameObject guideLine = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("BlackGuideLine").gameObject;
		            guideLine.transform.parent = PuddingGuideLineCanvas.transform;
		            guideLine.transform.localPosition = PP_Utils.GetPos(X, data.PosY);
		            guideLine.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		            PP_Data_Pudding newPuddingData = new PP_Data_Pudding();
		            
					newPuddingData.PosX = X;
		            newPuddingData.PosY = data.PosY;
					
		            newPuddingData.PuddingGameObject = guideLine;
		            
					
					// At the origin cell the start-point entry carries both directions when both
					// sweeps run. If CheckLines already stored this cell, AddMagicStartPoint
					// leaves the earlier entry in place.
					if(newPuddingData.PosX == data.PosX && newPuddingData.PosY == data.PosY)
					{
						newPuddingData.HorizontalStartPoint = true;
						
						if(isVERTICAL == true)
						{
							newPuddingData.VerticalStartPoint = true;
						}
						
						
						AddMagicStartPoint(newPuddingData);
					}
		            
					guideLineList.Add(newPuddingData);
					
					
					// A HORIZONTAL magic pudding hit by a row sweep is given the vertical flag, so
					// the chain continues at a right angle.
					if(PP_GamePlayDatas.PuddingTile[newPuddingData.PosX, newPuddingData.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
					{
						if(isHORIZONTAL)
						{
							newPuddingData.VerticalStartPoint = true;
						}
						else
						{
							newPuddingData.HorizontalStartPoint = true;
						}
						
						
						// Magic puddings that are part of the drag were handled by CheckLines and
						// are not chained again.
						bool alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							// Recursion happens only when the cell is newly added, since
							// AddMagicStartPoint returns false in that case. Each cell can
							// therefore start at most one sweep per pass, and this is what keeps
							// the recursion finite.
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								if(newPuddingData.VerticalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, false, true);
								}
								else if(newPuddingData.HorizontalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, true, false);
								}
							}
						}
					}
					else if(PP_GamePlayDatas.PuddingTile[newPuddingData.PosX, newPuddingData.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
					{
						// A VERTICAL magic pudding on the row continues as a column sweep.
						newPuddingData.VerticalStartPoint = true;

						
						bool alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								CheckLine_Rotation(newPuddingData, false, true);
							}
						}
					}
					else if(PP_GamePlayDatas.PuddingTile[newPuddingData.PosX, newPuddingData.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.CROSS)
					{
						if(isHORIZONTAL)
						{
							newPuddingData.VerticalStartPoint = true;
						}
						else
						{
							newPuddingData.HorizontalStartPoint = true;
						}
						
						
						bool alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								if(newPuddingData.VerticalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, false, true);
								}
								else if(newPuddingData.HorizontalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, true, false);
								}
							}
						}
						
						// The flag is set on the same object that may already be in
						// magicStartPointList, so that entry now reports the vertical direction as
						// well.
						newPuddingData.VerticalStartPoint = true;
						
						
						alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								CheckLine_Rotation(newPuddingData, false, true);
							}
						}
						
					}
		        }
			}
		}
		
		
		// Column counterpart of the row sweep above, with the roles of the two directions
		// exchanged.
		if(isVERTICAL == true)
		{
			for(int Y = 0; Y < PP_GamePlayDatas.PuddingTile.GetLength(1); ++Y)
			{
				bool canCreate = true;
				
				foreach(PP_Data_Pudding checkData in guideLineList)
				{
					if(checkData.PosX == data.PosX && checkData.PosY == Y)
					{
						canCreate = false;
						break;
					}
				}
				
				
				if(canCreate)
				{
		            GameObject guideLine = PathologicalGames.PoolManager.Pools["PoolManager"].Spawn("BlackGuideLine").gameObject;
		            guideLine.transform.parent = PuddingGuideLineCanvas.transform;
		            guideLine.transform.localPosition = PP_Utils.GetPos(data.PosX, Y);
		            guideLine.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		            PP_Data_Pudding newPuddingData = new PP_Data_Pudding();
		            
					newPuddingData.PosX = data.PosX;
		            newPuddingData.PosY = Y;
					
		            newPuddingData.PuddingGameObject = guideLine;
		            
					
					if(newPuddingData.PosX == data.PosX && newPuddingData.PosY == data.PosY)
					{
						newPuddingData.VerticalStartPoint = true;
						
						if(isHORIZONTAL == true)
						{
							newPuddingData.HorizontalStartPoint = true;
						}
						
						
						AddMagicStartPoint(newPuddingData);
					}
					
					
					guideLineList.Add(newPuddingData);
					
					
					if(PP_GamePlayDatas.PuddingTile[newPuddingData.PosX, newPuddingData.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
					{
						// A HORIZONTAL magic pudding on the column continues as a row sweep.
						newPuddingData.HorizontalStartPoint = true;
						
						
						bool alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								CheckLine_Rotation(newPuddingData, true, false);
							}
						}
					}
					else if(PP_GamePlayDatas.PuddingTile[newPuddingData.PosX, newPuddingData.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
					{
						if(isVERTICAL)
						{
							// A VERTICAL magic pudding hit by a column sweep turns to a row. The
							// new entry has no vertical flag, so the recursion below takes the
							// horizontal branch.
							newPuddingData.HorizontalStartPoint = true;
						}
						else
						{
							newPuddingData.VerticalStartPoint = true;
						}
						
						
						bool alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								if(newPuddingData.VerticalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, false, true);
								}
								else if(newPuddingData.HorizontalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, true, false);
								}
							}
						}
					}
					else if(PP_GamePlayDatas.PuddingTile[newPuddingData.PosX, newPuddingData.PosY].PuddingMagicType == PP_DefType.PUDDING_MAGIC.CROSS)
					{
						
						
						// A CROSS cell hit by a column sweep is first continued as a row.
						newPuddingData.HorizontalStartPoint = true;
						
						
						bool alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								CheckLine_Rotation(newPuddingData, true, false);
							}
						}
						
						if(isVERTICAL)
						{
							newPuddingData.HorizontalStartPoint = true;
						}
						else
						{
							newPuddingData.VerticalStartPoint = true;
						}
						
						
						alreadyHasSameData = false;
						
						foreach(PP_Data_Pudding pudData in firstMagicPuddingList)
						{
							if(pudData.PosX == newPuddingData.PosX && pudData.PosY == newPuddingData.PosY)
							{
								alreadyHasSameData = true;
								break;
							}
						}
						
						
						if(alreadyHasSameData == false)
						{
							if(AddMagicStartPoint(newPuddingData) == false)
							{
								if(newPuddingData.VerticalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, false, true);
								}
								else if(newPuddingData.HorizontalStartPoint)
								{
									CheckLine_Rotation(newPuddingData, true, false);
								}
							}
						}
					}
		        }
			}
		}
	}

	/// <summary>
	/// Returns true when the cell is already present, and in that case nothing is added. It returns
	/// false when the entry was new and has just been added. For example, the first call for (2,3)
	/// returns false and the second returns true. Callers recurse only on false.
	/// </summary>
	public bool AddMagicStartPoint(PP_Data_Pudding startPointData)
	{
		bool overwriteData = false;
		
		foreach(PP_Data_Pudding data in magicStartPointList)
		{
			if(data.PosX == startPointData.PosX && data.PosY == startPointData.PosY)
			{
				overwriteData = true;
				break;
			}
		}
		
		if(!overwriteData)
		{
			magicStartPointList.Add(startPointData);
		}
		
		return overwriteData;
	}

	/// <summary>
	/// Despawns every guide line object before forgetting the entries, so none are left behind in
	/// the canvas.
	/// </summary>
	public void ResetGuideLine()
	{
		foreach(PP_Data_Pudding data in guideLineList)
		{
			PoolManager.Pools["PoolManager"].Despawn(data.PuddingGameObject.transform);
		}
		
		guideLineList.Clear();
	}

	public void ClearMagicStartPointList()
	{
		magicStartPointList.Clear();
	}

	/// <summary>
	/// Maps a cell's stored flags to a magic type: both flags give CROSS, one flag gives its own
	/// direction, and no entry gives NORMAL. The list holds at most one entry per cell, so at most
	/// one entry can match.
	/// </summary>
	public PP_DefType.PUDDING_MAGIC CheckMagicPuddingStartPoint(PP_Data_Pudding puddingData)
	{
		PP_DefType.PUDDING_MAGIC magicType = PP_DefType.PUDDING_MAGIC.NORMAL;
		
		foreach(PP_Data_Pudding data in magicStartPointList)
		{
			if(data.PosX == puddingData.PosX && data.PosY == puddingData.PosY)
			{
				if(data.HorizontalStartPoint && data.VerticalStartPoint)
				{
					magicType = PP_DefType.PUDDING_MAGIC.CROSS;
				}
				else if(data.HorizontalStartPoint)
				{
					magicType = PP_DefType.PUDDING_MAGIC.HORIZONTAL;
				}
				else if(data.VerticalStartPoint)
				{
					magicType = PP_DefType.PUDDING_MAGIC.VERTICAL;
				}
			}
		}
		
		return magicType;
	}
	
	/// <summary>
	/// Queues count markers at grid cell (6,-1) and runs the parade placement at once. That
	/// placement moves each marker to the moves label before it flies, so this spawn cell only sets
	/// where the marker first appears. A count of 0 adds nothing but still places any markers
	/// already pending.
	/// </summary>
	public void ChangeMagicPuddingForParade(int count)
	{
		for(int ix = 0; ix < count; ix++)
		{
		    PP_Data_Pudding newPudding = new PP_Data_Pudding();
			newPudding.PosX = 6;
		    newPudding.PosY = -1;
		    
			
		    GameObject magicPudding = PoolManager.Pools["PoolManager"].Spawn("Effect_LevelBall_Border").gameObject;
		    magicPudding.transform.parent = MagicPuddingCanvas.transform;
		    Vector3 pos = PP_Utils.GetPos(newPudding.PosX, newPudding.PosY);
		    magicPudding.transform.localPosition = new Vector3(pos.x, pos.y, 0.0f);
		    magicPudding.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newPudding.PuddingGameObject = magicPudding;
		    magicPuddingPosList.Add(newPudding);
		}
		
		// Markers already pending from drags are placed in the same pass, because this call walks
		// the whole list.
		ExcuteMagicPudding_LastPudding();
	}
	
	/// <summary>
	/// Like ChangeMagicPuddingForParade, but the markers are spawned at z -12 and placed through
	/// the passive path. There they fly from (6,-1) without the score award.
	/// </summary>
	public void ChangeMagicPuddingForPassive(int count)
	{
		for(int ix = 0; ix < count; ix++)
		{
		    PP_Data_Pudding newPudding = new PP_Data_Pudding();
			newPudding.PosX = 6;
		    newPudding.PosY = -1;
		    
			
		    GameObject magicPudding = PoolManager.Pools["PoolManager"].Spawn("Effect_LevelBall_Border").gameObject;
		    magicPudding.transform.parent = MagicPuddingCanvas.transform;
		    Vector3 pos = PP_Utils.GetPos(newPudding.PosX, newPudding.PosY);
		    magicPudding.transform.localPosition = new Vector3(pos.x, pos.y, -12.0f);
		    magicPudding.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			newPudding.PuddingGameObject = magicPudding;
		    magicPuddingPosList.Add(newPudding);
		}
		
		ExcuteMagicPudding_Passive();
	}
	
	/// <summary>
	/// Rebuilds magicStartPointList from the magic types already on the board, with no drag
	/// involved. Guide lines are not touched.
	/// </summary>
	public void SetStartPoint()
	{
		magicStartPointList.Clear();
		
		for(int x = 0; x < PP_GamePlayDatas.PuddingTile.GetLength(0); x++)
		{
			for(int y=0; y < PP_GamePlayDatas.PuddingTile.GetLength(1); y++)
			{
				// Only these five tile types count, and magic on any other type does not become a
				// start point.
				if(PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
				   PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.BUTTERFLY ||
				   PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.ICE ||
				   PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
				   PP_GamePlayDatas.PuddingTile[x, y].PuddingType == PP_DefType.PUDDING_TYPE.SPIDER
				)
				{
					if(PP_GamePlayDatas.PuddingTile[x, y].PuddingMagicType == PP_DefType.PUDDING_MAGIC.HORIZONTAL)
					{
						PP_Data_Pudding newPuddingData = new PP_Data_Pudding();
						newPuddingData.PosX = x;
						newPuddingData.PosY = y;
						newPuddingData.HorizontalStartPoint = true;
						AddMagicStartPoint(newPuddingData);
					}
					else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingMagicType == PP_DefType.PUDDING_MAGIC.VERTICAL)
					{
						PP_Data_Pudding newPuddingData = new PP_Data_Pudding();
						newPuddingData.PosX = x;
						newPuddingData.PosY = y;
						newPuddingData.VerticalStartPoint = true;
						AddMagicStartPoint(newPuddingData);
					}
					else if(PP_GamePlayDatas.PuddingTile[x, y].PuddingMagicType == PP_DefType.PUDDING_MAGIC.CROSS)
					{
						PP_Data_Pudding newPuddingData = new PP_Data_Pudding();
						newPuddingData.PosX = x;
						newPuddingData.PosY = y;
						newPuddingData.HorizontalStartPoint = true;
						newPuddingData.VerticalStartPoint = true;
						AddMagicStartPoint(newPuddingData);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The number of markers still pending, including any that found no eligible tile on the last
	/// execute.
	/// </summary>
	public int GetMagicPuddingPosListCount()
	{
		return magicPuddingPosList.Count;
	}
}
