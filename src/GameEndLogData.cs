/*
 * Holds per-game counters that PP_Protocol_GameEnd copies into the game-end post, field by field,
 * as strings.
 */
using UnityEngine;

public class GameEndLogData
{
	public int special_ball_1 = 0;
	public int special_ball_2 = 0;
	public int special_ball_3 = 0;
	public int special_ball_4 = 0;
	
	public int carddeck = 0;
	
	public int addcard = 0;
	
	public int ingameitem1 = 0;
	public int ingameitem2 = 0;
	public int ingameitem3 = 0;

	public enum Def_MissionType
	{
		MISSION_SUCCESS = -1,
		MISSION_FAIL_TARGET = 0,
		MISSION_FAIL_BRINGDOWN = 1,
		MISSION_FAIL_MOVE_EMPTY = 2,
		MISSION_FAIL_SCORE = 3,
		MISSION_FAIL_EXIT = 4,
        MISSION_FAIL_TARGET_BG = 5,
		MISSION_FAIL_NO_REMOVEABLE_PUDDING = 6,
        MISSION_FAIL_BOMB = 7,
        MISSION_FAIL_COLLECT = 8,
	}
	/// <summary>
	/// Starts at 100, which matches no Def_MissionType value; the enum runs from -1 for success to
	/// 8.
	/// </summary>
	public int result_reason = 100;

	public int left_ice_bar = 0;
	public int left_choco = 0;
	public int left_candy = 0;
	
	public int total_move_s = 0;
	public int use_move = 0;
	
	public int total_move_m = 0;
}
