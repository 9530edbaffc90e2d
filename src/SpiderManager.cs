using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GAF.Core;
using Holoville.HOTween;


/// <summary>
/// Turns spiders on the board through their cycle: stun from neighbouring clears, then a wait turn,
/// then idle, then a hop to a nearby tile that becomes a web.
/// </summary>
public class SpiderManager : Singleton<SpiderManager>
{
	// 스파이거 상태
	public enum SpiderState
	{
		None	= 0,
		Idle	= 1,	// 쉬고있는 상태	
		Dead	= 2,	// 파괴되는 상태
		Shot	= 3,	// 보는 상태
		Move	= 4,	// 뛰돔는 상태
		Stun	= 5,	// 겁먹은 상태
		WaitTrun	= 6,	// stun가 걸려있는 idle상태
	}
	
	/// <summary>
	/// The spiders of one turn still moving: each move raises it, each tween completion lowers it,
	/// so it is zero again when the last tween finishes.
	/// </summary>
	private int mMovingSpiderCount;
	
	// 스파이더가 있는지 체크하는 함수
	public bool ExistSpider()
	{
		// A null list and an empty list both mean no spider is on the board.
		var result = PP_GamePlayDatas.GetTypeOfPuddingTiles(PP_DefType.PUDDING_TYPE.SPIDER);
		if ( result == null || result.Count == 0 )
			return false;

		return true;
	}
	
	// 해당 푸딩의 상하좌우에 있는 스파이더를 stun 시킨다.
	public void ProcessUpDownLeftRightPuddings(int posX, int posY)
	{
		List<PP_Data_Pudding> results = PP_GamePlayDatas.GetUpDownLeftRightPuddings(posX, posY);
		foreach(PP_Data_Pudding data in results)
		{
			// SetSpiderStun ignores non-spider tiles, so every neighbour can be passed in.
			SetSpiderStun(data);
		}
	}

	/// <summary>
	/// Only a SPIDER tile is stunned. Any other pudding type is left as it is, and nothing is
	/// played for it.
	/// </summary>
	public static void SetSpiderStun(PP_Data_Pudding puddingData)
	{
		GAFBakedMovieClip stunAnim = null;
		if ( puddingData.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER )
		{
			stunAnim = puddingData.PuddingClass.SetSpiderState(SpiderManager.SpiderState.Stun);
			stunAnim.play();
		}
	}
	
	// 스파이더를 이동 시킨다.
	// 이동 사항
	// 1. 이동할 수 있는 위치를 찾는다.
	// 2. idle 애니메이션 종료가 완료될 때까지 대기.
	IEnumerator MoveSpiderCoroutine(List<PP_Data_Pudding> idleSpiderList)
	{
		// This ends up holding the last animation set in the loop. Its duration stands in for all
		// spiders, so the waits below assume their clips are the same length.
		GAFBakedMovieClip processAnim = null;
		
		// 거미가 이동하는 방향을 기록한다.
		Dictionary<int, PP_Data_Pudding> spiderDestDictionary = new Dictionary<int, PP_Data_Pudding>();
		
		// Destinations are picked one spider at a time, and each pick is passed into the next
		// search. This stops two spiders from choosing the same tile in one turn.
		for ( int i = 0; i < idleSpiderList.Count; i++ )
		{
			var destPuddingData = GetDestinationPudding( idleSpiderList[i].PuddingClass, spiderDestDictionary);
			
			// 거미 움직임 정보를 디셔너리에 보관한다.
			if ( destPuddingData != null )
			{
				// The key is the spider's index in idleSpiderList, so the second loop can pair
				// each spider with its destination. A spider with no free neighbour gets no entry
				// and stays where it is.
				spiderDestDictionary.Add(i, destPuddingData);
				
				// 거미집으로 갈때는 sot 애니메이션을 플레이 하지 않는다.
				if ( destPuddingData.PuddingType != PP_DefType.PUDDING_TYPE.SPIDER_WEB )
				{
					processAnim = idleSpiderList[i].PuddingClass.SetSpiderState(SpiderManager.SpiderState.Shot);
					processAnim.play();
				}
			}
		}
		
		// 원하는 애니메이션이 플레이 될때까지 대기
		if ( null != processAnim)
			yield return new WaitForSeconds(processAnim.duration());

		// Move 상태로 스파이더 상태를 변경한다.
		for ( int i = 0; i < idleSpiderList.Count; i++ )
		{
			// 정보가 있는지 체크
			if ( spiderDestDictionary.ContainsKey(i) )
			{
				var destPudding = spiderDestDictionary[i];
				
				if ( destPudding != null )
				{
					// The destination is marked busy before the tween starts. Later searches then
					// skip it until SpiderTweenComplete clears the flag.
					destPudding.IsSpiderActiong = true;
					processAnim = idleSpiderList[i].PuddingClass.SetSpiderState(SpiderManager.SpiderState.Move);
					processAnim.play();

					// Moves run in parallel as separate coroutines, and only mMovingSpiderCount is
					// awaited below.
					StartCoroutine(MoveSpider(idleSpiderList[i], destPudding));
				}
			}
		}
		
		// 스파이더 이동이 완료될때까지 대기
		while(mMovingSpiderCount > 0)
			 yield return null;
		
		// 이동이 완료됐으면 대기 애니메이션 플레이 (거미줄이 만들어지는 애니메이션 플레이)
		if ( null != processAnim)
			yield return new WaitForSeconds(processAnim.duration() + 0.1f);

		yield return null;
	}

