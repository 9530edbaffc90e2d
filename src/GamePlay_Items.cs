/*
 * Shows one on-screen item slot for each enabled item flag. Callers set isLadle, isCampaign and
 * isAdditional_Move, which are hidden from the Inspector, and then call SetItemType. SetItemType
 * rebuilds the itemTypes list from those flags and turns on as many of Item_1 to Item_4, in order,
 * as the list holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlay_Items : MonoBehaviour 
{
    public enum ItemType  
    {
        /// <summary>
        /// SetItemType adds only Ladle, Campaign and Additional_Move to the list. None is never
        /// added.
        /// </summary>
        None = 0,
        Ladle,
        Campaign,
        Additional_Move
    }

    public GameObject Item_1;						///< Ladle 
    public GameObject Item_2;						///< Campaign
    public GameObject Item_3;						///< Additional_Move
    public GameObject Item_4;						///< unuse

    [HideInInspector]
    public bool isLadle;							///< isLadle
    [HideInInspector]
    public bool isCampaign;							///< isCampaign
    [HideInInspector]
    public bool isAdditional_Move;					///< -

    private List<ItemType> itemTypes = new List<ItemType>();		///< Ladle, Campaign, Additional_Move (List)

    /**
     * @brief initialize Start 
     */
    void Start() 
	{
	
	}

    /**
     * @brief update
     */
    void Update () 
	{
	
	}

    /**
     * @brief item type setting
     */
    public void SetItemType()
    {
        // Clearing first keeps repeated calls from piling up entries, so the list always reflects
        // only the flags at the time of the call.
        itemTypes.Clear();
        if (isLadle)
            itemTypes.Add(ItemType.Ladle);
        if (isCampaign)
            itemTypes.Add(ItemType.Campaign);
        if (isAdditional_Move)
            itemTypes.Add(ItemType.Additional_Move);

        // Only the count decides which slots show, not which flags are set. For example, with only
        // isCampaign true the count is 1, so Item_1 is shown and Item_2 to Item_4 are hidden.
        if (itemTypes.Count == 0)
        {
            Item_1.SetActive(false);
            Item_2.SetActive(false);
            Item_3.SetActive(false);
            Item_4.SetActive(false);
        }
        else if (itemTypes.Count == 1)
        {
            Item_1.SetActive(true);
            Item_2.SetActive(false);
            Item_3.SetActive(false);
            Item_4.SetActive(false);
        }
        else if (itemTypes.Count == 2)
        {
            Item_1.SetActive(true);
            Item_2.SetActive(true);
            Item_3.SetActive(false);
            Item_4.SetActive(false);
        }
        else if (itemTypes.Count == 3)
        {
            Item_1.SetActive(true);
            Item_2.SetActive(true);
            Item_3.SetActive(true);
            Item_4.SetActive(false);
        }
        else if(itemTypes.Count==4)
        {
            Item_1.SetActive(true);
            Item_2.SetActive(true);
            Item_3.SetActive(true);
            Item_4.SetActive(true);
        }
    }

    public void Click_Item_1()
    {

    }

    public void Click_Item_2()
    {

    }

    public void Click_Item_3()
    {

    }

    public void Click_Item_4()
    {

    }
}
