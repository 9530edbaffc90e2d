using UnityEngine;

/**
 * @brief addtion 기능
 * @date 2015/09/02
 */
public class BT_GamePlay : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector; this class has no methods of its own.
    /// </summary>
    public Popup_RankAndStage mPopup_RankAndStage;

}
