/*
 * Lets the player pick up to four pre-game boosts and undo those picks. Items 1 to 3 cost coins:
 * picking one subtracts its price from the coin string in game info and sets a global flag and an
 * on/off preference, and picking it again refunds the price. Item 4 uses a held count instead of
 * coins. SetItemView loads prices and counts from game info and shows one lock object per picked
 * item. Prices are loaded only by SetItemView, so it must run before a click for the coin check to
 * use a real price.
 */
using UnityEngine;

public class PP_BoostsBuyManager : MonoBehaviour
{
	public	PP_UI_Coin				mPP_UI_Coin;
	public	GameObject				Lock01;
	public	GameObject				Lock02;
	public	GameObject				Lock03;
	public	GameObject				Lock04;
	public   EasyFontTextMesh		Label_ItemPrice01;
	public   EasyFontTextMesh		Label_ItemPrice02;
	public   EasyFontTextMesh		Label_ItemPrice03;
	public   EasyFontTextMesh		Label_ItemCount04;
	/// <summary>
	/// Each flag is true while that item is picked, and the lock object with the same number is
	/// shown only while it is set.
	/// </summary>
	[HideInInspector]
	public	bool					isBuy_01 = false;
	[HideInInspector]
	public	bool					isBuy_02 = false;
	[HideInInspector]
	public	bool					isBuy_03 = false;
	[HideInInspector]
	public	bool					isBuy_04 = false;
	
	public	EasyFontTextMesh		Label_Add;
	
	//°ÔÀÓÁõÀÌ ¾ø´Ù¸é ±Á·¯¿À´Â ÆäÀÌÁö
	public   PopUp_Coin				mPopUp_Coin;
	//¶Ç¤ª »ç¿ëÇÏ¸é Âù½º Ã¢Àº
	public	PP_Popup_AskBonusMoves		mPP_Popup_AskBonusMoves;
	
	/// <summary>
	/// Prices after any discount, filled by SetItemPriceText; they stay zero until SetItemView has
	/// run once.
	/// </summary>
	private	int				item1_Cost;
	private	int				item2_Cost;
	private	int				item3_Cost;
	/// <summary>
	/// Item 4's count as shown, already one lower while item 4 is picked.
	/// </summary>
	private	int				item4_Count;
	
	/// <summary>
	/// Clears all four picks without refunding coins or resetting the PP_GamePlayDatas item flags.
	/// </summary>
	public	void Managed_Start()
	{
		isBuy_01 = false;
		isBuy_02 = false;
		isBuy_03 = false;
		isBuy_04 = false;
	}
	
