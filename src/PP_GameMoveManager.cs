using UnityEngine;
using System;

/// <summary>
/// Moves left in the stage: set from the level data, one spent per popped chain, added by boosts
/// and by the +5 moves bought with jewels, and shown on the portrait and landscape labels.
/// </summary>
public class PP_GameMoveManager : MonoBehaviour
{
	public EasyFontTextMesh Label_Moves_Count;
	public EasyFontTextMesh Label_Moves_Count_Land;

	public PP_Slide_BuyExtraMoves mPP_Slide_BuyExtraMoves;
	public PopUp_Ruby mPopUp_Ruby;

	public int CurrentMoves;

	public void ResetMoves(int moves)
	{
		CurrentMoves = moves;
		Refresh_Label();
	}

	/// <summary>
	/// Spends one move. Returns false, and spends nothing, when no move is left.
	/// </summary>
	public bool UseMoves()
	{
		if (CurrentMoves <= 0)
		{
			return false;
		}

		CurrentMoves--;
		SetMoveCurrentView();
		return true;
	}

	public int GetCurrentMoves()
	{
		return CurrentMoves;
	}

	// The older block game: a level may have no move limit, and its item adds five moves.
	[HideInInspector] public bool isUnlimited;

	/// <summary>
	/// True while a move is left, always on a level without a limit.
	/// </summary>
	public bool CheckMoves()
	{
		return isUnlimited || CurrentMoves > 0;
	}

	public void Add5Moves()
	{
		CurrentMoves += 5;
		SetMoveCurrentView();
	}

	public void Add1Moves()
	{
		PP_SoundManager.PlaySound_Add1Move();
		CurrentMoves = CurrentMoves + 1;
		SetMoveCurrentView();
	}

	/// <summary>
	/// Shows the current count and plays the labels' count animation.
	/// </summary>
	public void SetMoveCurrentView()
	{
		Refresh_Label();
		Label_Moves_Count.gameObject.GetComponent<Animator>().Play("Anim_MoveText");
		Label_Moves_Count_Land.gameObject.GetComponent<Animator>().Play("Anim_MoveText");
	}

	public void Refresh_Label()
	{
		Label_Moves_Count.Text = CurrentMoves.ToString();
		Label_Moves_Count_Land.Text = CurrentMoves.ToString();
	}

	/// <summary>
	/// Buys five moves with jewels (item "15"); the moves are added when the exchange reply comes
	/// back. Without enough jewels the jewel shop opens instead.
	/// </summary>
	public void Click_5MovesItem()
	{
		foreach (PP_ITEM mPP_ITEM in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if (mPP_ITEM.iid.Equals("15"))
			{
				if (Convert.ToInt32(mPP_ITEM.price) <= Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.jewel))
				{
					Protocol_Exchange_Jewel.Request("+5moves", "15", null);
				}
				else
				{
					mPopUp_Ruby.ShowPopUp();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Reply to Click_5MovesItem, sent by Protocol_Exchange_Jewel to the "GameMoveManager" object.
	/// The jewel balance is taken from the reply.
	/// </summary>
	public void Response_Protocol_Exchange_Jewel(SOLITAIRE_Exchange_Jewel xmlSOLITAIRE_Exchange_Jewel)
	{
		PP_GamePlayDatas.GAMEINFOs.jewel = xmlSOLITAIRE_Exchange_Jewel.jewel;

		PP_SoundManager.PlaySound_Add5Move();
		CurrentMoves = CurrentMoves + 5;
		SetMoveCurrentView();

		// Guest play has no account to sync to, so the new balance is saved on the device.
		if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
		{
			SyncManager.SaveDeviceGameData();
		}

		mPP_Slide_BuyExtraMoves.ClosePopup();
	}
}
