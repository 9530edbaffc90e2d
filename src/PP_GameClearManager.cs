/*
 * Tracks a level's clear goals (score, targets to break, targets to bring, a chocolate quota) and
 * decides how the level ends. Progress counters are raised by the Add1_ and Check methods, and
 * each change is written to paired portrait and landscape labels. On success, ExcuteClearProcess
 * either calls GameClear directly or first runs a parade coroutine that turns leftover moves into
 * magic puddings. GameClear sends the end request, and PP_Protocol_GameEnd_Response merges the
 * server's reply into the shared PP_GamePlayDatas, saved stars, hearts and the rank list before
 * showing the completion slide. Failure paths record which goals were still met, and
 * isAlreadyClear and isAlreadyFail let each path run once until Reset.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;

public class PP_GameClearManager : MonoBehaviour {

	// 나비 매니져
	public ButterFlyManager			mButterFlyManager;

	// 이동 표시바
	public PP_GameMoveManager		mPP_GameMoveManager;

	// 하트 매니저
	public HeartManager				mHeartManager;
	
	// 드래그 매니저
	public PP_PuddingDragManager 	mPP_PuddingDragManager;
	
	// 마법의 푸딩 매니저
	public PP_MagicPuddingManager	mPP_MagicPuddingManager;
	
	// 파괴자
	public PP_Pudding_Destroyer		mPP_Pudding_Destroyer;

	// 이동자
	public PP_Pudding_Mover			mPP_Pudding_Mover;

	// 게임 종료 - 실패
	public Slide_NoMoreMoves		mSlide_NoMoreMoves;

	// 클리어 조건 중 하나 이상 활성화 되었는지 FALSE이면 NO STAR로 들어 간다.
	public bool 					ClearScoreSwitch;
	
	// 클리어 타겟 파괴 여부
	public bool 					ClearTargetBreak;
	
	// 클리어 목표물 가져 오기 여부
	public bool 					ClearTargetBring;
	
	// CLEAR QUOTA여부
	public bool						ClearQuota;

	//별 갯수 판정(몇점부터 몇 개를 획득 할 수 있는지 체크하는 것)
	public int 						star_point_1;
	public int 						star_point_2;
	public int 						star_point_3;
	/// <summary>
	/// Coin rewards returned by GetRewardCoin; a star count of 3 or 2 picks its own field, and any
	/// other value, including 0, falls back to star_reward_1.
	/// </summary>
	public int 						star_reward_1;
	public int 						star_reward_2;
	public int						star_reward_3;
	/// <summary>
	/// Goal amounts, held as doubles and compared against the int Current counters. Managed_Start
	/// zeroes them, and CheckClearConditionCount replaces ClearQuotaCount with the number of
	/// chocolate tiles on the board.
	/// </summary>
	public double 					ClearScore;
	public double 					ClearTargetBreakCount;
	public double 					ClearTargetBringCount;
	public double 					ClearQuotaCount;
	
	// 클리어 조건 명시용 라벨
	public EasyFontTextMesh 		Label_Break_Count;
	/// <summary>
	/// Label_Break_Count shows progress, Label_Purpose_Count the goal and Label_Slash the separator
	/// between them; every update writes the _Land copy too, so both layouts stay in step.
	/// </summary>
	public EasyFontTextMesh 		Label_Purpose_Count;
	public EasyFontTextMesh			Label_Slash;
	public EasyFontTextMesh 		Label_Break_Count_Land;
	public EasyFontTextMesh 		Label_Purpose_Count_Land;
	public EasyFontTextMesh			Label_Slash_Land;
	/// <summary>
	/// Progress counters; Reset zeroes them, and the Add1_ methods raise them without an upper
	/// bound.
	/// </summary>
	public int 						CurrentBreakTargetCount;
	public int 						CurrentBringTargetCount;
	public int 						CurrentQuotaCount;
	
	// 클리어 조건 명시용 라벨
	public int 						CollectMaterial;
	public int						CollectSugar;
	//현재 모은 재료 수
	public int						CurrentCollectMaterial;
	public int						CurrentCollectSugar;
	
	public PP_GamePlay_PopUp_GameStart	mGamePlay_PopUp_GameStart;
	public GamePlay_PopUp_GameResult	mGamePlay_PopUp_GameResult;
	
	public PP_GameScoreManager 		mGameScoreManager;
	
	public string 					ClearConditionText_1;
	public string					ClearConditionText_2;
	public string					ClearConditionText_3;
	public string					ClearConditionText_4;
	
	public PP_Slide_LevelComp		mPP_Slide_LevelComp;
	public PP_Slide_GameFailed		mPP_Slide_GameFailed;
	
	// 클리어 조건별 오브젝트들
	public GameObject				Goal_Candy;
	public GameObject				Goal_Chocolate;
	public GameObject				Goal_Flower;
	public GameObject				Goal_Icecream;
	
	// 가로형 클리어 조건별 오브젝트들
	public GameObject				Goal_Candy_Land;
	public GameObject				Goal_Chocolate_Land;
	public GameObject				Goal_Flower_Land;
	public GameObject				Goal_Icecream_Land;

	// 점수창
	public PP_ScoreBox				mPP_ScoreBox;
	public PP_ScoreBox_Land			mPP_ScoreBox_Land;

	// 파레이드 사용 오브젝트
	public GameObject				Pudding_Finale;

	/// <summary>
	/// Once-only guards: ExcuteClearProcess and the two fail methods check and set these so that
	/// repeated calls in one play do nothing.
	/// </summary>
	private 	bool 						isAlreadyClear 		= false;
	public 		bool 						isAlreadyFail 		= false;
	/// <summary>
	/// Set to true when the parade starts, or just before a direct GameClear; Reset sets it back to
	/// false.
	/// </summary>
	public 		bool 						IsParadePudding		= false;

	#region INIT

	/// <summary>
	/// Replaces the end-of-game log object so that result_reason and use_move from a previous play
	/// do not carry over, then switches every goal off and zeroes the goal amounts. The Current
	/// counters are left as they are; Reset clears those.
	/// </summary>
	public void Managed_Start()
	{
		// 로그 데이터 설정
		PP_GamePlayDatas.mGameEndLogData = null;
		PP_GamePlayDatas.mGameEndLogData = new GameEndLogData();
		

		ClearScoreSwitch 		= false;
		ClearTargetBreak 		= false;
		ClearTargetBring 		= false;
		ClearQuota		 		= false;
		ClearScore		 		= 0;
		ClearTargetBreakCount 	= 0;
		ClearTargetBringCount 	= 0;
		ClearQuotaCount	 		= 0;
	}
	#endregion INIT
	
	#region Clear Condition
	/// <summary>
	/// Does work only in the quota branch, and that branch is reached only when ClearTargetBreak is
	/// off. Progress is the goal minus the chocolate tiles still on the board. For example, with
	/// ClearQuotaCount 10 and 4 tiles of any CHOCOLATE_1..3 kind left, CurrentQuotaCount becomes 6
	/// and the label shows "6".
	/// </summary>
	public void CheckCurrentQuota()
	{
		//퀘이사일 때
		if( ClearTargetBreak == true )
		{
			
		}
		else if( ClearQuota == true )
		{
			int TagetChocoCount = 0;
			//초코 타일 갯수 검색
			for( int i = 0; i < PP_GamePlayDatas.ExternalTile.GetLength (0); i++ )
			{
				for( int j = 0; j < PP_GamePlayDatas.ExternalTile.GetLength (1); j++ )
				{
					if( PP_GamePlayDatas.ExternalTile[i,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 )
					{
						TagetChocoCount++;
					}
					else if( PP_GamePlayDatas.ExternalTile[i,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 )
					{
						TagetChocoCount++;
					}
					else if( PP_GamePlayDatas.ExternalTile[i,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3 )
					{
						TagetChocoCount++;
					}
				}
			}

			CurrentQuotaCount = (int)ClearQuotaCount - TagetChocoCount;

			// Keeps the label at the goal whenever progress is above it: with a goal of 10 and
			// progress 12, the label shows "10".
			if( ClearQuotaCount - CurrentQuotaCount < 0 )
			{
				Label_Break_Count.Text = ClearQuotaCount.ToString();
				Label_Break_Count_Land.Text = ClearQuotaCount.ToString();
			}
			else
			{
				Label_Break_Count.Text = CurrentQuotaCount.ToString();
				Label_Break_Count_Land.Text = CurrentQuotaCount.ToString();
			}


		}
		else if( ClearTargetBring == true )
		{
			
		}
	}
	
	/// <summary>
	/// Makes the quota goal equal to the chocolate tiles present right now, then SetCount_Quota
	/// shows "0 / goal". This has to run while the board is still full, because CheckCurrentQuota
	/// later measures progress as this goal minus the tiles that remain. For example, 8 tiles now
	/// gives a goal of 8; with 3 left later, progress is 5.
	/// </summary>
	public void CheckClearConditionCount()
	{
		//퀘이사일 때
		if( ClearTargetBreak == true )
		{
			
		}
		else if( ClearQuota == true )
		{
			int TagetChocoCount = 0;
			//초코 타일 갯수 검색
			for( int i = 0; i < PP_GamePlayDatas.ExternalTile.GetLength (0); i++ )
			{
				for( int j = 0; j < PP_GamePlayDatas.ExternalTile.GetLength (1); j++ )
				{
					if( PP_GamePlayDatas.ExternalTile[i,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_1 )
					{
						TagetChocoCount++;
					}
					else if( PP_GamePlayDatas.ExternalTile[i,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_2 )
					{
						TagetChocoCount++;
					}
					else if( PP_GamePlayDatas.ExternalTile[i,j].TargetChocolate == PP_DefType.TARGET_CHOCOLATE.CHOCOLATE_3 )
					{
						TagetChocoCount++;
					}
				}
			}
			
			ClearQuotaCount = TagetChocoCount;
			
			SetCount_Quota();
		}
		else if( ClearTargetBring == true )
		{

		}
	}
	#endregion Clear Condition
	
	/// <summary>
	/// Clears the once-only guards so a new play can clear or fail again, and zeroes progress. Goal
	/// amounts and goal switches stay as they are.
	/// </summary>
	public void Reset()
	{
		isAlreadyClear 		= false;
		isAlreadyFail 		= false;
		IsParadePudding		= false;
		
		IsParadePudding		= false;
		
		CurrentBreakTargetCount 		= 0;
		CurrentBringTargetCount 		= 0;

		CurrentQuotaCount	 			= 0;
	}
	
	// 점수가 ClearScore과 같으면을 클리어 조건 점수로 충족시 그 값 출력
	public void CheckScoreFlower()
	{
		// Applies only to pure score levels with no other goal switched on. It turns the "0 / 1"
		// from SetScoreMode into "1 / 1" once the score reaches ClearScore, and it never sets the
		// label back to 0.
		if( ClearScoreSwitch == true && ClearTargetBreak == false && ClearTargetBring == false && ClearQuota == false )
		{
			if( ClearScore <= mGameScoreManager.CurrentScore )
			{
				Label_Break_Count.Text = "1";
				Label_Break_Count_Land.Text = "1";
			}
		}
	}
	
	// 일반 꽃모양으로 되돌림
	public void SetScoreMode()
	{
		// Shows only the flower goal icon in both layouts and sets the labels to "0 / 1";
		// CheckScoreFlower later fills in the 1.
		Goal_Candy.SetActive( false );
		Goal_Candy_Land.SetActive( false );
		Goal_Chocolate.SetActive( false );
		Goal_Chocolate_Land.SetActive( false );
		Goal_Flower.SetActive( true );
		Goal_Flower_Land.SetActive( true );
		Goal_Icecream.SetActive( false );
		Goal_Icecream_Land.SetActive( false );
		Label_Break_Count.Text = "0";
		Label_Break_Count_Land.Text = "0";
		Label_Slash.Text = "/";
		Label_Slash_Land.Text = "/";
		Label_Purpose_Count.Text = "1";
		Label_Purpose_Count_Land.Text = "1";
	}

	// 남은 개수 갱신
	public void Refresh_Labels()
	{
		// Every active goal writes the same label pair, so if more than one switch is on, the
		// quota value written last is what stays. Unlike the Add1_ methods, these values are not
		// capped at the goal.
		if( ClearTargetBreak == true )
		{
			Label_Break_Count.Text = CurrentBreakTargetCount.ToString();
			Label_Break_Count_Land.Text = CurrentBreakTargetCount.ToString();
		}
		if( ClearTargetBring == true )
		{
			Label_Break_Count.Text  = CurrentBringTargetCount.ToString();
			Label_Break_Count_Land.Text  = CurrentBringTargetCount.ToString();
		}
		if( ClearQuota == true )
		{
			Label_Break_Count.Text  = CurrentQuotaCount.ToString();
			Label_Break_Count_Land.Text  = CurrentQuotaCount.ToString();
		}
	}
	
	// 쿼터 스킨으로 설정
	public void SetCount_Quota()
	{
		// Shows the chocolate icon alone and sets the labels to "0 / ClearQuotaCount". The count
		// must already be set, as CheckClearConditionCount does before calling this.
		Goal_Candy.SetActive( false );
		Goal_Chocolate.SetActive( true );
		Goal_Flower.SetActive( false );
		Goal_Icecream.SetActive( false );
		
		Goal_Candy_Land.SetActive( false );
		Goal_Chocolate_Land.SetActive( true );
		Goal_Flower_Land.SetActive( false );
		Goal_Icecream_Land.SetActive( false );

		Label_Break_Count.Text = "0";
		Label_Break_Count_Land.Text = "0";
		Label_Slash.Text = "/";	
		Label_Slash_Land.Text = "/";
		Label_Purpose_Count.Text  = ClearQuotaCount.ToString();
		Label_Purpose_Count_Land.Text  = ClearQuotaCount.ToString();
	}
	
	// 깰 대상 스킨으로 변경
	public void SetCount_TargetBreak()
	{
		// Shows the candy icon alone and sets the labels to "0 / ClearTargetBreakCount".
		Goal_Candy.SetActive( true );
		Goal_Chocolate.SetActive( false );
		Goal_Flower.SetActive( false );
		Goal_Icecream.SetActive( false );
		
		Goal_Candy_Land.SetActive( true );
		Goal_Chocolate_Land.SetActive( false );
		Goal_Flower_Land.SetActive( false );
		Goal_Icecream_Land.SetActive( false );
		Label_Break_Count.Text = "0";
		Label_Break_Count_Land.Text = "0";
		Label_Slash.Text = "/";	
		Label_Slash_Land.Text = "/";
		Label_Purpose_Count.Text  = ClearTargetBreakCount.ToString();
		Label_Purpose_Count_Land.Text  = ClearTargetBreakCount.ToString();
	}
	
	// 가져 올 대상 스킨으로 변경
	public void SetCount_TargetBring()
	{
		// Shows the ice cream icon alone and sets the labels to "0 / ClearTargetBringCount".
		Goal_Candy.SetActive( false );
		Goal_Chocolate.SetActive( false );
		Goal_Flower.SetActive( false );
		Goal_Icecream.SetActive( true );
		
		Goal_Candy_Land.SetActive( false );
		Goal_Chocolate_Land.SetActive( false );
		Goal_Flower_Land.SetActive( false );
		Goal_Icecream_Land.SetActive( true );
		Label_Break_Count.Text = "0";
		Label_Break_Count_Land.Text = "0";
		Label_Slash.Text = "/";	
		Label_Slash_Land.Text = "/";
		Label_Purpose_Count.Text  = ClearTargetBringCount.ToString();
		Label_Purpose_Count_Land.Text  = ClearTargetBringCount.ToString();
	}
	
	
	#region Play Cherry/Magic Parade
	
	/// <summary>
	/// 클리어 3조건
	/// 1. 남은 무브 수가 0 이어아 하고
	/// 2. 마법의 푸딩이 존재하지 않으 혹은 0.5배이상 혹은 1.0배 이상 이며
	/// 3. 파레이드 끝남
	/// </summary>
	public void Play_ClearEndingParade()
	{
		// The coroutine is started by its name string, so StopCoroutine with the same string can
		// stop it.
		StartCoroutine ("Play_ClearEndingParade_Coroutine");
	}
	
	private IEnumerator Play_ClearEndingParade_Coroutine()
	{
		// Sends the butterflies away, stops the idle hint and marks the parade as running before
		// any waiting starts.
		mButterFlyManager.ByeButterFlyForLastParade();
		mPP_PuddingDragManager.StopHintIfNoAction();
		IsParadePudding = true;
		
		
		// 마지막 연출
		Pudding_Finale.SetActive( true );
		// The finale animation gets a fixed 1.4 s, and then the object is hidden whether or not
		// the animation has finished.
		Pudding_Finale.GetComponent<Animation>().Play();
		yield return new WaitForSeconds( 1.4f );
		Pudding_Finale.SetActive( false );
		// 마법의 푸딩이 있는지 체크

        bool    isExistMagicPudding = false;
        
		// count ends up as the number of NORMAL-type puddings on the board; isExistMagicPudding
		// becomes true if any of them carries a magic type.
		int count = 0;
		for ( int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++ ) 
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++) 
			{
				if( PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL )
				{
					count++;
					if( PP_GamePlayDatas.PuddingTile[i, j].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL )
					{
						isExistMagicPudding = true;
					}
				}
			}
		}
		
		// Picks random cells until count NORMAL puddings not yet flagged isShowMagicPuddingParade
		// have each been flagged and shown a hint. Misses just draw again. Random.Range(0, 5) on
		// ints gives 0 to 4, so each shown pudding waits 0 to 0.04 s, and a 0 skips the yield.
		do
		{
			// 랜덤으로 뽑아온다. 
			int ranX = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength (0));
			int ranY = Random.Range(0, PP_GamePlayDatas.PuddingTile.GetLength (1));

			if( PP_GamePlayDatas.PuddingTile[ranX,ranY].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL &&
			    !PP_GamePlayDatas.PuddingTile[ranX,ranY].isShowMagicPuddingParade )
			{
                count--;
				
				PP_GamePlayDatas.PuddingTile[ranX,ranY].isShowMagicPuddingParade = true;
				
				PP_GamePlayDatas.PuddingTile[ranX,ranY].PuddingClass.ShowHint ();
				
				int ranTime = Random.Range( 0, 5 );
				
				if( ranTime != 0 )
				{
					yield return new WaitForSeconds( ranTime * 0.01f );
				}
			}
			
		}while( count > 0 );
		
		
		yield return new WaitForSeconds( 1f );
		
		// Magic puddings already on the board are destroyed first. The loop below waits until the
		// mover reports IsDestroyMagicPuddings, checking every 0.1 s, and it polls even when no
		// destroy was requested.
		if( isExistMagicPudding )
		{
			mPP_Pudding_Destroyer.Destroy_MagicPuddings ();	
		}
		while( true )
		{
			yield return new WaitForSeconds( 0.1f );
			if( mPP_Pudding_Mover.IsDestroyMagicPuddings )
			{
				break;
			}
		}

		//남은 무브 수 있는지 체크
		do
		{
			// 만일 3 이상도 남아 있으면
			if( mPP_GameMoveManager.CurrentMoves >= 3 )
			{
				mPP_GameMoveManager.CurrentMoves -= 3;
				
				mPP_GameMoveManager.Label_Moves_Count.gameObject.GetComponent< Animator >().Play( "Anim_MoveText" );
				mPP_GameMoveManager.Label_Moves_Count.Text = mPP_GameMoveManager.CurrentMoves.ToString ();
				
				mPP_GameMoveManager.Label_Moves_Count_Land.gameObject.GetComponent< Animator >().Play( "Anim_MoveText" );
				mPP_GameMoveManager.Label_Moves_Count_Land.Text = mPP_GameMoveManager.CurrentMoves.ToString ();
				
				mPP_MagicPuddingManager.ChangeMagicPuddingForParade ( 3 );
				yield return new WaitForSeconds( 1f );

				mPP_Pudding_Destroyer.Destroy_MagicPuddings ();
				while( true )
				{
					yield return new WaitForSeconds( 0.1f );
					if( mPP_Pudding_Mover.IsDestroyMagicPuddings )
					{
						break;
					}
				}
			}
			else
			{
				mPP_MagicPuddingManager.ChangeMagicPuddingForParade ( mPP_GameMoveManager.CurrentMoves );
				mPP_GameMoveManager.CurrentMoves = 0;
				
				mPP_GameMoveManager.Label_Moves_Count.gameObject.GetComponent< Animator >().Play( "Anim_MoveText" );
				mPP_GameMoveManager.Label_Moves_Count.Text = mPP_GameMoveManager.CurrentMoves.ToString ();
				
				mPP_GameMoveManager.Label_Moves_Count_Land.gameObject.GetComponent< Animator >().Play( "Anim_MoveText" );
				mPP_GameMoveManager.Label_Moves_Count_Land.Text = mPP_GameMoveManager.CurrentMoves.ToString ();
				
				yield return new WaitForSeconds( 1f );

				mPP_Pudding_Destroyer.Destroy_MagicPuddings ();
				while( true )
				{
					yield return new WaitForSeconds( 0.1f );
					if( mPP_Pudding_Mover.IsDestroyMagicPuddings )
					{
						break;
					}
				}
			}
		}while( mPP_GameMoveManager.CurrentMoves != 0  );
		
		// GameClear runs only after every move has been spent and the last destroy has finished.
		GameClear ();
	}

	#endregion Play Cherry/Magic Parade
	
	
	/// <summary>
	/// No cap is applied; CheckSugarForClear compares the total against CollectSugar.
	/// </summary>
	public void AddCollectSugar( int count )
	{
		CurrentCollectSugar += count;
	}

	#region Block game goals
	// The older block game's goals, set from its level data by NetworkDataChecker: moves as a
	// limit, a share of the blocks to clear, ingredients and sugar cubes to collect.
	[HideInInspector] public bool ClearMoveSwitch;
	[HideInInspector] public bool ClearDestroySwitch;
	[HideInInspector] public bool ClearMaterialSwitch;
	[HideInInspector] public bool ClearSugarSwitch;

	public void AddCollectMaterial( int count )
	{
		CurrentCollectMaterial += count;
	}

	/// <summary>
	/// A goal of 0 counts as met from the start, because 0 &gt;= 0.
	/// </summary>
	public bool CheckMaterialForClear()
	{
		return CurrentCollectMaterial >= CollectMaterial;
	}

	public bool CheckSugarForClear()
	{
		return CurrentCollectSugar >= CollectSugar;
	}

	/// <summary>
	/// The share of blocks destroyed has reached the level's RemoveCubePer.
	/// </summary>
	public bool CheckPercentForClear()
	{
		// The checker is looked up by object name on every call, and GetComponent is called on the
		// result, so a missing "BlockPercentChecker" object throws NullReferenceException. The
		// returned share is scaled by 100: a result of 0.8 becomes 80 and meets a RemoveCubePer of
		// 75.
		BlockPercentChecker percentChecker = GameObject.Find("BlockPercentChecker").GetComponent<BlockPercentChecker>();
		return percentChecker.CalcDestroyPercent() * 100f >= percentChecker.RemoveCubePer;
	}

	/// <summary>
	/// False once so many blocks were missed that the share to clear can no longer be reached.
	/// </summary>
	public bool CheckPercentForMiss()
	{
		BlockPercentChecker percentChecker = GameObject.Find("BlockPercentChecker").GetComponent<BlockPercentChecker>();
		// The missed share may reach at most 100 minus the clear share. With RemoveCubePer 75, a
		// missed share of 0.25 gives 25 <= 25, which is true; 0.3 gives 30, which is false.
		return percentChecker.CalcMissPercent() * 100f <= 100 - percentChecker.RemoveCubePer;
	}
	#endregion

	/// <summary>
	/// The counter goes up without limit, but the label is capped at the goal. With a goal of 5, a
	/// sixth hit makes the counter 6 while the label still shows "5". CheckGameClear reads the raw
	/// counter.
	/// </summary>
	public void Add1_CurrentBreakTargetCount()
	{
		CurrentBreakTargetCount += 1;
		if( ClearTargetBreakCount - CurrentBreakTargetCount < 0 )
		{
			Label_Break_Count.Text = ClearTargetBreakCount.ToString ();
			Label_Break_Count_Land.Text = ClearTargetBreakCount.ToString ();
		}
		else
		{
			Label_Break_Count.Text = CurrentBreakTargetCount.ToString ();
			Label_Break_Count_Land.Text = CurrentBreakTargetCount.ToString ();
		}
	}
	
	/// <summary>
	/// Same rule as Add1_CurrentBreakTargetCount, applied to the quota counter and ClearQuotaCount.
	/// </summary>
	public void Add1_CurrentQuotaCount()
	{
		CurrentQuotaCount += 1;
		if( ClearQuotaCount - CurrentQuotaCount < 0 )
		{
			Label_Break_Count.Text = ClearQuotaCount.ToString ();
			Label_Break_Count_Land.Text = ClearQuotaCount.ToString ();
		}
		else
		{
			Label_Break_Count.Text = CurrentQuotaCount.ToString ();
			Label_Break_Count_Land.Text = CurrentQuotaCount.ToString ();
		}
	}


	/// <summary>
	/// Same rule again, applied to the bring counter and ClearTargetBringCount.
	/// </summary>
	public void Add1_CurrentBringTargetCount()
	{
		CurrentBringTargetCount ++;
		if( ClearTargetBringCount - CurrentBringTargetCount < 0 )
		{
			Label_Break_Count.Text = ClearTargetBringCount.ToString ();
			Label_Break_Count_Land.Text = ClearTargetBringCount.ToString ();
		}
		else
		{
			Label_Break_Count.Text = CurrentBringTargetCount.ToString ();
			Label_Break_Count_Land.Text = CurrentBringTargetCount.ToString ();
		}
	}
	
	//클리어 조건 확인 해 주는 것.
	public bool CheckGameClear()
	{
		// Nothing can pass unless ClearScoreSwitch is on and the score has reached ClearScore.
		// After that, the enabled goals are checked in the order break, quota, bring; the first
		// one that fails stops the later checks and leaves its code in result_reason, and full
		// success leaves -1. For example: score met, break met, quota 3 of 5 gives false with
		// result_reason 5, and bring is never checked.
		bool ClearCheck = false;
		
		// 점수가 활성화 된 상황이면
		if( ClearScoreSwitch == true )
		{
			// 현재 점수가 Clear Score이상이면
			if( mGameScoreManager.CurrentScore >= ClearScore )
			{
				PP_GamePlayDatas.mGameEndLogData.result_reason = -1;
				ClearCheck = true;
			}
			else
			{
				PP_GamePlayDatas.mGameEndLogData.result_reason = 3;
				ClearCheck = false;
			}
			
			// 깨는게 활성화 된 상황이이고 CUrrentScore가 타겟 조건 만족 하면 계속 활성 아니면 비활성
			if( ClearCheck == true && ClearTargetBreak == true )
			{
				if( CurrentBreakTargetCount >= ClearTargetBreakCount )
				{
					ClearCheck = true;
				}
				else
				{
					PP_GamePlayDatas.mGameEndLogData.result_reason = 0;
					ClearCheck = false;
				}
			}
			
			// 퀘이사 가오픈되었으면 조건 만족 했는지 체크
			if( ClearCheck == true && ClearQuota == true )
			{
				if( CurrentQuotaCount >= ClearQuotaCount )
				{
					ClearCheck = true;
				}
				else
				{
					PP_GamePlayDatas.mGameEndLogData.result_reason = 5;
					ClearCheck = false;
				}
			}
	
			// 획득타겟이 활성화 된 상황이고 현재 획득타겟이 충족되었으면 계속활성 아니면 비활성
			if( ClearCheck == true && ClearTargetBring == true )
			{
				if( CurrentBringTargetCount >= ClearTargetBringCount )
				{
					ClearCheck = true;
				}
				else
				{
					PP_GamePlayDatas.mGameEndLogData.result_reason = 1;
					ClearCheck = false;
				}
			}
		}
		return ClearCheck;
	}
	
	// 남은 무브 수와 최종 점수를 체크하여 판정해 줌
	public void ExcuteFailProcess_NoMatch()
	{
		// Needs no moves check, and it does not write result_reason, so the log keeps whatever
		// code was written last.
		if( isAlreadyFail == false  )
		{
			isAlreadyFail = true;
			NoMatchGameOver();
		}
	}
	
	public void ExcuteFailProcess()
	{
		// Fails only when moves are at or below 0 and no fail has run yet; it records result code
		// 2 before GameOver.
		if( mPP_GameMoveManager.CurrentMoves <= 0 && isAlreadyFail == false )
		{
			isAlreadyFail = true;
			
			PP_GamePlayDatas.mGameEndLogData.result_reason = 2;
			
			GameOver ();
		}
	}
	
	/// <summary>
	/// True if any NORMAL-type pudding on the board has a magic type other than NORMAL.
	/// </summary>
	private bool CheckMagicPudding()
	{
		bool MagicCheck = false;
		for( int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++ )
		{
			for( int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++ )
			{
				if( PP_GamePlayDatas.PuddingTile[i, j].PuddingType == PP_DefType.PUDDING_TYPE.NORMAL && 
				    ( PP_GamePlayDatas.PuddingTile[i, j].PuddingMagicType != PP_DefType.PUDDING_MAGIC.NORMAL ) )
				{
					MagicCheck = true;
					break;
				}
			}
		}
		return	MagicCheck;
	}

	/// <summary>
	/// Runs once per play and records the moves used. A parade happens only on stages at or beyond
	/// MAGIC_PUDDING_LEVEL, and only if moves remain or a magic pudding is already on the board.
	/// For example, stage 12 with a threshold of 10, 0 moves and no magic pudding clears directly.
	/// </summary>
	public void ExcuteClearProcess()
	{
		if( isAlreadyClear == false )
		{
			isAlreadyClear = true;
			
			PP_GamePlayDatas.mGameEndLogData.use_move = PP_GamePlayDatas.MoveCount;
			
			if( PP_GamePlayDatas.MAGIC_PUDDING_LEVEL <= PP_GamePlayDatas.GameStageNum )
			{
				if( mPP_GameMoveManager.GetCurrentMoves() > 0 )
				{
					Play_ClearEndingParade ();
				}
				else
				{
					if( CheckMagicPudding() == true )
					{
						Play_ClearEndingParade ();
					}
					else
					{
						IsParadePudding = true;
						GameClear ();
					}
				}
			}
			else
			{
				IsParadePudding = true;
				GameClear ();
			}
		}
	}
	
	public void SetGameClearUI()
	{
	}
	
	/// <summary>
	/// true opens the start popup and false closes it.
	/// </summary>
	public void SetVisible_UI_GameClearCondition( bool isView )
	{
		if( isView )
		{
			mGamePlay_PopUp_GameStart.ShowPopup();
		}
		else
		{
			mGamePlay_PopUp_GameStart.ClosePopup();
		}
	}
	
	/// <summary>
	/// Has effect only in the "GamePlay" scene. It overwrites the score with the threshold for the
	/// requested star count; any value other than 1 to 3 keeps the score. For example, 2 sets the
	/// score to star_point_2, which CheckStarCount reads as 2 stars if star_point_3 is higher.
	/// </summary>
	public void GameClearStar( int starCount )
	{
		if ( !PP_SceneManager.CurrentSceneName.Equals("GamePlay") )
			return;
		
		switch( starCount )
		{
		case 1:		mGameScoreManager.CurrentScore = star_point_1; break;
		case 2:		mGameScoreManager.CurrentScore = star_point_2; break;
		case 3:		mGameScoreManager.CurrentScore = star_point_3; break;
		default: break;
		}
		
		GameClear();
	}

	/// <summary>
	/// Does not check isAlreadyClear, so each caller, such as GameClearStar, reaches the request
	/// directly. The guest state also logs a success event first.
	/// </summary>
	public void GameClear()
	{
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			PP_Protocol_Log.Request("m_stage_success_nf");
		}
		
		//키박스 타임 획득
		long time = Singleton<KeyboxManager>.Instance.GetUnlockTime();

		// Reaching the level equal to StaticSet.MaxLevel flags the world map to show its
		// coming-soon state.
		if ( PP_GamePlayDatas.GAMEINFOs.game_level.Equals(StaticSet.MaxLevel.ToString()) )
			PP_WorldMap_StartPoint.IsCommingSoon = true;
		
		// Sends the stage number, "success", the score and the session key; the score is also kept
		// as text for later screens.
		PP_Protocol_GameEnd.Request( PP_GamePlayDatas.GameStageNum.ToString(), "success", mGameScoreManager.CurrentScore.ToString(), PP_GamePlayDatas.Session_Key );
		PP_GamePlayDatas.LastGameScore = mGameScoreManager.CurrentScore.ToString();
	}
	
	/// <summary>
	/// Returns the highest threshold the score meets, and 0 below star_point_1. With thresholds
	/// 1000, 2000 and 3000, a score of 2500 gives 2.
	/// </summary>
	public int CheckStarCount()
	{
		int result = 0;
		
		if( mGameScoreManager.CurrentScore >= star_point_3 )
		{
			result = 3;
		}
		else if( mGameScoreManager.CurrentScore >= star_point_2 )
		{
			result = 2;
		}
		else if( mGameScoreManager.CurrentScore >= star_point_1 )
		{
			result = 1;
		}

		return result;
	}

	public int GetRewardCoin( int starCount )
	{
		// For example, GetRewardCoin(3) returns star_reward_3, and GetRewardCoin(0) returns
		// star_reward_1.
		return starCount == 3 ? star_reward_3 : starCount == 2 ? star_reward_2 : star_reward_1;
	}
	
	/// <summary>
	/// Saves the stage's stars only when the new count is higher, so a stored 3 is never lowered by
	/// a 2-star play.
	/// </summary>
	private void SetStarCount()
	{
		if( mGameScoreManager.CurrentScore >= star_point_3 )
		{
			if( PP_PreferenceManager.GetStarCount(PP_GamePlayDatas.GameStageNum) < 3)
				PP_PreferenceManager.SetStarCount(PP_GamePlayDatas.GameStageNum, 3);
		}
		else if( mGameScoreManager.CurrentScore >= star_point_2 )
		{
			if( PP_PreferenceManager.GetStarCount(PP_GamePlayDatas.GameStageNum) < 2 )
				PP_PreferenceManager.SetStarCount(PP_GamePlayDatas.GameStageNum, 2);
		}
		else if( mGameScoreManager.CurrentScore >= star_point_1 )
		{
			if( PP_PreferenceManager.GetStarCount(PP_GamePlayDatas.GameStageNum) < 1 )
				PP_PreferenceManager.SetStarCount(PP_GamePlayDatas.GameStageNum, 1);
		}
	}
	
	/// <summary>
	/// Looks at items "1", "2" and "3" whose unlock_level equals the new level. IsOpenBoosts is set
	/// only when the saved game_level is exactly one below that level, and the last matching item
	/// wins. The caller must run this before game_level is overwritten.
	/// </summary>
	private void CheckOpenBoosts( string currentGameLevel )
	{
		foreach( PP_ITEM item in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs )
		{
			if( item.iid.Equals("1") || item.iid.Equals("2") || item.iid.Equals("3") )
			{
				if( item.unlock_level.Equals( currentGameLevel ) )
				{
					if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) == System.Convert.ToInt32(currentGameLevel)-1 )
					{
						PP_WorldMap_StartPoint.IsOpenBoosts = item.iid;
					}
				}
			}
		}
	}
	
	public void PP_Protocol_GameEnd_Response( ELLAFEN_GameEnd xmlELLAFEN_GameEnd )
	{
		// The loading overlay is hidden before any data is merged.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().HideLoading_Force();
		
		//랭킹 정보
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			// Stage numbers start at 1, so the stage's rank entry sits at index GameStageNum - 1;
			// missing containers are created here.
			if( PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO == null )
			{
				PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO = new PP_RANKINFO();
			}
			
			if( PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs == null )
			{
				// With no rank list yet, a single entry is created from this play's uid, star
				// count and score.
				PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs = new PP_RANK[1];
				if( PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[0] == null )
				{
					PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[0] = new PP_RANK();
				}
				PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[0].star_point = CheckStarCount().ToString();
				PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[0].uid = PP_GamePlayDatas.GAMEINFOs.uid;
				PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[0].best_score = mGameScoreManager.CurrentScore.ToString();;
			}
			else
			{
				// The player's own entry is matched by MyFBID. best_score goes up only when the
				// new score beats it, and star_point changes when the new stars are equal or
				// higher.
				bool isMeFoundMe = false;
				
				for( int i = 0; i < PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs.Length; i++ )
				{
					if( PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].uid.Equals( PP_GamePlayDatas.MyFBID ) )
					{
						isMeFoundMe = true;
						
						if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].best_score) < mGameScoreManager.CurrentScore )
						{
							PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].best_score = mGameScoreManager.CurrentScore.ToString();
						}
						if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].star_point) <= CheckStarCount() )
						{
							PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].star_point = CheckStarCount().ToString();
						}
					}
				}
				
				if ( isMeFoundMe == false )
				{
					// When no own entry exists, a list one entry longer is built. insertLocation
					// is the index of the first entry whose best_score is below the current score,
					// which keeps a descending list in order. For example, 900, 700, 400 with a
					// score of 800 inserts at 1, giving 900, 800, 700, 400.
					PP_RANK 				[] newRANKs = new PP_RANK 				[PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs.Length + 1];
					
					int insertLocation = 0;
					for( int i = 0; i < PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs.Length; i++ )
					{
						if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].best_score) < mGameScoreManager.CurrentScore )
						{
							break;
						}
						insertLocation++;
					}
					
					for( int i = 0; i < insertLocation; i++ )
					{
						newRANKs[i] = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i];
					}
					
					newRANKs[insertLocation] = new PP_RANK();
					newRANKs[insertLocation].uid 			= PP_GamePlayDatas.GAMEINFOs.uid;
					newRANKs[insertLocation].star_point		= CheckStarCount().ToString();
					newRANKs[insertLocation].best_score 	= mGameScoreManager.CurrentScore.ToString();
					
					for( int i = insertLocation+1; i < newRANKs.Length; i++ )
					{
						newRANKs[i] = PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i-1];
					}
					
					// 최종 결과
					PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs = null;
					PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs = newRANKs;
					
					// Ranks are renumbered 1..n only after an insertion; updating an existing
					// entry leaves the rank text as it was.
					for ( int i = 0; i < newRANKs.Length; i++ )
					{
						PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum-1].RANKINFO.RANKs[i].rank = ( i + 1 ).ToString();
					}	
				}
			}
		}
		
		// The server's level being exactly one past the saved one means this play opened a new
		// stage.
		if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) +1 == System.Convert.ToInt32(xmlELLAFEN_GameEnd.game_level) )
		{
			PP_WorldMap_StartPoint.IsClearStage = true;
		}
		
		// Must run while GAMEINFOs.game_level still holds the old level, because the next lines
		// replace it.
		CheckOpenBoosts( xmlELLAFEN_GameEnd.game_level );
		
		PP_GamePlayDatas.GAMEINFOs.star_point	= ( CheckStarCount() ).ToString();
		PP_GamePlayDatas.GAMEINFOs.game_level 	= xmlELLAFEN_GameEnd.game_level;
		PP_GamePlayDatas.GAMEINFOs.level_zone 	= xmlELLAFEN_GameEnd.level_zone;
		
		// The reward is kept as the server's text; the guest branch below parses it.
		PP_GamePlayDatas.RewardCoins = xmlELLAFEN_GameEnd.reward_coin;
		
		
		//Facebook 연동 중에는 서버로부터 받은 리워드 코인으로 덮어씀. 다른 기기에서 코인을 사용시 0으로 초기화 되는 것 방지 
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
		{
			PP_GamePlayDatas.GAMEINFOs.coin 			= xmlELLAFEN_GameEnd.coin;
		}
		
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			// Convert.ToInt32 throws on non-numeric text. A server coin of 100 with a reward of 30
			// stores "130".
			int coin = System.Convert.ToInt32(xmlELLAFEN_GameEnd.coin);
			int reward_coin = System.Convert.ToInt32(PP_GamePlayDatas.RewardCoins);
			PP_GamePlayDatas.GAMEINFOs.coin 			= ( coin + reward_coin ).ToString();
		}
		
		
		
		// The saved last-cleared stage only ever goes up.
		if( PP_PreferenceManager.GetLastClearStageNum() < int.Parse( xmlELLAFEN_GameEnd.game_level ) )
		{
			PP_PreferenceManager.SetLastClearStageNum( int.Parse( xmlELLAFEN_GameEnd.game_level ) );
		}
		
		
		SetStarCount();
		
		// Each clear adds one heart, then the completion slide starts.
		AddHeart_1();
		StartCoroutine("ShowUI_GameClearResult");
		
		///게임 플레이 성공체크 값을 넣어준다.
		PP_GamePlayDatas.Is_Success_GamePlay = 1;
		
		// Guests keep their progress on the device, so the merged data is saved here.
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
			SyncManager.SaveDeviceGameData();
	}
	
	/// <summary>
	/// Reads, increments and writes the stored heart count with no upper limit.
	/// </summary>
	public void AddHeart_1()
	{
		int count = PP_PreferenceManager.GetHeartCount();
		
		count++;
		PP_PreferenceManager.SetHeartCount( count );
	}
	
	
	private IEnumerator ShowUI_GameClearResult()
	{
		// The slide closes after 4 s. Its callback, PP_Slide_LevelComp_CallBack, is what moves to
		// the world map.
		mPP_Slide_LevelComp.ShowPopup( PP_Slide_LevelComp_CallBack );
		yield return new WaitForSeconds( 4f );
		mPP_Slide_LevelComp.ClosePopup();
	}
	
	private void PP_Slide_LevelComp_CallBack()
	{
		// The scene manager is looked up by object name at the moment the callback runs.
		GameObject.Find("PP_SceneManager").GetComponent<PP_SceneManager>().MoveToScene("WorldMap");	
	}
	
	// NoMatch 게임오버 용 함수
	public void NoMatchGameOver()
	{
		// 실패 값을 넣어준다.
		PP_GamePlayDatas.Is_Success_GamePlay = 0;
		
		// 클리어 조건이 점수가 활성화 되어 있고
		// 현재 점수가 클리어 점수에 도달한 경우라면

		if( ClearScoreSwitch == true && mGameScoreManager.CurrentScore >= ClearScore  )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeSCORE = 1;
		}

		// 클리어 조건이 타겟 타격 조건이 활성화 되어 있고
		// 현재 타겟 타격 값이 클리어 점수에 도달한 경우라면
		
		if( ClearTargetBreak == true && CurrentBreakTargetCount >= ClearTargetBreakCount )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeTGTBRK = 1;
		}
		
		// 클리어 조건이 타겟 드랍 조건이 활성화 되어 있고
		// 현재 타겟 타격 값이 클리어 점수에 도달한 경우라면
		
		if( ClearTargetBring == true && CurrentBringTargetCount >= ClearTargetBringCount )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeTGTDRP = 1;
		}
		
		// 클리어 조건이 퀘이사 완수 조건이 활성화 되어 있고
		// 현재 퀘이사 완수 값이 클리어 점수에 도달한 경우라면

		if( ClearQuota == true && CurrentQuotaCount >= ClearQuotaCount )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeQUOTA = 1;
		}
		
		// Registers a "GameOver" touch and shows the failed-level slide, while GameOver shows the
		// no-more-moves slide; the guest state also logs the fail. The Is_Success_ClearType flags
		// above are only ever set to 1 here, never cleared.
		PP_PuddingTouchManager.AddTouch ("GameOver");
		mPP_Slide_GameFailed.ShowPopup();
		
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			PP_Protocol_Log.Request("m_stage_fail_nf");
		}
	}
	
	/// <summary>
	/// Records the same met-goal flags as NoMatchGameOver and sets Is_Success_GamePlay to 0; only
	/// the slide it ends on differs.
	/// </summary>
	public void GameOver()
	{
		// 실패 값을 넣어준다.
		PP_GamePlayDatas.Is_Success_GamePlay = 0;
		
		// 클리어 조건이 점수가 활성화 되어 있고
		// 현재 점수가 클리어 점수에 도달한 경우라면

		if( ClearScoreSwitch == true && mGameScoreManager.CurrentScore >= ClearScore  )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeSCORE = 1;
		}

		// 클리어 조건이 타겟 타격 조건이 활성화 되어 있고
		// 현재 타겟 타격 값이 클리어 점수에 도달한 경우라면
		
		if( ClearTargetBreak == true && CurrentBreakTargetCount >= ClearTargetBreakCount )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeTGTBRK = 1;
		}
		
		// 클리어 조건이 타겟 드랍 조건이 활성화 되어 있고
		// 현재 타겟 타격 값이 클리어 점수에 도달한 경우라면
		
		if( ClearTargetBring == true && CurrentBringTargetCount >= ClearTargetBringCount )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeTGTDRP = 1;
		}
		
		// 클리어 조건이 퀘이사 완수 조건이 활성화 되어 있고
		// 현재 퀘이사 완수 값이 클리어 점수에 도달한 경우라면

		if( ClearQuota == true && CurrentQuotaCount >= ClearQuotaCount )
		{
			// 도달했다는 체크 값을 넣어준다.
			PP_GamePlayDatas.Is_Success_ClearTypeQUOTA = 1;
		}
		
		PP_PuddingTouchManager.AddTouch ("GameOver");
		// The no-more-moves slide is this path's end screen; ExcuteFailProcess has already written
		// result code 2.
		mSlide_NoMoreMoves.ShowPopup();
		
		if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
		{
			PP_Protocol_Log.Request("m_stage_fail_nf");
		}
	}
}
