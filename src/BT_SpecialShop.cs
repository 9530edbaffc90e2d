using UnityEngine;

/**
 * @brief 상점 기능 (with BoosterPopup)
 * @date 2015/09/02
 */
public class BT_SpecialShop : MonoBehaviour
{
    /**
     * @brief check guest
     */
    void Start()
    {
        // Guest players never see the special shop, because the button hides itself on its first
        // frame.
        if (SyncManager.CurrentGameState == SyncManager.DefCurrentGameState.Guest)
        {
            this.gameObject.SetActive(false);
        }   
    }

    /**
     * @brief update
     */
    void Update()
    {
	
	}
}
