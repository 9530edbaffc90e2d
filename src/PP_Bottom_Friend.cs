/*
 * Builds a per-stage leaderboard strip for a world-map panel by merging the stage's friend ranks
 * with three computer-opponent scores, and slides the strip in and out with a tween.
 * SetFirendsList hides the panel, shows a loader and restarts the SetFriendList coroutine, which
 * rebuilds the slot objects, records a layout mode in viewType and then calls
 * BroadcastMessage_ChangeOrientation. That method starts a second coroutine that, half a second
 * later, aligns the scroll area to the camera's left edge according to viewType, reveals it and
 * hides the loader. cpyMyItem and viewType carry state from the first coroutine to the second.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class PP_Bottom_Friend : MonoBehaviour
{
    public GameObject SmallLoader;

    public GameObject Content;

    public tk2dUIScrollableArea Panel_Scroll;

    public GameObject btn_scroll;

    public tk2dUILayoutContainerSizer Freind_list;
    public GameObject Prefab_Friend_slot;

    public GameObject RightMask;
    public GameObject LeftMask;

    public GameObject Slot_friend_dummy01;

    public GameObject mObj;
    /// <summary>
    /// Layout mode read by the alignment coroutine: 1 means the player has a rank in this stage, 2
    /// means ranks exist without the player, 3 means the stage has no rank data; 0 matches no
    /// branch there, so only the loader is hidden.
    /// </summary>
    public int viewType = 0;
    public Camera mCamera;

    public GameObject MyItem;
    /// <summary>
    /// The player's own slot, parented under MyItem rather than the scroll list; it is created
    /// inactive and enabled only in layout mode 1.
    /// </summary>
    private GameObject cpyMyItem;

    /// <summary>
    /// Chooses the direction of the next toggle: while true the strip slides from x -614 to -195,
    /// otherwise back from -195 to -614.
    /// </summary>
    private bool isOpen = true;

    public void SetFirendsList(int _stageNum)
    {
        Panel_Scroll.gameObject.SetActive(false);
        SmallLoader.gameObject.SetActive(true);
        MyItem.gameObject.SetActive(false);

		// The coroutine is stopped by name because Unity can only stop a string-started coroutine
		// that way; a new request cancels a build still in progress.
		StopCoroutine ("SetFriendList");
        StartCoroutine("SetFriendList", _stageNum);
    }

    /// <summary>
    /// Snaps to the start point before tweening, so a toggle pressed during a running tween
    /// restarts from a fixed position instead of the current one.
    /// </summary>
    public void ScrollOpenClose()
    {
        if (isOpen == true){
            isOpen = false;
            this.gameObject.transform.localPosition = new Vector3(-614, 140, 3);
            HOTween.To(this.gameObject.transform, 0.7f, new TweenParms()
                       .Prop("localPosition", new Vector3(-195, 140, 3))
                       .OnComplete(HandleTweenCompleted)
                       .Ease(EaseType.EaseOutQuad)
                       );
        }else{
            isOpen = true;
            this.gameObject.transform.localPosition = new Vector3(-195, 140, 3);
            HOTween.To(this.gameObject.transform, 0.7f, new TweenParms()
                       .Prop("localPosition", new Vector3(-614, 140, 3))
                       .OnComplete(HandleTweenCompleted)
                       .Ease(EaseType.EaseOutQuad)
                       );
        }
    }
    /// <summary>
    /// Runs after the 0.7 second tween and flips the scroll button 180 degrees around Y when isOpen
    /// is false, so it points the other way.
    /// </summary>
    private void HandleTweenCompleted ()
    {
        if (isOpen == true){
            btn_scroll.transform.eulerAngles = new Vector3(0,0,0);
        }else{
            btn_scroll.transform.eulerAngles = new Vector3(0,180,0);
        }
    }

    /// <summary>
    /// _stageNum is 1-based, hence GAMEs[_stageNum-1]. Only the Facebook state builds anything.
    /// </summary>
    public IEnumerator SetFriendList(int _stageNum){
    	if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook){
			yield return new WaitForSeconds(0.1f);

			// Destroy is deferred to the end of the frame, so the child count stays fixed while
			// this loop runs over every index.
			for(int i=0; i<Content.transform.childCount; i++) {
				Destroy(Content.transform.GetChild(i).gameObject);
			}
			// Clears the container's item list as well, so destroyed slots are not laid out again.
			Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

			for(int i=0; i<MyItem.transform.childCount; i++) {
				Destroy(MyItem.transform.GetChild(i).gameObject);
			}

			bool isClear = false;
			// A null RANKINFO leads to the fixed three-opponent list in the else branch.
			if(null != PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1].RANKINFO){
				for(int i=0; i<PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1].RANKINFO.RANKs.Length; i++) {
					// The player counts as having cleared the stage only if their Facebook id
					// appears among the stage's ranks.
					if(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1].RANKINFO.RANKs[i].uid.Equals(PP_GamePlayDatas.MyFBID)){
						isClear = true;
						break;
					}
				}

				int count = 0;
				// With the player's own slot pinned on the left, the scroll area starts further
				// right and is narrower (512 instead of 665).
				if(isClear == true){

					Panel_Scroll.transform.localPosition = new Vector3(-200, 8, -1);
					RightMask.transform.localPosition = new Vector3(509, 113.5701f, 0);
					Panel_Scroll.VisibleAreaLength = 512;
				}else{
					Panel_Scroll.transform.localPosition = new Vector3(-356, 8, -1);
					RightMask.transform.localPosition = new Vector3(666, 113.5701f, 0);
					Panel_Scroll.VisibleAreaLength = 665;
				}

				//AI 
				int stageAve = _stageNum%3;
				int aiScore_A = 0;
				int aiScore_B = 0;
				int aiScore_C = 0;
				// Opponent scores depend on the stage number modulo 3; for example, stage 4 gives
				// 4 % 3 = 1, so the scores are 5500, 5300 and 5000.
				if(stageAve == 0){
					aiScore_A = 7200;
					aiScore_B = 7100;
					aiScore_C = 7000;
				}else if(stageAve == 1){
					aiScore_A = 5500;
					aiScore_B = 5300;
					aiScore_C = 5000;
				}else{
					aiScore_A = 6800;
					aiScore_B = 6500;
					aiScore_C = 6000;
				}

				// Copies the ranks into new PP_RANK objects, so assigning rank below leaves the
				// stored rank data unchanged.
				List<PP_RANK> rankListPlusAI= new List<PP_RANK>();
				for (int i=0; i<PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1].RANKINFO.RANKs.Length; i++) {
					PP_RANK insertData = new PP_RANK();
					insertData.uid = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1].RANKINFO.RANKs[i].uid;
					insertData.best_score = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[_stageNum-1].RANKINFO.RANKs[i].best_score;
					rankListPlusAI.Add(insertData);
				}
				PP_RANK insertData_A = new PP_RANK();
				insertData_A.uid = "AI_1";
				insertData_A.best_score = aiScore_A.ToString();
				rankListPlusAI.Add(insertData_A);
				PP_RANK insertData_B = new PP_RANK();
				insertData_B.uid = "AI_2";
				insertData_B.best_score = aiScore_B.ToString();
				rankListPlusAI.Add(insertData_B);
				PP_RANK insertData_C = new PP_RANK();
				insertData_C.uid = "AI_3";
				insertData_C.best_score = aiScore_C.ToString();
				rankListPlusAI.Add(insertData_C);


					// Exchange sort that orders scores from highest to lowest. Scores are parsed
					// with Convert.ToInt32, which throws on text that is not a number.
					for(int i = 0; i < rankListPlusAI.Count ; i++){
						for(int j = i + 1; j < rankListPlusAI.Count; j++){
							if(Convert.ToInt32(rankListPlusAI[i].best_score) < Convert.ToInt32(rankListPlusAI[j].best_score)){
								PP_RANK rankTemp = rankListPlusAI[j];
								rankListPlusAI[j] = rankListPlusAI[i];
								rankListPlusAI[i] = rankTemp;
							}
						}
					}

				foreach (PP_RANK data in rankListPlusAI) {
					// Yields once per row, so one slot is created per frame.
					yield return null;
				count++;

					data.rank = count.ToString();


					
					// The player's row goes under MyItem at a fixed position, while all other rows
					// are appended to the end of the scroll container.
					if(data.uid.Equals(PP_GamePlayDatas.MyFBID)){
						GameObject MyObj = Instantiate(Prefab_Friend_slot) as GameObject;
						MyObj.transform.parent = MyItem.transform;
						MyObj.transform.localPosition = new Vector3(-311.2657f, 7.801086f, -1);
						MyObj.transform.localScale = new Vector3(1, 1, 1);
						MyObj.GetComponent<WorldMap_Friend_slot>().SetDatas(data, Convert.ToInt32(data.rank));
						cpyMyItem = MyObj;
						cpyMyItem.SetActive(false);
					}else{
						GameObject obj = Instantiate(Prefab_Friend_slot) as GameObject;
						tk2dUILayout itm = obj.GetComponent<tk2dUILayout>();
						Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(itm, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);
						obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, -1);
						obj.transform.localScale = new Vector3(1,1,1);
						obj.GetComponent<WorldMap_Friend_slot>().SetDatas(data, Convert.ToInt32(data.rank));
					}
					// Stops after 10 rows, the player's row included; for example, with 12 friends
					// and 3 opponents only the top 10 scores are shown.
					if(10 == count){
						break;
					}
				}

				if(false == isClear){
					viewType = 2;
				}else{
					viewType = 1;
				}
					
			}else{
				// No rank data: three opponent rows with fixed scores 6800, 6500 and 6000 are
				// added, ranked 1 to 3.
				Panel_Scroll.transform.localPosition = new Vector3(-356, 8, -1);
				RightMask.transform.localPosition = new Vector3(666, 113.5701f, 0);
				Panel_Scroll.VisibleAreaLength = 577;

				GameObject obj = Instantiate(Prefab_Friend_slot) as GameObject;
				tk2dUILayout itm = obj.GetComponent<tk2dUILayout>();
				Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(itm, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, -1);
				PP_RANK tData = new PP_RANK();
				tData.rank = 1.ToString();
				tData.uid = "AI_1";
				tData.best_score = 6800.ToString();
				obj.GetComponent<WorldMap_Friend_slot>().SetDatas(tData, Convert.ToInt32(tData.rank));
				obj.transform.localScale = new Vector3(1,1,1);


				GameObject obj2 = Instantiate(Prefab_Friend_slot) as GameObject;
				tk2dUILayout itm2 = obj2.GetComponent<tk2dUILayout>();
				Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(itm2, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);
				obj2.transform.localPosition = new Vector3(obj2.transform.localPosition.x, obj2.transform.localPosition.y, -1);
				PP_RANK tData2 = new PP_RANK();
				tData2.rank = 2.ToString();
				tData2.uid = "AI_2";
				tData2.best_score = 6500.ToString();
				obj2.GetComponent<WorldMap_Friend_slot>().SetDatas(tData2, Convert.ToInt32(tData2.rank));
				obj2.transform.localScale = new Vector3(1,1,1);


				GameObject obj3 = Instantiate(Prefab_Friend_slot) as GameObject;
				tk2dUILayout itm3 = obj3.GetComponent<tk2dUILayout>();
				Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(itm3, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);
				obj3.transform.localPosition = new Vector3(obj3.transform.localPosition.x, obj3.transform.localPosition.y, -1);
				PP_RANK tData3 = new PP_RANK();
				tData3.rank = 3.ToString();
				tData3.uid = "AI_3";
				tData3.best_score = 6000.ToString();
				obj3.GetComponent<WorldMap_Friend_slot>().SetDatas(tData3, Convert.ToInt32(tData3.rank));
				obj3.transform.localScale = new Vector3(1,1,1);

				viewType = 3;

			}			


			// Alignment runs after the rows exist, because it measures their content length.
			BroadcastMessage_ChangeOrientation();
    	}else if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest){
    	}
	}

	/// <summary>
	/// Does nothing unless mObj is active in the hierarchy, in which case the loader stays as it is
	/// and the panel stays hidden.
	/// </summary>
	public void BroadcastMessage_ChangeOrientation(){
		if(true == mObj.activeInHierarchy){
			SmallLoader.SetActive(true);
			MyItem.SetActive(false);
			Panel_Scroll.gameObject.SetActive(false);
			StopCoroutine ("BroadcastMessage_ChangeOrientation_Coroutine");
			StartCoroutine("BroadcastMessage_ChangeOrientation_Coroutine");
		}
	}

	/// <summary>
	/// The half-second wait comes before any camera-based positioning.
	/// </summary>
	private IEnumerator BroadcastMessage_ChangeOrientation_Coroutine(){
		yield return new WaitForSeconds(0.5f);
		if(null == mCamera){
			// Falls back to the object named GameCamera when no camera is assigned.
			mCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
		}

		// World x of the camera's left edge, the anchor for every layout mode.
		float minX = mCamera.ViewportToWorldPoint(new Vector3(0,0,0)).x;


		if(1 == viewType){
			if(null != cpyMyItem){
				cpyMyItem.SetActive(true);
				cpyMyItem.transform.position = new Vector3(minX + 10f,
				                                           cpyMyItem.transform.position.y,
				                                           cpyMyItem.transform.position.z);

				// Places the scroll area 110 local units to the right of the pinned player slot.
				Panel_Scroll.gameObject.transform.localPosition = new Vector3(cpyMyItem.transform.localPosition.x + 110, Panel_Scroll.gameObject.transform.localPosition.y, Panel_Scroll.gameObject.transform.localPosition.z);
			}
			
			Panel_Scroll.gameObject.SetActive(true);
			MyItem.SetActive(true);
			RightMask.SetActive(false);
			LeftMask.SetActive(true);
		}else if(2 == viewType){
			Panel_Scroll.gameObject.transform.position = new Vector3(minX - 30f,
			                                                         Panel_Scroll.gameObject.transform.position.y,
			                                                         Panel_Scroll.gameObject.transform.position.z);

			Panel_Scroll.gameObject.SetActive(true);
			RightMask.SetActive(false);
			LeftMask.SetActive(false);
		}else if(3 == viewType){
			Panel_Scroll.gameObject.transform.position = new Vector3(minX - 30f,
				Panel_Scroll.gameObject.transform.position.y,
				Panel_Scroll.gameObject.transform.position.z);
			Panel_Scroll.gameObject.SetActive(true);
			RightMask.SetActive(false);
			LeftMask.SetActive(false);
			

		}
		SmallLoader.SetActive(false);
		// Content length is measured again after rows are added or removed, so the scroll range
		// fits the current rows.
		Panel_Scroll.ContentLength = Panel_Scroll.MeasureContentLength();
	}
}
