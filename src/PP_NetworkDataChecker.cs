/*
 * Loads one stage's layout and clear rules from the parsed game info into the shared static
 * PP_GamePlayDatas state and the scene's manager components. DistributeNetworkDatas picks the GAME
 * entry whose game_level matches the current stage number. SetMapData then rebuilds the tile grid
 * from the two-character cell codes in board_data, with SetPuddingColor decoding each cell's
 * second character and CheckBoarderBG filling the background grid from boardbg_data. After the
 * grid is filled, the code sets the clear missions, star thresholds and rewards, time pudding
 * counts, random color pool, magic pudding level and highest occupied row. The grid must be built
 * first, because the cannon search, CheckTimePuddingCount and SetTopPosY all read the tiles it
 * writes.
 */
using System;
using UnityEngine;

// PP_NetworkDataChecker
public class PP_NetworkDataChecker : MonoBehaviour
{	
	/// <summary>
	/// Scene references that stage setup writes into; Unity serializes these public fields, and
	/// DistributeNetworkDatas calls into each of them, so all must be assigned before it runs.
	/// </summary>
	public PP_GameClearManager		mGameClearManager;
	public PP_GameMoveManager		mPP_GameMoveManager;
	public PP_GamePlay_BringDownManager	mPP_GamePlay_BringDownManager;
	
