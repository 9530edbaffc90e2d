/*
 * Static wrappers map game events to named AudioController clips, so callers never hold clip
 * names. The two background-music methods keep the lobby and in-game tracks exclusive: each stops
 * the other track and starts its own only if it is not already playing. Repeated calls therefore
 * do not restart the music. Most effect methods play their clip unconditionally, so rapid calls
 * overlap; a few add rules, such as a count-to-clip table, a no-overlap guard and a random choice.
 */
using UnityEngine;

public class PP_SoundManager : MonoBehaviour
{
	public static void PlaySound_BGMLobby()
	{
		if(AudioController.IsPlaying("BGM_INGAME_0001"))
		{
			AudioController.Stop("BGM_INGAME_0001");
		}
		
		// Skipping Play when the lobby track is already running lets it continue uninterrupted
		// instead of starting over.
		if(!AudioController.IsPlaying("BGM_LOBBY_0001"))
		{
			AudioController.Play("BGM_LOBBY_0001");
		}
	}
	
	public static void PlaySound_BGMGamePlay()
	{
		if(AudioController.IsPlaying("BGM_LOBBY_0001"))
		{
			AudioController.Stop("BGM_LOBBY_0001");
		}
		
		// Same guard for the in-game track, so repeated calls leave an already running track
		// alone.
		if(!AudioController.IsPlaying("BGM_INGAME_0001"))
		{
			AudioController.Play("BGM_INGAME_0001");
		}
	}
	
	/// <summary>
	/// Plays a new instance on every call with no guard, so quick repeated clicks stack.
	/// </summary>
	public static void PlaySound_ButtonClick()
	{
		AudioController.Play("EFFECT_COMMON_0001");
	}
	
	public static void PlaySound_PopUpOpenClose()
	{
		AudioController.Play("EFFECT_COMMON_0003");
	}
	
	public static void PlaySound_GetCoin()
	{
		AudioController.Play("EFFECT_COMMON_0005");
	}
	
	public static void PlaySound_GetRuby()
	{
		AudioController.Play("EFFECT_COMMON_0006");
	}
	
	public static void PlaySound_StartSlide()
	{
		AudioController.Play("EFFECT_INGAME_0001");
	}
	
	public static void PlaySound_UseHammer()
	{
		AudioController.Play("EFFECT_INGAME_0002");
	}
	
	public static void PlaySound_UseMaggicWand()
	{
		AudioController.Play("EFFECT_INGAME_0003");
	}
	
	public static void PlaySound_UseUnDo()
	{
		AudioController.Play("EFFECT_INGAME_0031");
	}
	
	public static void PlaySound_PuddingDestroy()
	{
		AudioController.Play("EFFECT_INGAME_0004");
	}
	
	public static void PlaySound_PuddingGhost()
	{
		AudioController.Play("EFFECT_INGAME_0040");
	}
	
	/// <summary>
	/// Counts 1 to 14 pick the clip with that suffix, and any count of 15 or more shares the
	/// suffix-15 clip, e.g. 20 plays "EFFECT_INGAME_0005_15"; zero or negative counts play nothing.
	/// </summary>
	public static void PlaySound_PuddingLine(int num)
	{
		if(num == 1)
		{
			AudioController.Play("EFFECT_INGAME_0005_1");
		}
		else if(num == 2)
		{
			AudioController.Play("EFFECT_INGAME_0005_2");
		}
		else if(num == 3)
		{
			AudioController.Play("EFFECT_INGAME_0005_3");
		}
		else if(num == 4)
		{
			AudioController.Play("EFFECT_INGAME_0005_4");
		}
		else if(num == 5)
		{
			AudioController.Play("EFFECT_INGAME_0005_5");
		}
		else if(num == 6)
		{
			AudioController.Play("EFFECT_INGAME_0005_6");
		}
		else if(num == 7)
		{
			AudioController.Play("EFFECT_INGAME_0005_7");
		}
		else if(num == 8)
		{
			AudioController.Play("EFFECT_INGAME_0005_8");
		}
		else if(num == 9)
		{
			AudioController.Play("EFFECT_INGAME_0005_9");
		}
		else if(num == 10)
		{
			AudioController.Play("EFFECT_INGAME_0005_10");
		}
		else if(num == 11)
		{
			AudioController.Play("EFFECT_INGAME_0005_11");
		}
		else if(num == 12)
		{
			AudioController.Play("EFFECT_INGAME_0005_12");
		}
		else if(num == 13)
		{
			AudioController.Play("EFFECT_INGAME_0005_13");
		}
		else if(num == 14)
		{
			AudioController.Play("EFFECT_INGAME_0005_14");
		}
		else if(num >= 15)
		{
			AudioController.Play("EFFECT_INGAME_0005_15");
		}
	}
	