	private	void	SetItemPriceText()
	{
		// Entries whose iid is not 1 to 4 are skipped, and a price or count that is not an integer
		// makes Convert.ToInt32 throw.
		foreach (PP_ITEM m in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if( m.iid.Equals("1") )
			{
				item1_Cost = System.Convert.ToInt32(m.price);
				//Kakao ÈÄ¿ø, ¼­µÎ¸£¸é ÇÒÀÎ
				if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
				{
					// The discount applies only when the event time string is present and not "0",
					// for example price 1000 becomes 800 above level 500 and 500 at level 500 or
					// below.
					if( null != PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time && PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time.Equals("0") == false )
					{
						//Áö±Ý°³¹ßÁß, ¸¸¾à 500·¹º§ ³Ñ¾î¼³°æ¿ì 20% ÇÒÀÎ, ±×¿Ü´Â 50% ÇÒÀÎ,, Á÷¿ø »ç½Ç ¾²´Â°÷¿¡¸¸ ±×·± °ÍÀÌ¶ì¼­
						if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) > 500 )
						{
							// The cast truncates, so a price of 999 becomes 799 rather than 799.2.
							item1_Cost = (int)(item1_Cost * 0.8f);//20% ÇÒÀÎ
						}
						else
						{
							item1_Cost = (int)(item1_Cost * 0.5f);//50% ÇÒÀÎ
						}	
					}
				}
				Label_ItemPrice01.Text = PP_Utils.AddComma(item1_Cost.ToString());
			}
			else if( m.iid.Equals("2") )
			{
				item2_Cost = System.Convert.ToInt32(m.price);
				//Kakao ÈÄ¿ø, ¼­µÎ¸£¸é ÇÒÀÎ
				if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
				{
					if( null != PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time && PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time.Equals("0") == false )
					{
						//Áö±Ý°³¹ßÁß, ¸¸¾à 500·¹º§ ³Ñ¾î¼³°æ¿ì 20% ÇÒÀÎ, ±×¿Ü´Â 50% ÇÒÀÎ,, Á÷¿ø »ç½Ç ¾²´Â°÷¿¡¸¸ ±×·± °ÍÀÌ¶ì¼­
						if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) > 500 )
						{
							item2_Cost = (int)(item2_Cost * 0.8f);//20% ÇÒÀÎ
						}
						else
						{
							item2_Cost = (int)(item2_Cost * 0.5f);//50% ÇÒÀÎ
						}	
					}
				}
				Label_ItemPrice02.Text = PP_Utils.AddComma(item2_Cost.ToString());
			}
			else if( m.iid.Equals("3") )
			{
				item3_Cost = System.Convert.ToInt32(m.price);
				//Kakao ÈÄ¿ø, ¼­µÎ¸£¸é ÇÒÀÎ
				if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
				{
					if( null != PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time && PP_GamePlayDatas.GAMEINFOs.xmas_event_left_time.Equals("0") == false )
					{
						//Áö±Ý°³¹ßÁß, ¸¸¾à 500·¹º§ ³Ñ¾î¼³°æ¿ì 20% ÇÒÀÎ, ±×¿Ü´Â 50% ÇÒÀÎ,, Á÷¿ø »ç½Ç ¾²´Â°÷¿¡¸¸ ±×·± °ÍÀÌ¶ì¼­
						if( System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.game_level) > 500 )
						{
							item3_Cost = (int)(item3_Cost * 0.8f);//20% ÇÒÀÎ
						}
						else
						{
							item3_Cost = (int)(item3_Cost * 0.5f);//50% ÇÒÀÎ
						}	
					}
				}
				Label_ItemPrice03.Text = PP_Utils.AddComma(item3_Cost.ToString());
			}
			else if( m.iid.Equals("4") )
			{
				// Taking one off while item 4 is picked keeps the shown count in step with
				// Click_Item4_BonusMoves after each refresh.
				item4_Count = System.Convert.ToInt32(m.leftCount) - (isBuy_04 ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Shows each lock exactly while its item is picked, reloads prices and the item 4 count, then
	/// labels item 4 ADD when the count is zero and USE otherwise.
	/// </summary>
	public	void	SetItemView()
	{
		if( isBuy_01 == true )
		{
			Lock01.SetActive(true);
		}	
		else
		{
			Lock01.SetActive(false);
		}

		if( isBuy_02 == true )
		{
			Lock02.SetActive(true);
		}	
		else
		{
			Lock02.SetActive(false);
		}

		if( isBuy_03 == true )
		{
			Lock03.SetActive(true);
		}	
		else
		{
			Lock03.SetActive(false);
		}

		if( isBuy_04 == true )
		{
			Lock04.SetActive(true);
		}	
		else
		{
			Lock04.SetActive(false);
		}	
	
		SetItemPriceText();
			
		if( System.Convert.ToInt32(item4_Count) == 0 )
		{
			Label_Add.Text = "ADD";
		}
		else
		{
			Label_Add.Text = "USE";
		}
		
		Label_ItemCount04.Text = item4_Count.ToString();
	}
	
	//ÆÇ¾÷ ´ÝÈ÷´Â°÷¿¡¼­ ¾ÆÀÌÅÛ »ç¿ë¿©ºÎ Ã¼Å©ÇÏ°í Ãë¼Ò½ÃÄÑ¹ö¸²,, 
	//¾î²²µçÁö ·¹ÆÛ·±½º ´Ý¾ÆÁÖ¾î¾ß ÇÏ´Âµ¥ ÇÒ°Å´Ù ÇÏ¸é ³¬À» ¼ö¹Û¿¡ ¾ø¾î¼­, (1.0 ¹öÀü¿¡¼­´Â ÀÌ·¸°¡³ª,, 1.1¹öÀü¿¡¼­¸¸ ¸Å´ÏÀú¸¦ »ç¿ëÇÏ´Ï ÀÌ·¸°Ô Ã³¸®,,, 1.0ÀÛ¾÷ºÐÀº O¸¦ ¶Ç¸¸µé¾î¼­ ³Ö¾î¾ßÇÔ, ÀÌ·¸°Ô !!!)
	public	void	RefundItem_ForClosePopup()
	{
		// The click handler on a picked item takes its refund branch, which returns the coins,
		// clears the flag and stores preference 0, and the next line then sets that preference
		// back to 1. Item 4 is not handled here.
		if( isBuy_01 == true )
		{
			Click_Item1_MagicPudding();
			PP_PreferenceManager.SetItem_1_OnOff( 1 );	
		}	
		
		if( isBuy_02 == true )
		{
			Click_Item2_ExtraMoves();
			PP_PreferenceManager.SetItem_2_OnOff( 1 );	
		}	
		
		if( isBuy_03 == true )
		{
			Click_Item3_DoublePoints();
			PP_PreferenceManager.SetItem_3_OnOff( 1 );	
		}
	}
	
	public	void	Click_Item1_MagicPudding()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		NoSound_Click_Item1_MagicPudding( true );
		// The tutorial moves on only on level 4 with tutorial 4 unplayed and the checker in its
		// first step.
		if( PP_GamePlayDatas.GAMEINFOs.game_level.Equals("4") == true && TutorialChecker.GetPlayTutorial(4) == 0 && TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial004_1 )
		{
			PP_GamePlayDatas.GameStageNum = 4;
			GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
		}
	}

	/// <summary>
	/// When not picked, the item is bought only if the coins cover the cost; otherwise nothing
	/// changes and the coin popup opens only when isNeedCoinPopup is true. When picked, the same
	/// cost is refunded. Coins are parsed with Convert.ToInt32, so a coin string beyond the int
	/// range throws.
	/// </summary>
	public	void	NoSound_Click_Item1_MagicPudding( bool isNeedCoinPopup )
	{
		long mLeftCoin = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.coin);
				
		if( isBuy_01 == false )
		{
			if( mLeftCoin < item1_Cost )
			{
				if( isNeedCoinPopup )
					mPopUp_Coin.ShowPopUp();
			}
			else
			{
				PP_PreferenceManager.SetItem_1_OnOff( 1 );	
				PP_GamePlayDatas.Is_Item_MaggicPudding = true;
				
				isBuy_01 = true;
				
				// With 1200 coins and a cost of 500, the coin string becomes "700".
				PP_GamePlayDatas.GAMEINFOs.coin = (mLeftCoin - item1_Cost).ToString();
				mPP_UI_Coin.ResetCount();
			}
		}	
		else
		{
			PP_PreferenceManager.SetItem_1_OnOff( 0 );	
			
			PP_SoundManager.PlaySound_GetCoin();
			
			PP_GamePlayDatas.Is_Item_MaggicPudding = false;
			
			isBuy_01 = false;
			
			// The refund uses the current cost field, which is whatever price the last SetItemView
			// loaded.
			PP_GamePlayDatas.GAMEINFOs.coin = (mLeftCoin + item1_Cost).ToString();
			mPP_UI_Coin.ResetCount();
		}
		
		SetItemView();	
	}

	public	void	Click_Item2_ExtraMoves()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		NoSound_Click_Item2_ExtraMoves(true);
		
		// The tutorial moves on only on level 13 with tutorial 13 unplayed and the checker in its
		// first step.
		if( PP_GamePlayDatas.GAMEINFOs.game_level.Equals("13") == true && TutorialChecker.GetPlayTutorial(13) == 0 && TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial013_1 )
		{
			PP_GamePlayDatas.GameStageNum = 13;
			GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
		}
	}

	/// <summary>
	/// Same toggle as item 1, using item 2's cost, its preference and the ExtraMoves flag.
	/// </summary>
	public	void	NoSound_Click_Item2_ExtraMoves( bool isNeedCoinPopup )
	{
		long mLeftCoin = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.coin);
				
		if( isBuy_02 == false )
		{
			if( mLeftCoin < item2_Cost )
			{
				if( isNeedCoinPopup )
					mPopUp_Coin.ShowPopUp();
			}
			else
			{
				PP_PreferenceManager.SetItem_2_OnOff( 1 );	
				PP_GamePlayDatas.Is_Item_ExtraMoves = true;
				
				isBuy_02 = true;
				PP_GamePlayDatas.GAMEINFOs.coin = (mLeftCoin - item2_Cost).ToString();
				mPP_UI_Coin.ResetCount();
			}
		}	
		else
		{
			PP_PreferenceManager.SetItem_2_OnOff( 0 );	
			
			PP_SoundManager.PlaySound_GetCoin();

			PP_GamePlayDatas.Is_Item_ExtraMoves = false;
			
			isBuy_02 = false;
			PP_GamePlayDatas.GAMEINFOs.coin = (mLeftCoin + item2_Cost).ToString();
			mPP_UI_Coin.ResetCount();
		}
		
		SetItemView();	
	}

	public	void	Click_Item3_DoublePoints()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		NoSound_Click_Item3_DoublePoints(true);
		
		// The tutorial moves on only on level 21 with tutorial 21 unplayed and the checker in its
		// first step.
		if( PP_GamePlayDatas.GAMEINFOs.game_level.Equals("21") == true && TutorialChecker.GetPlayTutorial(21) == 0 && TutorialChecker.CurrentTutorialState == TutorialChecker.DefTutorialState.Tutorial021_1 )
		{
			PP_GamePlayDatas.GameStageNum = 21;
			GameObject.Find("TutorialChecker").GetComponent<TutorialChecker>().FirstOrNextShowTutorial();
		}
	}

	/// <summary>
	/// Same toggle as item 1, using item 3's cost, its preference and the DoublePoints flag.
	/// </summary>
	public	void	NoSound_Click_Item3_DoublePoints( bool isNeedCoinPopup )
	{
		long mLeftCoin = System.Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.coin);
				
		if( isBuy_03 == false )
		{
			if( mLeftCoin < item3_Cost )
			{
				if( isNeedCoinPopup )
					mPopUp_Coin.ShowPopUp();
			}
			else
			{
				PP_PreferenceManager.SetItem_3_OnOff( 1 );	
				PP_GamePlayDatas.Is_Item_DoublePoints = true;
				
				isBuy_03 = true;
				PP_GamePlayDatas.GAMEINFOs.coin = (mLeftCoin - item3_Cost).ToString();
				mPP_UI_Coin.ResetCount();
			}
		}	
		else
		{
			PP_PreferenceManager.SetItem_3_OnOff( 0 );	
			
			PP_SoundManager.PlaySound_GetCoin();

			PP_GamePlayDatas.Is_Item_DoublePoints = false;

			isBuy_03 = false;
			PP_GamePlayDatas.GAMEINFOs.coin = (mLeftCoin + item3_Cost).ToString();
			mPP_UI_Coin.ResetCount();
		}
		
		SetItemView();	
	}
	
	/// <summary>
	/// Spends no coins and no preference is written. Picking takes one from the local count if any
	/// remain. With none left, Facebook players get the bonus-moves popup, and guests get a login
	/// popup whose callback starts the Facebook login. Any other state does nothing.
	/// </summary>
	public	void	Click_Item4_BonusMoves()
	{
		PP_SoundManager.PlaySound_ButtonClick();
		
		if( isBuy_04 == false )
		{
			if( item4_Count > 0 )
			{
				item4_Count--;
				PP_GamePlayDatas.Is_Item_BonusMoves = true;
				isBuy_04 = true;
			}
			else
			{
				if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook )
				{
					mPP_Popup_AskBonusMoves.ShowPopup();
				}
				else if( SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest )
				{
					Singleton<PP_WorldMap>.Instance.PopupLoginFacebookScript.ShowPopup(()=>
					{
						GameObject.Find("FacebookManager").GetComponent<FacebookManager>().CallFBLogin();	
					});
				}
			}
		}	
		else
		{
			PP_GamePlayDatas.Is_Item_BonusMoves = false;
			isBuy_04 = false;
			item4_Count++;
		}
		
		// The refresh rereads item 4's count from game info, less the one selected.
		SetItemView();	
	}	
}
