using UnityEngine;

/// <summary>
/// The guest's booster stock in the game info: item "5" hammer, "6" wand, "7" swap.
/// </summary>
public static class ItemManager
{
	public static void AddItemCount(string itemId, int count)
	{
		foreach(PP_ITEM item in PP_GamePlayDatas.GAMEINFOs.ITEMINFO.ITEMs)
		{
			if(item.iid.Equals(itemId))
			{
				item.leftCount = (System.Convert.ToInt32(item.leftCount) + count).ToString();
				return;
			}
		}
		
		Debug.Log("ItemManager: no item " + itemId);
	}
}
