using System;
using System.Collections;
using Facebook.Unity;
using UnityEngine;

public class ThanksGivingEventManager : MonoBehaviour {
    public PopUp_Ruby mPopUp_Ruby;
    public PopUp_Coin mPopUp_Coin;
    public PopUp_Heart mPopUp_Heart;
    
    public Popup_Halloween mPopup_Halloween;
    public Popup_Halloween_coinShop mPopup_Halloween_coinShop;
    public Popup_Halloween_jewelShop mPopup_Halloween_jewelShop;
    public Popup_Halloween_lifeShop mPopup_Halloween_lifeShop;

    public GameObject BT_Halloween;

    public HeartManager mHeartManager;
    

    public void Managed_Start(){
#if UNITY_ANDROID
        if(Application.platform == RuntimePlatform.Android && IsEventTime()){
            StopCoroutine("CheckEventTime_Coroutine");
            StartCoroutine("CheckEventTime_Coroutine");
        }
#endif
    }
    
    IEnumerator CheckEventTime_Coroutine(){
        while(true){
            if(IsEventTime() == false){
                mPopup_Halloween_coinShop.ClosePopUp();
                mPopup_Halloween_jewelShop.ClosePopUp();
                mPopup_Halloween_lifeShop.ClosePopUp();
                mPopup_Halloween.ClosePopUp();
                BT_Halloween.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(1f);
        }
        
    }
    
    public void ShowCoinPopUp() {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android) {
            if (IsEventTime()){
                mPopup_Halloween_coinShop.ShowPopUp();
                return;
            }
        }
#endif
        mPopUp_Coin.ShowPopUp();
    }

    public void ShowHeartPopUp() {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android) {
            if (IsEventTime()){
                mPopup_Halloween_lifeShop.ShowPopUp();
                return;
            }
        }
#endif
        mPopUp_Heart.ShowPopUp();
    }

    public void ShowJewelPopUp() {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android) {
           if (IsEventTime()){
                mPopup_Halloween_jewelShop.ShowPopUp();
                return;
            }
        }
#endif
        mPopUp_Ruby.ShowPopUp();
    }
    
    public static void SetEventTime(string secondStr){
        try{
            long second = long.Parse(secondStr);
            if(second > 0){
                long endTimeTick =  DateTime.UtcNow.Ticks + (second * 10000000L);
                PlayerPrefs.SetString("ThanksGivingEventTime", endTimeTick.ToString());
            }
        }catch(Exception){
        }
    }
    
    public static bool IsEventTime(){
        bool retVal = false;
        if(SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Facebook){
            long endTimeTick =  long.Parse(PlayerPrefs.GetString("ThanksGivingEventTime", "-1"));
            if(endTimeTick > 0) {
                if(DateTime.UtcNow.Ticks < endTimeTick){
                    retVal = true;
                }
            }
        }
        
        return retVal;
    }
    
    
    public void SetPrefShowEventPopUp(int isView) {
        PlayerPrefs.SetInt("PrefShowThanksGivingEventPopUp", isView);
        if (isView == 1){
            PlayerPrefs.SetString("PrefShowThanksGivingEventPopUp_Date", DateTime.UtcNow.AddDays(1).Ticks.ToString());
        }
    }

    public int GetPrefShowEventPopUp() {
        return PlayerPrefs.GetInt("PrefShowThanksGivingEventPopUp", 0);
    }
}
