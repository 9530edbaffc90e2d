using UnityEngine;

/**
 * @brief invite Facebook Friends getting benefit
 * @date 2015/09/02
 */
public class BT_AddFriend : MonoBehaviour
{
    /**
     * @brief onButton Click
     */
    public void ClickButton()
    {
        GameObject.Find("FacebookManager").GetComponent<FacebookManager>().ShowAppRequest();
    }
}