	/// <summary>
	/// Both score boxes receive the same three star thresholds during setup.
	/// </summary>
	public PP_ScoreBox				mPP_ScoreBox;
	public PP_ScoreBox_Land			mPP_ScoreBox_Land;
	
	
	/// <summary>
	/// Applies the first GAME entry whose game_level string equals the current GameStageNum, then
	/// returns; if no entry matches, nothing is changed. Numeric fields arrive as strings and go
	/// through Convert.ToInt32, so a non-numeric value throws FormatException partway through,
	/// possibly after the grid has already been rebuilt, while a null string converts to 0.
	/// </summary>
	public void		DistributeNetworkDatas()
	{
		foreach (PP_GAME data in PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs)
		{
			// string.Equals is an ordinal comparison, so stage 3 matches "3" but not "03" or " 3".
			if (data.game_level.Equals(PP_GamePlayDatas.GameStageNum.ToString()))
			{
				//----------------------------------------------------------------
				//맵정보 셋팅
				SetMapData(data);
				// Runs after SetMapData so the cannon search sees this stage's freshly written
				// tiles.
				PP_GamePlay.Instance().mCannonManager.FindCannons();
				
				//----------------------------------------------------------------
				// 이동횟수 설정
				mPP_GameMoveManager.ResetMoves(Convert.ToInt32(data.moves));
				
				//----------------------------------------------------------------
				// 스코어 모드 설정 
				// 스코어 미션은 기본 미션이므로 값을 넣어준다.
				mGameClearManager.ClearScoreSwitch	= true;
				// Score is switched on for every stage as the baseline mission; its target is
				// star_point_1, the same value later given as the first star threshold.
				mGameClearManager.ClearScore		= Convert.ToInt32(data.star_point_1);
				
				// 실제 게임클리어가 되었는지 체크하는 벨류 (ActualValue)	2010.11.23
				PP_GamePlayDatas.Is_Success_ClearTypeSCORE	= 2;
				// The success flag is set to 2 for each mission this method enables, and each
				// ClearCount copies the target just stored on the clear manager, so both hold the
				// same number.
				PP_GamePlayDatas.ClearCount_Score			= mGameClearManager.ClearScore;
				
				
				//---------------------------------------------------------------
				//미션에 따른 추가 미션 설정 (switch문에서 쓸 수가 없나봐요)
				if(data.mission.Equals(PP_DefType.CLEAR_TYPE_TGTBRK))
				{
					// At most one extra mission is enabled per stage: the mission string is
					// compared with each clear-type constant in turn and the first match wins.
					mGameClearManager.ClearTargetBreak			= true;
					mGameClearManager.ClearTargetBreakCount		= Convert.ToInt32(data.target_break_blocks);
					// Called only after ClearTargetBreakCount has been assigned from
					// target_break_blocks.
					mGameClearManager.SetCount_TargetBreak();
					
					// 실제 게임클리어가 되었는지 체크하는 벨류 (ActualValue)	2010.11.23
					PP_GamePlayDatas.Is_Success_ClearTypeTGTBRK	= 2;
					PP_GamePlayDatas.ClearCount_TGTBRK			= mGameClearManager.ClearTargetBreakCount;
				}
				else if(data.mission.Equals(PP_DefType.CLEAR_TYPE_QUOTA))
				{
					mGameClearManager.ClearQuota				= true;
					// The quota target is read from target_tile_blocks.
					mGameClearManager.ClearQuotaCount			= Convert.ToInt32(data.target_tile_blocks);
					mGameClearManager.SetCount_Quota();
					
					// 실제 게임클리어가 되었는지 체크하는 벨류 (ActualValue)	2010.11.23
					PP_GamePlayDatas.Is_Success_ClearTypeQUOTA	= 2;
					PP_GamePlayDatas.ClearCount_QUOTA			= mGameClearManager.ClearQuotaCount;
				}
				else if(data.mission.Equals(PP_DefType.CLEAR_TYPE_TGTDRP))
				{
					mGameClearManager.ClearTargetBring			= true;
					// The drop target is read from target_drop_blocks.
					mGameClearManager.ClearTargetBringCount		= Convert.ToInt32(data.target_drop_blocks);
					mGameClearManager.SetCount_TargetBring();

					// 실제 게임클리어가 되었는지 체크하는 벨류 (ActualValue)	2010.11.23
					PP_GamePlayDatas.Is_Success_ClearTypeTGTDRP	= 2;
					// Runs after SetMapData has rebuilt the grid and tallied BRING tiles into
					// BringDownCount.
					mPP_GamePlay_BringDownManager.SetBrinDownPoint();
					PP_GamePlayDatas.ClearCount_TGTDRP			= mGameClearManager.ClearTargetBringCount;
				}
				else
				{
					// 스코어 모드 설정 
					mGameClearManager.SetScoreMode();
				}
				
				// 스코어박스 FlowerPos 설정
				mPP_ScoreBox.SetFlowerPos(Convert.ToInt32(data.star_point_1), 
										  Convert.ToInt32(data.star_point_2),
										  Convert.ToInt32(data.star_point_3));
				// Both boxes take the thresholds in the same order, first to third.
				mPP_ScoreBox_Land.SetFlowerPos(Convert.ToInt32(data.star_point_1), 
										  Convert.ToInt32(data.star_point_2),
										  Convert.ToInt32(data.star_point_3));
				
				// 게임 클리어관련 설정 추가 2010.09.28
				mGameClearManager.star_point_1				= Convert.ToInt32(data.star_point_1);
				// The clear manager also keeps the thresholds and the three rewards as ints;
				// thresholds "1000", "2000" and "3000" are stored as 1000, 2000 and 3000.
				mGameClearManager.star_point_2				= Convert.ToInt32(data.star_point_2);
				mGameClearManager.star_point_3				= Convert.ToInt32(data.star_point_3);
				mGameClearManager.star_reward_1				= Convert.ToInt32(data.star_reward_1);
				mGameClearManager.star_reward_2				= Convert.ToInt32(data.star_reward_2);
				mGameClearManager.star_reward_3				= Convert.ToInt32(data.star_reward_3);
				
			
				// 실제 콩방울 갯수 설정
				PP_GamePlayDatas.TimePudding_Limit_ScoreCount		= Convert.ToInt32(data.bomb_limit_count);
				// Limit and current count start equal, both taken from bomb_limit_count.
				PP_GamePlayDatas.TimePudding_Current_ScoreCount		= Convert.ToInt32(data.bomb_limit_count);
			
				// 타임 푸딩 갯수 찾아서 없데이트 하기 2011.06.29
				PP_GamePlayDatas.TimePudding_Current_PuddingCount	= CheckTimePuddingCount();
				
				// 컬러풀 푸딩 추출 알고리즘용 데이터 추가 2011.07.25
				AddAvailablePudding(data);
				
				// 매직콩 레벨을 세팅해준다
				SetMAGIC_PUDDING_LEVEL();
				// Must stay after SetMapData, since it scans the finished grid for the highest
				// occupied row.
				SetTopPosY();
				
				// Returning here stops at the first matching entry, so a later duplicate
				// game_level is ignored.
				return;
			}
		}
	}
	