	// 스파이더의 상태를 변경한다.
	// 1. stun -> wait_turn
	// 2. wait_turn -> idle
	// 3. spider move
	public IEnumerator ChangeState()
	{
		// 배경에 연출되고 있는 스파이더 idle 애니메이션이 빠르게 보이는 것을 방지한다.
		var spiderPuddingDatas = PP_GamePlayDatas.GetTypeOfPuddingTiles(PP_DefType.PUDDING_TYPE.SPIDER);
		// All three lists are taken before any state changes. This way a spider goes forward only
		// one step per call: Stun becomes WaitTrun, WaitTrun becomes Idle, and only spiders
		// already Idle move.
		List<PP_Data_Pudding> WaitTrunSpider = spiderPuddingDatas.FindAll((PP_Data_Pudding puddingData) =>
			{
				return puddingData.PuddingClass.CurSpiderState == SpiderManager.SpiderState.WaitTrun;
			});

		List<PP_Data_Pudding> stunSpider = spiderPuddingDatas.FindAll((PP_Data_Pudding puddingData) =>
			{
				return puddingData.PuddingClass.CurSpiderState == SpiderManager.SpiderState.Stun;
			});

		List<PP_Data_Pudding> idleSpider = spiderPuddingDatas.FindAll((PP_Data_Pudding puddingData) =>
			{
				return puddingData.PuddingClass.CurSpiderState == SpiderManager.SpiderState.Idle;
			});

		foreach(PP_Data_Pudding puddingData in WaitTrunSpider)
		{
			PP_Pudding puddingClass = puddingData.PuddingClass;
			GAFBakedMovieClip stunAnim = puddingClass.SetSpiderState(SpiderManager.SpiderState.Idle);
			stunAnim.play();
		}
	
		foreach(PP_Data_Pudding puddingData in stunSpider)
		{
			PP_Pudding puddingClass = puddingData.PuddingClass;
			puddingClass.SetSpiderState(SpiderManager.SpiderState.WaitTrun);
		}
	
		// 거미 이동할 코루틴
		yield return StartCoroutine(MoveSpiderCoroutine(idleSpider));
		
		yield return null;
	}
	