	public static void PlaySound_CreateMagicPudding()
	{
		// Unlike most methods here, this one does not start a second copy while the clip is still
		// playing.
		if(!AudioController.IsPlaying("EFFECT_INGAME_0008"))
		AudioController.Play("EFFECT_INGAME_0008");
	}
	
	public static void PlaySound_DestroyMagicPudding()
	{
		AudioController.Play("EFFECT_INGAME_0010");
	}

	public static void PlaySound_GameSuccess()
	{
		AudioController.Play("EFFECT_INGAME_0013");
	}
	
	public static void PlaySound_DestroyCandy()
	{
		AudioController.Play("EFFECT_INGAME_0014");
	}
	
	public static void PlaySound_DestroyIceCream()
	{
		AudioController.Play("EFFECT_INGAME_0015");
	}
	
	/// <summary>
	/// Shares its clip with PlaySound_DestroyIceCream, so both events sound the same.
	/// </summary>
	public static void PlaySound_DestroyChoco()
	{
		AudioController.Play("EFFECT_INGAME_0015");
	}

	public static void PlaySound_GetHeart()
	{
		AudioController.Play("EFFECT_LOBBY_0004");
	}
	
	public static void PlaySound_UnlockStage()
	{
		AudioController.Play("EFFECT_LOBBY_0003");
	}
	
	public static void PlaySound_KeyWing()
	{
		AudioController.Play("EFFECT_LOBBY_0008");
	}
	
	public static void PlaySound_GetStars()
	{
		AudioController.Play("EFFECT_LOBBY_0005");
	}
	
	public static void PlaySound_LevelClear()
	{
		AudioController.Play("EFFECT_LOBBY_0009");
	}
	
	public static void PlaySound_GetStarInGame()
	{
		AudioController.Play("EFFECT_INGAME_0011");
	}

	public static void PlaySound_Add5Move()
	{
		AudioController.Play("EFFECT_INGAME_0023");
	}

	public static void PlaySound_Add1Move()
	{
		AudioController.Play("EFFECT_INGAME_0019");
	}

	public static void PlaySound_BuyItemInGame()
	{
		AudioController.Play("EFFECT_INGAME_0025");
	}
	
	public static void PlaySound_MissionContinue()
	{
		AudioController.Play("EFFECT_INGAME_0028");
	}
	
	public static void PlaySound_NinJa()
	{
		AudioController.Play("EFFECT_INGAME_0032");
	}

	public static void PlaySound_ItemNotUse()
	{
		AudioController.Play("EFFECT_INGAME_0012");
	}

	public static void PlaySound_Swap_Select()
	{
		AudioController.Play("EFFECT_INGAME_BLOCKSELECT");
	}
	public static void PlaySound_Swap_Boom()
	{
		AudioController.Play("EFFECT_INGAME_BLOCKBOOM");
	}
	public static void PlaySound_Swap_Change()
	{
		AudioController.Play("EFFECT_INGAME_BLOCKCHANGE");
	}

	public static void PlaySound_Ice_break()
	{
		AudioController.Play("pp_ice_break");
	}
	public static void PlaySound_SnowBomb_Magic()
	{
		// Random.Range with int bounds excludes the upper bound, so it returns 0 or 1 and each
		// variant plays about half the time.
		if(Random.Range(0,2) == 0)
			AudioController.Play("pp_snowman_magic");
		else
			AudioController.Play("pp_snowman_magic2");
	}
	public static void PlaySound_SnowBomb_Punch()
	{
		AudioController.Play("pp_snowman_punch1");
	}
	
	/// <summary>
	/// The four popup methods are named after their clips rather than an event.
	/// </summary>
	public static void PlaySound_EFFECT_POPUP_0001()
	{
		AudioController.Play("EFFECT_POPUP_0001");
	}
	
	public static void PlaySound_EFFECT_POPUP_0002()
	{
		AudioController.Play("EFFECT_POPUP_0002");
	}
	
	public static void PlaySound_EFFECT_POPUP_0003()
	{
		AudioController.Play("EFFECT_POPUP_0003");
	}
	
	public static void PlaySound_EFFECT_POPUP_0004()
	{
		AudioController.Play("EFFECT_POPUP_0004");
	}
}
