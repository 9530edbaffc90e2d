/*
 * Holds shared definitions: string codes for tile contents, cannon arrows, clear conditions and
 * warp backgrounds, plus the enums the board code works with. The same short code occurs in
 * several groups: "0", "4", "5" and "6" each belong to more than one group, so a code has meaning
 * only together with the group it is compared against. The enum values are numbered independently
 * of the string codes.
 */
using UnityEngine;

public class PP_DefType
{

    // 배경 타입.
    public static readonly string PUDDING_TYPE_NORMAL = "0";
    public static readonly string PUDDING_TYPE_TARGET_BG_1 = "1";
    public static readonly string PUDDING_TYPE_TARGET_BG_2 = "9";
    public static readonly string PUDDING_TYPE_TARGET_BG_3 = "!";
    public static readonly string PUDDING_TYPE_ICE = "2";
    public static readonly string PUDDING_TYPE_CHAMELEON = "3";
    public static readonly string PUDDING_TYPE_WARP_IN = "4";
    public static readonly string PUDDING_TYPE_WARP_OUT = "5";
    public static readonly string PUDDING_TYPE_TIMEPUDDING = "6";
    public static readonly string PUDDING_TYPE_SNOWICE = "7";
    public static readonly string PUDDING_TYPE_SPIDER_WEB = "8";
    public static readonly string PUDDING_TYPE_BUTTERFLY = "(";
    public static readonly string PUDDING_TYPE_HALFCHEESE = "#";
    public static readonly string PUDDING_TYPE_NORMAL_MAGIC = "@";
    public static readonly string PUDDING_TYPE_NORMAL_MAGIC_LAND = "$";
    public static readonly string PUDDING_TYPE_NORMAL_MAGIC_PORT = "%";
    public static readonly string PUDDING_TYPE_CANNON = ")";
    public static readonly string PUDDING_EMPTY_1 = "XA";
    public static readonly string PUDDING_EMPTY_2 = "XB";

    public static readonly string PUDDING_TYPE_TARGET = "TT";
    public static readonly string PUDDING_TYPE_BRING = "TD";
    public static readonly string PUDDING_TYPE_MOLD_1 = "c0";
    public static readonly string PUDDING_TYPE_MOLD_2 = "r0";
    public static readonly string PUDDING_TYPE_MOLD_3 = "s0";
    public static readonly string PUDDING_TYPE_SNOW_BOMB = "d0";
    public static readonly string PUDDING_TYPE_SNOW_MAN = "e0";
    public static readonly string PUDDING_TYPE_TIME_BOMB = "f0";
    public static readonly string PUDDING_TYPE_TOUCH_BOMB = "g0";
    public static readonly string PUDDING_TYPE_ROTATOR = "h0";
    public static readonly string PUDDING_TYPE_BACTERIA = "i0";
    public static readonly string PUDDING_TYPE_BACTERIADISH = "j0";
    public static readonly string PUDDING_TYPE_TARGET_SHIELD_1 = "T2";
    public static readonly string PUDDING_TYPE_TARGET_SHIELD_2 = "T3";
    public static readonly string PUDDING_TYPE_TARGET_SHIELD_3 = "T4";
    public static readonly string PUDDING_TYPE_RAINBOW = "k0";
    public static readonly string PUDDING_TYPE_CANDYDISH = "l0";
    public static readonly string PUDDING_TYPE_CHEESE = "m0";
    public static readonly string PUDDING_TYPE_INK = "n0";
    public static readonly string PUDDING_TYPE_SNOW = "o0";
    public static readonly string PUDDING_TYPE_NINJA = "p0";
    public static readonly string PUDDING_TYPE_GHOST = "q0";

    /// <summary>
    /// Spider variants append ^ to a target background code; for example, "1^" pairs with
    /// TARGET_BG_1's "1".
    /// </summary>
    public static readonly string PUDDING_TYPE_BG1_SPIDER = "1^";
    public static readonly string PUDDING_TYPE_BG2_SPIDER = "9^";
    public static readonly string PUDDING_TYPE_BG3_SPIDER = "!^";
    public static readonly string PUDDING_TYPE_SPIDER = "^0";

    /// <summary>
    /// Cannon arrow codes reuse digits already taken by tile codes. Each group runs in the order
    /// up, right, down, left.
    /// </summary>
    public static readonly string CANNON_3TURN_ARROW_UP = "0";
    public static readonly string CANNON_3TURN_ARROW_RIGHT = "1";
    public static readonly string CANNON_3TURN_ARROW_DOWN = "2";
    public static readonly string CANNON_3TURN_ARROW_LEFT = "3";

    public static readonly string CANNON_2TURN_ARROW_UP = "4";
    public static readonly string CANNON_2TURN_ARROW_RIGHT = "5";
    public static readonly string CANNON_2TURN_ARROW_DOWN = "6";
    public static readonly string CANNON_2TURN_ARROW_LEFT = "7";

    /// <summary>
    /// Shooting directions are numbered UP, DOWN, LEFT, RIGHT. This order differs from the arrow
    /// codes, BACTERIA_DIR and the CANON_* colours, so values cannot be cast between these sets.
    /// </summary>
    public enum CANNON_SHOOT_TYPE
    {
        UP = 0,
        DOWN = 1,
        LEFT = 2,
        RIGHT = 3
    };

    // 클리어 타입.
    public static readonly string CLEAR_TYPE_SCORE = "1";
    public static readonly string CLEAR_TYPE_TGTBRK = "3";
    public static readonly string CLEAR_TYPE_TGTDRP = "5";
    public static readonly string CLEAR_TYPE_QUOTA = "9";

