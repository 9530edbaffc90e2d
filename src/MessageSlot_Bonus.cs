using UnityEngine;

using static PP_DefType;
using System.Collections.Generic;

/**
 * @brief 각각의 Item들에 대한 동작 정의
 * @date 2015/09/02
 */
public class MessageSlot_Bonus : MonoBehaviour {

    public EasyFontTextMesh Label_Comments;			///< Message Connotation

    /// Bonus type
    public GameObject Prf_Coin;         ///< coin
    public GameObject Prf_Hammer;       ///< hammer
    public GameObject Prf_Heart;        ///< hp
    public GameObject Prf_Jewel;        ///< jewel
    public GameObject Prf_Swap;         ///< swap 
    public GameObject Prf_Wand;         ///< wand

    private MESSAGECENTER_ITEM_TYPE itemType;		///< CENTER_ITEM_TYPE
    private PP_BufferManager mPP_BufferManager;		///< PP_BuffManager
    private List<PP_MESSAGE> fList;					///< PP_MESSAGE(List)

    private string typeName;

    /**
     * @brief initialize Start 
     */
	void Start ()
    {
	
	}

    /**
     * @brief update
     */
	void Update ()
    {

	}

    /**
     * @brief Set Object`s information 
     * @param _typeName Item name
     * @param getType Item type
     * @param comments explain about item
     */
    public void SetValues(string _typeName, string getType, string comments)
    {
        Prf_Coin.SetActive(false);
        Prf_Hammer.SetActive(false);
        Prf_Heart.SetActive(false);
        Prf_Jewel.SetActive(false);
        Prf_Swap.SetActive(false);
        Prf_Wand.SetActive(false);

        typeName = _typeName;

        // The match is exact and case-sensitive; getType must not be null, or Equals throws.
        if (getType.Equals("coin"))
        {
            Prf_Coin.SetActive(true);
        }
        else if (getType.Equals("jewel"))
        {
            Prf_Jewel.SetActive(true);
        }
        else if (getType.Equals("life"))
        {
            Prf_Heart.SetActive(true);
        }
        else if (getType.Equals("hammer"))
        {
            Prf_Hammer.SetActive(true);
        }
        else if (getType.Equals("wand"))
        {
            Prf_Wand.SetActive(true);
        }
        else if (getType.Equals("swap"))
        {
            Prf_Swap.SetActive(true);
        }

        Label_Comments.Text = comments;
    }

    /**
     * @brief Refresh List for click OK Button 
     */
    public void Click_OK()
    {
        GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Refresh_DailyBonusList(typeName);
    }
}