	/// <summary>
	/// Counts the cells in the whole PuddingTile grid whose type is TIME_NORMAL and returns 0 when
	/// there are none; a grid holding two time cells yields 2.
	/// </summary>
	private	int	CheckTimePuddingCount()
	{
		int		retValue	= 0;
		
		// GetLength(0) is the x extent and GetLength(1) the y extent, matching the [posX, posY]
		// indexing SetMapData writes.
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.PuddingTile[i,j].PuddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL )
				{
					retValue++;
				}
			}
		}
		
		return		retValue;
	}
	
	
	/// <summary>
	/// Stores in TopPosY the largest y index of any cell whose type is not NONE. If cells in rows 2
	/// and 6 are filled, it becomes 6. An all-NONE grid leaves 0, the same result as a grid whose
	/// only filled row is 0.
	/// </summary>
	private		void	SetTopPosY()
	{
		int		retValue	= 0;
		
		for (int i = 0; i < PP_GamePlayDatas.PuddingTile.GetLength(0); i++)
		{
			for (int j = 0; j < PP_GamePlayDatas.PuddingTile.GetLength(1); j++)
			{
				if (PP_GamePlayDatas.PuddingTile[i,j].PuddingType != PP_DefType.PUDDING_TYPE.NONE )
				{
					// Keeps a running maximum of j, so the scan order does not affect the result.
					if ( retValue < j )
					{
						retValue = j;
					}
				}
			}
		}
		
		PP_GamePlayDatas.TopPosY	= retValue;
	}
	
	/// <summary>
	/// Takes the value of the first option named MAGIC_PUDDING_LEVEL. If the option list has no
	/// such entry, the previous MAGIC_PUDDING_LEVEL stays in place.
	/// </summary>
	private	void	SetMAGIC_PUDDING_LEVEL()
	{
		foreach (PP_OPTION data in PP_GamePlayDatas.GAMEINFOs.GAMEOPTION.OPTIONs)
		{
			if (data.option.Equals("MAGIC_PUDDING_LEVEL"))
			{
				PP_GamePlayDatas.MAGIC_PUDDING_LEVEL	= Convert.ToInt32(data.value);
				// Stops at the first match, so later options with the same name are ignored.
				return;
			}
		}
	}
	
	/// <summary>
	/// Decodes the second character of a two-character cell code into the tile's color; the first
	/// character has already chosen the type. A character with no branch leaves the color as it
	/// was. Substring(1, 1) needs at least two characters, which SetMapData guarantees by cutting
	/// fixed pairs.
	/// </summary>
	private	void	SetPuddingColor(string mapData, int posX, int posY)
	{
		if (mapData.Substring(1, 1).Equals("6"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.BLUE;
		}
		else if (mapData.Substring(1, 1).Equals("4"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.GREEN;
		}
		else if (mapData.Substring(1, 1).Equals("3"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.ORANGE;
		}
		else if (mapData.Substring(1, 1).Equals("5"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.PURPLE;
		}
		else if (mapData.Substring(1, 1).Equals("0"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.RANDOM;
		}
		else if (mapData.Substring(1, 1).Equals("1"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.RED;
		}
		else if (mapData.Substring(1, 1).Equals("2"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.YELLOW;
		}
		else if (mapData.Substring(1, 1).Equals("c"))	// 곰팡이 푸딩 1
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.MOLD_1;
		}
		else if (mapData.Substring(1, 1).Equals("r"))	// 곰팡이 푸딩 2
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.MOLD_2;
		}
		else if (mapData.Substring(1, 1).Equals("o"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.SNOW;
		}
		else if (mapData.Substring(1, 1).Equals("-"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.NONE;
		}
		else if (mapData.Substring(1, 1).Equals("i"))
		{
			// A bacteria color adds to BacteriaPuddingCount in the same way as a whole-code
			// bacteria tile, so the tally covers both encodings.
			PP_GamePlayDatas.BacteriaPuddingCount++;
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.BACTERIA;
		}
		else if (mapData.Substring(1, 1).Equals("m"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.CHEESE;
		}
		else if (mapData.Substring(1, 1).Equals("7"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.SNOWICE;
		}
		else if (mapData.Substring(1, 1).Equals("8"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.SPIDER_WEB_PUDDING;
		}
		else if (mapData.Substring(1, 1).Equals("s"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.MOLD_3;
		}
		else if (mapData.Substring(1, 1).Equals("("))
		{
			// A butterfly color adds to ButterFlyCount, which SetMapData resets to 0 before the
			// scan.
			PP_GamePlayDatas.ButterFlyCount++;
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.BUTTERFLY;
		}
		else if (mapData.Substring(1, 1).Equals("@"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.NORMAL_MAGIC;
		}
		else if (mapData.Substring(1, 1).Equals("$"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.NORMAL_MAGIC_LAND;
		}
		else if (mapData.Substring(1, 1).Equals("%"))
		{
			PP_GamePlayDatas.PuddingTile[posX, posY].PuddingColor = PP_DefType.PUDDING_COLOR.NORMAL_MAGIC_PORT;
		}
	}
	
	
	/// <summary>
	/// Walks boardbg_data in two-character pairs, in the same row-major order as the board. Each
	/// cell's background is reset to NONE with Warp_ID -1. A code starting with the warp-in or
	/// warp-out prefix then sets that type and takes its second character as the warp id.
	/// IsWarpHole ends true if any warp cell was found, and the row wrapping uses the Board_Width
	/// that SetMapData set.
	/// </summary>
	private	void	CheckBoarderBG(PP_GAME data)
	{
		// 워프 홀확인용 임시
		PP_GamePlayDatas.IsWarpHole		= false;
		
		int posX	= 0;
		int posY	= 0;
		
		// Integer division drops an odd trailing character, so "ab c" style input of length 5
		// yields two cells.
		for(int i = 0 ; i < data.boardbg_data.Length/2 ; i++)
		{
			if(PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY))
			{
				string		tempMapData	= data.boardbg_data.Substring(i*2,2);
				
				PP_GamePlayDatas.ExternalTile[posX, posY].Pudding_BG_Type	= PP_DefType.PUDDING_BG_TYPE.NONE;
				PP_GamePlayDatas.ExternalTile[posX, posY].Warp_ID			= -1;
				
				if (tempMapData.IndexOf(PP_DefType.PUDDINGBG_TYPE_WARP_IN) == 0)
				{
					// 워프 홀확인용 임시
					PP_GamePlayDatas.IsWarpHole		= true;
					
					PP_GamePlayDatas.ExternalTile[posX,posY].Pudding_BG_Type	= PP_DefType.PUDDING_BG_TYPE.WARP_IN;	
					// Convert.ToInt32 on a one-character string: "3" gives warp id 3, and a
					// non-digit throws FormatException.
					PP_GamePlayDatas.ExternalTile[posX,posY].Warp_ID			= Convert.ToInt32(tempMapData.Substring(1, 1));
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDINGBG_TYPE_WARP_OUT ) == 0)
				{
					// 워프 홀확인용 임시
					PP_GamePlayDatas.IsWarpHole		= true;
					
					PP_GamePlayDatas.ExternalTile[posX,posY].Pudding_BG_Type	= PP_DefType.PUDDING_BG_TYPE.WARP_OUT;
					PP_GamePlayDatas.ExternalTile[posX,posY].Warp_ID			= Convert.ToInt32(tempMapData.Substring(1, 1));;
				}
				
		  		
				// The column advances per cell and wraps to the next row at Board_Width; with
				// width 9, pair index 9 lands at (0, 1).
				posX++;
				if (posX == PP_GamePlayDatas.Board_Width)
		  		{				
					posX = 0;
					posY++;
				}
			}
		}	
	}
	
	
	
	/// <summary>
	/// 게임 스타트 전 넘어오는 푸딩 블럭중 컬러풀 푸딩을 처리하기 위해 img 정보를 확인 후 
	/// 시스템  칼라값에 추가 한다.
	/// </summary>
	
	public void AddAvailablePudding(PP_GAME data)
	{
		// Rebuilds RandomColorTable from the integer in block_pool: bit i, for i from 0 to 9,
		// enables color value i + 1. Clearing first means each call replaces the previous stage's
		// set.
		PP_GamePlayDatas.RandomColorTable.Clear();
		
		for(var i = 0 ; i < 10 ; i++)
		{
			// For example, block_pool "13" is binary 1101, so bits 0, 2 and 3 are set and the
			// colors cast from 1, 3 and 4 are added in that order. Bits above 9 are not read.
			if((Convert.ToInt32(data.block_pool) >> i) % 2 == 1)
			{
				// The enum value is the bit position plus one, so bit 0 maps to value 1.
				PP_DefType.PUDDING_COLOR addValue = (PP_DefType.PUDDING_COLOR) (i + 1);
				PP_GamePlayDatas.RandomColorTable.Add(addValue);
			}
		}	
	}
	
		
	
	private void ChageRandomColor(string[] splitMapImage)
	{
		
	}
	
	private void SetClearData(PP_GAME data)
	{
		
	}

	/// <summary>
	/// Rebuilds the tile grid. It sets the board size, reinitializes the tiles and zeroes every
	/// per-type counter, then reads board_data as consecutive two-character cell codes in row-major
	/// order. Cell i lands at (i mod width, i div width); with width 9, i = 10 lands at (1, 1).
	/// Background data is applied last, through CheckBoarderBG.
	/// </summary>
	private void SetMapData(PP_GAME data)
	{
 		// int.Parse throws on a null or non-numeric width or height, before any tile is touched.
 		PP_GamePlayDatas.Board_Width	= int.Parse(data.board_width);
		PP_GamePlayDatas.Board_Height	= int.Parse(data.board_height);
		
		// InitTiles runs after both dimensions are set, so the new grid takes this stage's size.
		PP_GamePlayDatas.InitTiles();
		
		// The counters are reset here because the decoding below and SetPuddingColor only ever
		// increment them.
		PP_GamePlayDatas.ChameleonPuddingCount			= 0;	
		PP_GamePlayDatas.RotatorPuddingCount			= 0;	
		PP_GamePlayDatas.BacteriaPuddingCount			= 0;	
		PP_GamePlayDatas.TimeBombPuddingCount			= 0;
		PP_GamePlayDatas.BringDownCount					= 0;
		PP_GamePlayDatas.GhostCount						= 0;	
		PP_GamePlayDatas.ButterFlyCount					= 0;	
		PP_GamePlayDatas.BacteriaFactoryPuddingCount	= 0;	
		PP_GamePlayDatas.NinjaPuddingCount				= 0;
		
		int posX	= 0;
		int posY	= 0;
		for (int i = 0 ; i < data.board_data.Length/2 ;i++)
		{
			if (PP_GamePlayDatas.IsValidPuddingTilePos(posX, posY))
			{
				string	tempMapData	= data.board_data.Substring(i*2,2);
				
				// Each cell records its own coordinates and starts at level 1 before its type is
				// decoded.
				PP_GamePlayDatas.PuddingTile[posX, posY].PosX		= posX;
				PP_GamePlayDatas.PuddingTile[posX, posY].PosY		= posY;
				PP_GamePlayDatas.PuddingTile[posX, posY].PuddingLevel = 1; //기본적으로 레벨을 1로 두고 하자
				
				// IndexOf(...) == 0 means the code begins with the type constant, which leaves the
				// second character for SetPuddingColor; the Equals branches further down need the
				// whole two-character code to match.
				if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_NORMAL) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.NORMAL;
					SetPuddingColor(tempMapData, posX, posY);
				}
				// These first checks are separate if statements rather than one chain, so each one
				// is tested even after an earlier one has matched.
				if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_NORMAL_MAGIC) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.NORMAL_MAGIC;
					SetPuddingColor(tempMapData, posX, posY);
				}
				
				if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_NORMAL_MAGIC_LAND) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_LAND;
					SetPuddingColor(tempMapData, posX, posY);
				}
				// A new else-if chain starts here and runs through the spider branch; only its
				// first matching test applies.
				if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_NORMAL_MAGIC_PORT) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.NORMAL_MAGIC_PORT;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_TIMEPUDDING) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TIME_NORMAL;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_TARGET_BG_1) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_BG_1;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_TARGET_BG_2) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_BG_2;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_TARGET_BG_3) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_BG_3;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_ICE) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.ICE;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_CHAMELEON) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CHAMELEON;
					SetPuddingColor(tempMapData, posX, posY);
					PP_GamePlayDatas.ChameleonPuddingCount++;
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_WARP_IN) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.WARP_IN;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_WARP_OUT) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.WARP_OUT;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_SPIDER_WEB) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SPIDER_WEB;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_SNOWICE) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SNOWICE;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_BUTTERFLY) == 0)
				{
					PP_GamePlayDatas.ButterFlyCount++;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.BUTTERFLY;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_HALFCHEESE) == 0)
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.HALFCHEESE;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_SNOW_BOMB) == 0)
				{
					// Marks the stage as a snow-bomb stage as soon as one such cell is seen;
					// nothing in this class sets the flag back to false.
					SnowBombManager.IsSnowBombStage				= true;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SNOW_BOMB;
					SetPuddingColor(tempMapData, posX, posY);
				}
				else if (tempMapData.IndexOf(PP_DefType.PUDDING_TYPE_CANNON) == 0)
				{
					// The cannon's second character picks both the turn count (CANNON_2 or
					// CANNON_3) and the facing, which is stored as the color. An unmatched
					// character leaves the tile's type and color untouched.
					string		tempStr		= tempMapData.Substring(1,1);
					
					if (tempStr.Equals(PP_DefType.CANNON_2TURN_ARROW_UP))			// 2회회전포, 상향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_2;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_UP;
					}
					else if (tempStr.Equals(PP_DefType.CANNON_2TURN_ARROW_RIGHT))	// 2회회전포, 우향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_2;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_RIGHT;
					}
					else if (tempStr.Equals(PP_DefType.CANNON_2TURN_ARROW_DOWN))	// 2회회전포, 하향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_2;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_DOWN;
					}
					else if (tempStr.Equals(PP_DefType.CANNON_2TURN_ARROW_LEFT))	// 2회회전포, 좌향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_2;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_LEFT;
					}
					
				
					else if (tempStr.Equals(PP_DefType.CANNON_3TURN_ARROW_UP))		// 3회회전포, 상향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_3;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_UP;
					}
					else if (tempStr.Equals(PP_DefType.CANNON_3TURN_ARROW_RIGHT))	// 3회회전포, 우향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_3;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_RIGHT;
					}
					else if (tempStr.Equals(PP_DefType.CANNON_3TURN_ARROW_DOWN))	// 3회회전포, 하향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_3;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_DOWN;
					}
					else if (tempStr.Equals(PP_DefType.CANNON_3TURN_ARROW_LEFT))	// 3회회전포, 좌향
					{
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANNON_3;
						PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.CANON_LEFT;
					}
				}
				
				else if (tempMapData.Equals(PP_DefType.PUDDING_EMPTY_1))
				{
					// Whole-code matches such as empty, target and blocker tiles set color NONE
					// directly instead of calling SetPuddingColor.
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.EMPTY_1;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_EMPTY_2))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.EMPTY_2;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_TARGET))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_BRING))
				{
					// Tallies BRING tiles for the bring-down mission that DistributeNetworkDatas
					// configures afterwards.
					PP_GamePlayDatas.BringDownCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.BRING;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_MOLD_1))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.MOLD_1;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_MOLD_2))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.MOLD_2;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_MOLD_3))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.MOLD_3;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_SNOW_BOMB))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SNOW_BOMB;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_SNOW_MAN))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SNOW_MAN;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_TIME_BOMB))
				{
					// Time bombs, rotators, bacteria dishes, ninjas and ghosts are each tallied in
					// their own counter as they are decoded.
					PP_GamePlayDatas.TimeBombPuddingCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TIME_BOMB;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_TOUCH_BOMB))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TOUCH_BOMB;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_ROTATOR))
				{
					PP_GamePlayDatas.RotatorPuddingCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.ROTATOR;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_BACTERIA))
				{
					PP_GamePlayDatas.BacteriaPuddingCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.BACTERIA;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_BACTERIADISH))
				{
					PP_GamePlayDatas.BacteriaFactoryPuddingCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.BACTERIADISH;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				
				//실드 구현 내역
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_TARGET_SHIELD_1))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_SHIELD_1;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_TARGET_SHIELD_2))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_SHIELD_2;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_TARGET_SHIELD_3))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_SHIELD_3;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_RAINBOW))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.RAINBOW;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_CANDYDISH))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CANDYDISH;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_CHEESE))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.CHEESE;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_INK))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.INK;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_SNOW))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SNOW;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_NINJA))
				{
					PP_GamePlayDatas.NinjaPuddingCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.NINJA;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_GHOST))
				{
					PP_GamePlayDatas.GhostCount++;
					
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.GHOST;
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingColor	= PP_DefType.PUDDING_COLOR.NONE;
				}
				else if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_SPIDER))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.SPIDER;
					SetPuddingColor(tempMapData, posX, posY);
				}
				// These three spider-background checks sit outside the chain above, so they are
				// tested for every cell and overwrite the type set earlier whenever the code
				// matches.
				if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_BG1_SPIDER))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_BG_1_SPIDER;
					SetPuddingColor(tempMapData, posX, posY);
				}
				if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_BG2_SPIDER))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_BG_2_SPIDER;
					SetPuddingColor(tempMapData, posX, posY);
				}
				if (tempMapData.Equals(PP_DefType.PUDDING_TYPE_BG3_SPIDER))
				{
					PP_GamePlayDatas.PuddingTile[posX,posY].PuddingType		= PP_DefType.PUDDING_TYPE.TARGET_BG_3_SPIDER;
					SetPuddingColor(tempMapData, posX, posY);
				}
				
				
				// The column increments per decoded cell and wraps to a new row at Board_Width, so
				// the row index never reaches past the cells supplied.
				posX++;
				if (posX == PP_GamePlayDatas.Board_Width)
	    		{				
					posX = 0;
					posY++;
				}
			}
		}
		
		// Background decoding runs after the board so that Board_Width is already set for its row
		// wrapping.
		CheckBoarderBG(data);
	}
}