    // 푸딩 배경 타입.
    public static readonly string PUDDINGBG_TYPE_WARP_IN = "4";
    public static readonly string PUDDINGBG_TYPE_WARP_OUT = "5";

    // 메세지 센터의 메세지들 타입
	public enum MESSAGECENTER_ITEM_TYPE
	{
		GIVE_LIFE = 0,
		RECV_LIFE = 1,
		ACCEPTRECV_LIFE = 2,
		ACCEPTRECV_BOOST = 3,
		SEND_COIN = 4,
        REQ_LIFE = 5,
        REQ_KEY = 6,
        REQ_BOOST = 7
	};
	
	// 푸딩 배경 타입.
	public enum PUDDING_BG_TYPE
    {
        /// <summary>
        /// NONE is 0, which is why PP_Data_Pudding can start with it as its default background.
        /// </summary>
        NONE = 0,
        WARP_IN = 1,
        WARP_OUT = 2
	};
	
	// 푸딩 색.
	public enum PUDDING_COLOR
	{
		/// <summary>
		/// RANDOM is 0 and is therefore the value of an unset colour field. Plain colours run 1–7
		/// and special colours start at 97, leaving 8–96 unused.
		/// </summary>
		RANDOM	= 0,
		RED		= 1,
		YELLOW	= 2,
		ORANGE	= 3,
		GREEN	= 4,
		PURPLE	= 5,
		BLUE	= 6,
		BLACK 	= 7,
		RAINBOW = 97,
		MOLD_1	= 98,
		SNOW	= 99,
		NONE 	= 100,
	    BACTERIA	= 101,
	    MOLD_2 	= 102,
	    CHEESE	=103,
		SNOWICE = 104,
		SPIDER_WEB_PUDDING = 105,
	    MOLD_3  = 106,
        BUTTERFLY = 107,
        NORMAL_MAGIC = 108,
        NORMAL_MAGIC_LAND = 109,
        NORMAL_MAGIC_PORT = 110,
        /// <summary>
        /// Cannon colours run UP, RIGHT, DOWN, LEFT as 111–114.
        /// </summary>
        CANON_UP = 111,
        CANON_RIGHT = 112,
        CANON_DOWN = 113,
        CANON_LEFT = 114
	}
	
	// 푸딩 타입.
    public enum PUDDING_TYPE
    {
        /// <summary>
        /// NONE is an alias of EMPTY_1, both 0, so an unset PUDDING_TYPE counts as an empty cell,
        /// for example in the background builder.
        /// </summary>
        EMPTY_1             = 0,
        NONE                = EMPTY_1,
        EMPTY_2             = 1,
        NORMAL              = 2,
        NORMAL_MAGIC        = 3,
        NORMAL_MAGIC_LAND   = 4,
        NORMAL_MAGIC_PORT   = 5,
    	TARGET				= 6,
    	BRING				= 7,
    	TARGET_BG_1			= 8,
    	TARGET_BG_2			= 9,
        TARGET_BG_3         = 10,
    	ICE					= 11,
    	CHAMELEON			= 12,
        MOLD_1              = 13,
        MOLD_2              = 14,
        MOLD_3              = 15,
        SNOW_BOMB           = 16,
        SNOW_MAN            = 17,
        TIME_BOMB           = 18,
        TOUCH_BOMB          = 19,
        ROTATOR             = 20,
        BACTERIA            = 21,
        BACTERIADISH        = 22,
        TARGET_SHIELD_1     = 23,
        TARGET_SHIELD_2     = 24,
        TARGET_SHIELD_3     = 25,
        RAINBOW             = 26,
        CANDYDISH           = 27,
        CHEESE              = 28,
        HALFCHEESE          = 29,
        INK                 = 30,
        SNOW                = 31,
    	WARP_IN				= 32,
    	WARP_OUT			= 33,
        NINJA               = 34,
		SPIDER_WEB			= 35,
        GHOST               = 36,
        TIME_NORMAL         = 37,
		SNOWICE				= 38,
        BUTTERFLY           = 39,
        BUTTERFLY_DESTROY   = 40,
        CANNON_3            = 41,
        CANNON_2            = 42,
        /// <summary>
        /// SPIDER tiles are the one type the wand's colour sweep skips.
        /// </summary>
        SPIDER              = 43,
        TARGET_BG_1_SPIDER		= 44,
    	TARGET_BG_2_SPIDER		= 45,
    	TARGET_BG_3_SPIDER		= 46
    }
    
    // 타겟 초코렛 이미지 타입
    public enum TARGET_CHOCOLATE
    {
        NORMAL  = 0,
        CHOCOLATE_1 = 1,
        CHOCOLATE_2 = 2,
        CHOCOLATE_3 = 3
    }
    
    //푸딩 마법
    public enum PUDDING_MAGIC
	{
		NORMAL        = 0,
		HORIZONTAL    = 1,
		VERTICAL      = 2,
		CROSS         = 3
    };
    
    public enum BACTERIA_DIR { UP = 0, DOWN = 1, RIGHT = 2, LEFT = 3 }

    /// <summary>
    /// PAUSE takes its number from GameEndLogData's MISSION_FAIL_EXIT, so it changes whenever that
    /// value does.
    /// </summary>
    public enum MSG_ID { PAUSE = (int)GameEndLogData.Def_MissionType.MISSION_FAIL_EXIT }

    //푸딩 삭제 타입
    public enum DESTROY_TYPE
    {
        /// <summary>
        /// NONE aliases NORMAL, so a new PP_Data_Pudding and a tile the wand marks for destruction
        /// hold the same value; MAGICPUDDING is the only distinct case.
        /// </summary>
        NORMAL = 0,
        NONE = NORMAL,
        MAGICPUDDING = 1
    }
}
