/*
 * Reads pointer input each frame and sends it to an active item or to the drag manager. It also
 * holds a static list of touch entries that blocks input: while any name is in the list, IsTouch
 * is true and the drag manager ignores touches. Reset must run before the static list is used,
 * because the list starts out null.
 */
using UnityEngine;
using System.Collections.Generic;

public class PP_PuddingTouchManager : MonoBehaviour {
	public PP_BT_Itm_wand mPP_BT_Itm_wand;
	public PP_BT_Itm_hammer mPP_BT_Itm_hammer;
	public PP_BT_Itm_swap mPP_BT_Itm_swap;
	public PP_PuddingDragManager mPuddingDragManager;
	public PP_Pudding_Mover mPP_Pudding_Mover;

	public Camera mCamera;

	private string LastSelectPuddingName = string.Empty;

	/// <summary>
	/// Names may repeat, and RemoveTouch drops one occurrence per call, so each AddTouch needs its
	/// own RemoveTouch.
	/// </summary>
	private static List<string> touchIDList; // 터치(경기진행중)를 하는 스크립트의 리스트

	public void Start() {
		mCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
	}

	/// <summary>
	/// Also returns the touch type to Normal and drops every entry.
	/// </summary>
	public static void Reset() {
		GamePlayDatas.TouchType = DefType.TP_TouchType.Normal;
		if(touchIDList == null) {
			touchIDList = new List<string>();
		} else {
			touchIDList.Clear();
		}
	} 

	object syncObj = new object();

	public static void AddTouch(string name) { // 터치 리스트에 추가
		touchIDList.Add(name);
	}

	public static void RemoveTouch(string name) {
		touchIDList.Remove(name);
	}

	public static bool IsTouch() {
		bool isTrue = false;
		if(touchIDList.Count > 0) {
			isTrue = true;
		}
		return isTrue;
	} 

	/// <summary>
	/// Item modes are checked in the order wand, hammer, swap, and act only on the press frame.
	/// Otherwise a held pointer feeds SetPuding every frame, and release resolves the chain.
	/// </summary>
	public void Update() { 
		lock(syncObj) {
			if(mPP_BT_Itm_wand.isActive) {
				if(Input.GetMouseButtonDown(0)) {
					Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, 2500)) {
						if(hit.collider.name.IndexOf("Pudding") > -1) {
							PP_Pudding pudding = hit.collider.gameObject.GetComponent<PP_Pudding>();
							mPP_BT_Itm_wand.TouchPudding(pudding.PosX, pudding.PosY);
						}
					}
					// The wand clears IsFindPath on every press, whether or not the ray hits; the
					// hammer and swap clear it only on a hit.
					IsFindPath = false;
				}
			} else if(mPP_BT_Itm_hammer.isActive) {
				if(Input.GetMouseButtonDown(0)) {
					Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, 2500)) {
						if(hit.collider.name.IndexOf("Pudding") > -1) {
							PP_Pudding pudding = hit.collider.gameObject.GetComponent<PP_Pudding>();
							mPP_BT_Itm_hammer.TouchPudding(pudding.PosX, pudding.PosY);
						} else if(hit.collider.name.IndexOf("Chocolate") > -1) {
							Chocolate chocolate = hit.collider.gameObject.GetComponent<Chocolate>();
							mPP_BT_Itm_hammer.TouchPudding(chocolate.PosX, chocolate.PosY);
						}
						IsFindPath = false;
					}
				}
			} else if(mPP_BT_Itm_swap.isActive) {
				if(Input.GetMouseButtonDown(0)) {
					Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, 2500)) {
						if(hit.collider.name.IndexOf("Pudding") > -1) {
							PP_Pudding pudding = hit.collider.gameObject.GetComponent<PP_Pudding>();
							mPP_BT_Itm_swap.TouchPudding(pudding.PosX, pudding.PosY);
						}
						IsFindPath = false;
					}
				}
			} else {
				if(Input.GetMouseButton(0)) {
					Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit, 2500)) {
						if(hit.collider.name.IndexOf("Pudding") > -1) {
							// Dragging requires AllowUseItem to be true and the wand's
							// AllowItemTouch to be false.
							if(mPP_Pudding_Mover.AllowUseItem)
								if(!mPP_BT_Itm_wand.AllowItemTouch)
									mPuddingDragManager.SetPuding(hit.collider.gameObject);
						}
					} 
				} else if(Input.GetMouseButtonUp(0)) { // 드래그 완료
					// On the release frame GetMouseButton is false, so this branch runs, and Reset
					// scores or discards the chain.
					mPuddingDragManager.Reset();
					IsFindPath = false;
				}
			}
		}
	}

	public static bool IsFindPath = false;
}
