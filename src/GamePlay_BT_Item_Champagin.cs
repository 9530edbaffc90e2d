using UnityEngine;

/// <summary>
/// Champagne item button held by GamePlay_PopUp_UseItem. The aiming and the shot are done by
/// GamePlay_BT_Item_Champagin_Excute.
/// </summary>
public class GamePlay_BT_Item_Champagin : MonoBehaviour
{
}
