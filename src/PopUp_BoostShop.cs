/*
 * Booster shop popup that is shown and hidden by toggling its own GameObject. ShowPopUp also
 * refreshes all text under the popup through PP_GamePlay.RefreshAllSceneText. The item slots,
 * title, background and close button are assigned in the Inspector.
 */
using UnityEngine;

public class PopUp_BoostShop : MonoBehaviour
{
    public GameObject Label_BoostTitle;
    public EasyFontTextMesh SomethingText;

    public GameObject Item_1;
    public GameObject Item_2;
    public GameObject Item_3;

    public UI_BoostShop mUI_BoostShop;

    public GameObject Background;
    public GameObject BT_Close;
    public GameObject Img_Title;
    
    public void ShowPopUp()
    {
        this.gameObject.SetActive(true);

        PP_GamePlay.RefreshAllSceneText(this.gameObject);
    }

    public void ClickClose()
    {
        this.gameObject.SetActive(false);
    }

    public void ClickItem_1()
    {

    }

    public void ClickItem_2()
    {

    }

    public void ClickItem_3()
    {

    }
}
