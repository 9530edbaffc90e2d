/*
 * Flies a pooled pudding sprite, restyled as a candy or an ice cream, from a board cell to a
 * target point, then returns it to the pool. Managed_Start must run first to find the path
 * component. Each throw edits that component's first two nodes, moves the sprite along the path
 * named ThrowPath for 0.7 s, and despawns it 0.2 s after arrival.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PP_ThrowAnimManager : MonoBehaviour {

	public PP_GamePuddingSetter mPP_GamePuddingSetter;	
	public GameObject PuddingEffectCanvas;			
	public bool IsCheck; 		
	private iTweenPath mPath;
	
	public void Managed_Start()
	{	
		mPath = GameObject.Find("TweenPath").GetComponent<iTweenPath>();
	}
			
	public void ThrowPudding_Target(int posX, int posY, Vector3 targetPos)
	{
		PP_SoundManager.PlaySound_DestroyCandy();		
		StartCoroutine(ThrowPudding_Coroutine(posX, posY, targetPos, "Candy"));
	}
	
	public void ThrowPudding_Bring(int posX, int posY, Vector3 targetPos)
	{
		PP_SoundManager.PlaySound_DestroyIceCream();
		StartCoroutine(ThrowPudding_Coroutine(posX, posY, targetPos, "Icecream"));
	}
	
	private IEnumerator ThrowPudding_Coroutine(int posX, int posY, Vector3 targetPos, string imgName)
	{
		// A pooled instance can come back with earlier state, so below its data is reset, its
		// animator disabled and its sprite reactivated.
		GameObject cpPudding = PoolManager.Pools["PoolManager"].Spawn("Pudding").gameObject;		
		cpPudding.transform.parent = PuddingEffectCanvas.transform;				
		
		Vector3 pos = PP_Utils.GetPos(posX, posY);
		
		PP_Pudding cpPuddingClass = cpPudding.GetComponent<PP_Pudding>();
		cpPuddingClass.ResetData();					
		cpPuddingClass.mAnimator.enabled = false;
		
		if(cpPuddingClass.Img_Pudding.gameObject.activeSelf == false)
		{
			cpPuddingClass.Img_Pudding.gameObject.SetActive(true);
		}		
		cpPudding.transform.localPosition = new Vector3(pos.x, pos.y, -200f);
		
		
		
		// 이미지 변경
		cpPuddingClass.Img_Pudding.dimensions = new Vector2(78.0f, 80.0f);
		cpPuddingClass.Img_Pudding.SetSprite(imgName);
		cpPuddingClass.SetEnableEye(false);
		cpPuddingClass.Img_Pudding.anchor = tk2dBaseSprite.Anchor.LowerCenter;
		cpPuddingClass.Img_Pudding.gameObject.transform.localPosition = new Vector3(0.0f, -41.0f, -1f);
		
		
		// Pool이기 때문에 이미지들을 자세히 봐야합니다.
		yield return null;
		
		
		cpPuddingClass.StopAnim();
		
		// Node 0 keeps its x and y but takes the pudding's world z; node 1 becomes the target's x
		// and y at that same z, so the flight stays in one depth plane.
		mPath.nodes[0] = new Vector3(mPath.nodes[0].x, mPath.nodes[0].y, cpPudding.transform.position.z);				
		mPath.nodes[1] = new Vector3(targetPos.x, targetPos.y, mPath.nodes[0].z);
		  
		// iTween calls ThrowPuddingComplete on this object by message, which also reaches private
		// methods, and passes the spawned pudding as the argument.
		iTween.MoveTo(cpPudding, iTween.Hash("path", iTweenPath.GetPath("ThrowPath"), "time", 0.7f,
        "easetype", iTween.EaseType.linear,
        "oncomplete", "ThrowPuddingComplete",
        "oncompletetarget", this.gameObject,
        "oncompleteparams", cpPudding
        ));
	}
	
	private void ThrowPuddingComplete(GameObject cpPudding)
	{				
		StartCoroutine("ThrowPuddingComplete_Delay", cpPudding);
	}
	
	private IEnumerator ThrowPuddingComplete_Delay(GameObject cpPudding)
	{
		yield return new WaitForSeconds(0.2f);						
		PoolManager.Pools["PoolManager"].Despawn(cpPudding.transform);				
	}
}
