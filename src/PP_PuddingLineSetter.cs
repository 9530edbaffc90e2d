/*
 * Draws and removes the pooled line segments that link chained puddings. ConnectLineList keeps
 * segments in the order they were drawn, so index i is the i-th link; Managed_Start must run
 * before ConnectLine because it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class PP_PuddingLineSetter : MonoBehaviour {

	public GameObject PuddingLineCanvas;
	private List<GameObject> ConnectLineList;

	public void Managed_Start() {
		ConnectLineList = new List<GameObject>();
	}

	/// <summary>
	/// The end tile decides the coloring: a rainbow-type end gets rainbow coloring, otherwise the
	/// passed color is used. The segment is centred between the two cells and rotated by direction;
	/// cells that are not neighbours keep whatever rotation the pooled object already has.
	/// </summary>
	public void ConnectLine(int startPosX, int startPosY, int endPosX, int endPosY, PP_DefType.PUDDING_COLOR puddingColor) {
		GameObject go = PoolManager.Pools["PoolManager"].Spawn("Pudding_Line").gameObject;  
		if(PP_GamePlayDatas.PuddingTile[endPosX, endPosY].PuddingType == PP_DefType.PUDDING_TYPE.RAINBOW) {
			go.GetComponent<PP_Pudding_Line>().SetLineColorRainbow();
		} else {
			go.GetComponent<PP_Pudding_Line>().SetLineColor(puddingColor);
		}
		go.transform.parent = PuddingLineCanvas.transform;
		// Scale is reset after the segment is parented to the canvas.
		go.transform.localScale = new Vector3(1f, 1f, 1f);

		Vector3 start = PP_Utils.GetPos(startPosX, startPosY);
		Vector3 end = PP_Utils.GetPos(endPosX, endPosY);

		// Midpoint per axis: the smaller coordinate plus half the gap, e.g. x values 0 and 100
		// give 50. The z value is taken from the start.
		float tempx = start.x - end.x;
		tempx = Mathf.Abs(tempx) / 2; 
		if(start.x < end.x) {
			tempx = start.x + tempx;
		} else {
			tempx = end.x + tempx;
		}

		float tempy = start.y - end.y;
		tempy = Mathf.Abs(tempy) / 2;
		if(start.y < end.y) {
			tempy = start.y + tempy;
		} else {
			tempy = end.y + tempy;
		}
		Vector3 middle = new Vector3(tempx, tempy, start.z);
		 
		go.transform.localPosition = middle;

		// Vertical links get 0°, horizontal 90°, and diagonals -45° when x and y step the same
		// way, 45° otherwise.
		if( (startPosX == endPosX) && startPosY + 1 == endPosY) { // 위
			go.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		} else if( (startPosX == endPosX) && startPosY - 1 == endPosY) { // 아래
			go.transform.eulerAngles = new Vector3(0f, 0f, 0f);
		} else if( (startPosX + 1 == endPosX) && (startPosY == endPosY)) { // 왼쪽
			go.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		} else if( (startPosX - 1 == endPosX) && (startPosY == endPosY)) { // 오른쪽
			go.transform.eulerAngles = new Vector3(0f, 0f, 90f);
		} else if( (startPosX + 1 == endPosX) && startPosY + 1 == endPosY) { // 왼쪽 위
			go.transform.eulerAngles = new Vector3(0f, 0f, -45f);
		} else if( (startPosX - 1 == endPosX) && startPosY + 1 == endPosY) { // 오른쪽 위
			go.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		} else if( (startPosX + 1 == endPosX) && startPosY - 1 == endPosY) { // 왼쪽 아래
			go.transform.eulerAngles = new Vector3(0f, 0f, 45f);
		} else if( (startPosX - 1 == endPosX) && startPosY - 1 == endPosY) { // 오른쪽 아래 
			go.transform.eulerAngles = new Vector3(0f, 0f, -45f);
		}
		ConnectLineList.Add(go);
	}

	public void AfterRemoveLine(int pos) {
		// The index is decremented and incremented on each pass, so it stays at pos while entries
		// are removed there. Everything from pos to the end is despawned; e.g. pos 1 with four
		// lines leaves one.
		for(int cnt = pos; cnt < ConnectLineList.Count; cnt--, cnt++) {
			GameObject list = ConnectLineList[cnt];
			PoolManager.Pools["PoolManager"].Despawn(list.transform);
			ConnectLineList.Remove(list);
		}

	}

	public void RemoveLine() {
		foreach (GameObject item in ConnectLineList) {
			PoolManager.Pools["PoolManager"].Despawn(item.transform);
		}
		ConnectLineList.Clear();
	} 
}
