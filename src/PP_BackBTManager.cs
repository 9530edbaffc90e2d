using UnityEngine;

public class PP_BackBTManager : MonoBehaviour
{
	public	PopUp_Coin				Popup_BuyCoins;
	public	PopUp_Heart				Popup_BuyLives;
	public 	PopUp_Ruby				Popup_BuyJewels;
	public 	PP_Popup_Setting_Lobby	mPP_Popup_Setting_Lobby;
	public 	PP_Popup_RankAndStage	mPP_Popup_RankAndStage;
	//ÀÎ½ºÆåÅÍ ¿¬°á
	public	Popup_QuitGame			PopupQuitGameScript;
	
	//Boolean For Close
	bool	mIsOpen;
	
	void Update ()
	{
		// Escape is also the Android back key.
		if( Input.GetKeyDown(KeyCode.Escape) )
		{
			ExcuteEscape();
		}
	}
	
	//¸ÞÅ°Æ® ´øÁ³À»¶§
	private	void	ExcuteEscape()
	{
		//½½·ÔÆÇÀÌµ¹À» µ¹·Á ¸ØÃß°í ³ª¿À°í ½ÍÀº»óÈ²ÀÌ ¹ß»ýÇÒ¼öµµ ÀÖÀ¸´Ï
		//¹«Á¶°Ç ¸ØÃß°ÔÇÏ°Ô ¸¸µç´Ù, »öÀÏ ¸ÞÅ°Æ®¸¦ À¯Áö½ÃÅ°±âÀ§ÇØ ¸ÊÈ­¸é¿¡¸¸ ¸ØÃ§¾ß ÇÏ´Â°ÍÀÓ
		//½ºÇÉÀÌ ÇÏ³ª¶óµµ ÈÀÌÁö³ð¾î¾ß ÇÏ°í ft, 
		if( Popup_MagicSpin.FSMState == Popup_MagicSpin.FSMStateType.Spin )
		{
			return ;	
		}
		
		if( TutorialChecker.CurrentTutorialState != TutorialChecker.DefTutorialState.None )
		{
			return ;
		}
		
		// Only the first open popup in this order is closed per key press; with none open the quit
		// popup toggles.
		if( Popup_BuyCoins.Switch.activeSelf )
		{
			Popup_BuyCoins.ClosePopUp();
			return ;
		}
		else if( Popup_BuyLives.Switch.activeSelf )
		{
			Popup_BuyLives.ClosePopUp();
			return ;
		}
		else if( Popup_BuyJewels.Switch.activeSelf )
		{
			Popup_BuyJewels.ClosePopUp();
			return ;
		}
		else if( mPP_Popup_RankAndStage.Switch.activeSelf )
		{
			mPP_Popup_RankAndStage.ReturnWorldMap();
			return ;
		}
		
		// Looked up on every press, so an inspector value is overwritten and a missing popup does
		// nothing.
		PopupQuitGameScript = (Popup_QuitGame)FindObjectOfType(typeof(Popup_QuitGame));
		if( null != PopupQuitGameScript )
		{
			PopupQuitGameScript.ReverseState();
		}
	}

}
