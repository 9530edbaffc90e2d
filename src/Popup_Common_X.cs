/*
 * Shows or hides a generic popup by toggling its background, OK button, info label and title label
 * together, instead of toggling the popup's own GameObject.
 */
using UnityEngine;

public class Popup_Common_X : MonoBehaviour
{
    public GameObject Background;
    public GameObject BT_OK;
    public GameObject Label_Info;
    public GameObject Label_Title;

    public void ShowPopUp()
    {
        Background.SetActive(true);
        BT_OK.SetActive(true);
        Label_Info.SetActive(true);
        Label_Title.SetActive(true);
    }

    public void ClosePopUp()
    {
        Background.SetActive(false);
        BT_OK.SetActive(false);
        Label_Info.SetActive(false);
        Label_Title.SetActive(false);
    }
}