	// 거미가 get 한은 푸딩을 반환한다.
	public PP_Data_Pudding GetDestinationPudding(PP_Pudding pudding, Dictionary<int, PP_Data_Pudding> reservedDestPudding)
	{
		// Tiles other than the listed normal, magic, rainbow and web types are never chosen.
		var aroundPudings = PP_GamePlayDatas.GetAroundPuddingTiles(pudding.PosX, pudding.PosY);
		
		// 거미집으로 거미가 이동할 수 없음.
		List<PP_Data_Pudding> availablePudding = new List<PP_Data_Pudding>();
		List<PP_Data_Pudding> availableWebPudding = new List<PP_Data_Pudding>();
		
		PP_Data_Pudding billsPudding = null;
		
		foreach (PP_Data_Pudding pd in aroundPudings)
		{
			switch(pd.PuddingType)
			{
			case PP_DefType.PUDDING_TYPE.NORMAL:
				// A tile is skipped if it is already the target of another moving spider or is
				// reserved earlier in this same turn.
				if (  pd.IsSpiderActiong == false && reservedDestPudding.ContainsValue(pd) == false ) 
					availablePudding.Add(pd);

				break;
			case PP_DefType.PUDDING_TYPE.NORMAL_MAGIC:
				if (  pd.IsSpiderActiong == false && reservedDestPudding.ContainsValue(pd) == false )
					availablePudding.Add(pd);
				
				break;
			case PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_LAND:
				if (  pd.IsSpiderActiong == false && reservedDestPudding.ContainsValue(pd) == false )
					availablePudding.Add(pd);
				
				break;
			case PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_PORT:
				if (  pd.IsSpiderActiong == false && reservedDestPudding.ContainsValue(pd) == false )
					availablePudding.Add(pd);
				
				break;
			case PP_DefType.PUDDING_TYPE.RAINBOW:
				if (  pd.IsSpiderActiong == false && reservedDestPudding.ContainsValue(pd) == false )
					availablePudding.Add(pd);
				
				break;
			case PP_DefType.PUDDING_TYPE.SPIDER_WEB:
				if (  pd.IsSpiderActiong == false && reservedDestPudding.ContainsValue(pd) == false )
					availableWebPudding.Add(pd);
				break;
			}
		}
		
		{	// 이동하고자 하는 방향에 스파이더집이 아닌 푸딩이 존재할 때
			// A normal tile is always preferred. A web tile is picked only when no normal tile is
			// free, and null is returned when neither is free.
			if ( availablePudding != null && availablePudding.Count != 0 )
			{
				int index = GetRanndomListIndex(availablePudding.Count);
				
				billsPudding = availablePudding[ index ];
			}
			// 스파이더집으로만 이동이 가능할 때
			else if ( availableWebPudding != null && availableWebPudding.Count != 0  )
			{
				int index = GetRanndomListIndex(availableWebPudding.Count);
				
				billsPudding = availableWebPudding[ index ];
			}
		}
		
		return billsPudding;
	}
	
	// 이동하고자 하는 방향중에서 이동위치로 들어온다.
	// 1. 리스트 컨테이너 카운트 범위안에서 난수로 index 잡기
	private int GetRanndomListIndex(int listCount)
	{	
		int max = listCount;
		if (max < 0) max = 0;
		
		// The int overload of Random.Range leaves out the max, so this gives 0 to listCount-1. A
		// count of 0 would give 0, but callers only pass a non-zero count.
		int index = Random.Range(0, max);
		return index;
	}
	
	IEnumerator MoveSpider( PP_Data_Pudding pudding, PP_Data_Pudding destPudding )
	{
		// Raised before the tween starts. It is lowered only in SpiderTweenComplete.
		mMovingSpiderCount++;
		
		// 거미줄로 이동할 때 
		if ( destPudding.PuddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB )
		{
			// Moving onto a web plays no shot or web-building animation. The spider just slides.
			SpiderMoveTween(pudding, destPudding);
		}
		// 거미줄로 이동하지 않을 때 
		else
		{
			yield return StartCoroutine(AnimateShot(pudding, destPudding));
			// 위치 이조링 바로 일어나야 한다.
			SpiderMoveTween(pudding, destPudding);
			
			yield return StartCoroutine(AnimateWeb(pudding, destPudding));
		}
		
		yield return null;
	}
	
	// 스파이더의 위치를 tween으로 이동시킨다.
	void SpiderMoveTween(PP_Data_Pudding pudding, PP_Data_Pudding destPudding )
	{	
		// Tweens the spider sprite to the spot where the destination's spider sprite sits, over
		// 0.4 s. The board data is swapped only when the tween completes.
		HOTween.To( pudding.PuddingClass.Spider.transform,
		           0.4f, 
		           new TweenParms().Prop("position", destPudding.PuddingClass.Spider.transform.position)
		           .Ease( EaseType.EaseOutQuad )
		           .OnComplete( SpiderTweenComplete, new object[] { pudding, destPudding } ) );
	}

	IEnumerator AnimateShot(PP_Data_Pudding pudding, PP_Data_Pudding destPudding)
	{
		// The direction runs from the destination to the spider in grid units. For example, a
		// destination one column to the right gives (-1, 0), so 180° minus 90 makes a rotation of
		// 90°.
		float x = pudding.PosX - destPudding.PosX;
		float y = pudding.PosY - destPudding.PosY;
		
		float angle = Mathf.Atan2(y, x) * Mathf.Rad2Deg;
		// The offset of -90 matches the default facing of the web-shot sprite to the atan2 angle.
		angle = angle - 90;
		
		pudding.PuddingClass.web_shot.transform.SetlocalRotateZ(angle);
		
		GAFBakedMovieClip processAnim = null;
		// 거미는 Idle 상태에서 Shot 으로 이동되고. 거미는 Move 상태로 변하고. webShot의 Active가 true가 되는데 - 거미는 
		processAnim = pudding.PuddingClass.SetWebState(WebManager.WebState.Shot);
		processAnim.play();
		yield return new WaitForSeconds(processAnim.duration());
		yield return null;
	}
	
	IEnumerator AnimateWeb(PP_Data_Pudding pudding, PP_Data_Pudding destPudding)
	{
		GAFBakedMovieClip processAnim = null;
		
		// normal
		processAnim = pudding.PuddingClass.SetWebState(WebManager.WebState.Normal);
		processAnim.play();

		// 거미줄 생성
		processAnim = destPudding.PuddingClass.SetWebState(WebManager.WebState.Generateion);
		processAnim.play();
		
		yield return new WaitForSeconds(processAnim.duration());
		
		// 거미줄 normal 상태로 전환
		processAnim = destPudding.PuddingClass.SetWebState(WebManager.WebState.Normal);
		processAnim.play();
		
		yield return null;
	}

	public void SpiderTweenComplete(TweenEvent data)
	{
		// Updated first so that an exception below cannot leave MoveSpiderCoroutine waiting
		// forever.
		mMovingSpiderCount--;
		
		try
		{
			// 원위치 초기화
			PP_Data_Pudding pudding = (PP_Data_Pudding)((object[])data.parms)[0];
			pudding.PuddingClass.SetEnableSpider(false);
			
			// The tile the spider leaves becomes a web. It can be touched but cannot be moved.
			pudding.PuddingType = PP_DefType.PUDDING_TYPE.SPIDER_WEB;
			pudding.PuddingClass.SetWebState(WebManager.WebState.Normal);
			
			pudding.AllowMove = false;
			pudding.AllowTouch = true;
			
			// 이동한 위치 초기화
			PP_Data_Pudding destPudding = (PP_Data_Pudding)((object[])data.parms)[1];
			destPudding.PuddingClass.SetWebState(WebManager.WebState.Normal);
			destPudding.PuddingClass.SetSpiderState(SpiderState.Idle);

			destPudding.AllowMove = false;
			destPudding.AllowTouch = false;
			destPudding.IsSpiderActiong = false;
			
			// The destination becomes the new spider tile. It is locked for both move and touch,
			// and it is free for the next turn's searches.
			destPudding.PuddingType = PP_DefType.PUDDING_TYPE.SPIDER;
		}
		catch ( System.Exception e )
		{
			Debug.Log(e.Data);
		}
	}
}
