using UnityEngine;

using static PP_DefType;
using System.Collections.Generic;

/**
 * @brief 각각의 Item들에 대한 동작 정의
 * @date 2015/09/02
 */
public class MessageSlot : MonoBehaviour
{
    public GameObject Btn_Accept;			///< Accept 버튼
    public GameObject Btn_AcceptSend;		///< AcceptSend 버튼
    public GameObject Btn_Send;             ///< Send 버튼

    public GameObject Frame_acceptCoin;		///< Coin 아이콘
    public GameObject Frame_acceptLife;		///< Heart 아이콘
    public GameObject Frame_friend;			///< 개인친구 아이콘
    public GameObject Frame_sendLife;		///< 여러명의 친구들이 요청한 Heart 아이콘
    public GameObject Frame_Boost;			///< 여러명의 친구들이 가져온 bonus 아이콘
    public GameObject FrameKey;			    ///< Key 아이콘

    public GameObject FriendImageList;      ///< 여러명의 친구들의 FaceBook 사진을 리스트
    public GameObject FriendImageFrame;     ///< 친구들의 FaceBook 사진이 들어있는 프레임

    public EasyFontTextMesh Label_Name;     ///< name

    private MESSAGECENTER_ITEM_TYPE itemType;		///< CENTER_ITEM_TYPE
    private PP_BufferManager mPP_BufferManager;		///< PP_BuffManager
    private List<PP_MESSAGE> fList;					///< PP_MESSAGE(List)

    /**
     * @brief 오브젝트에 대한 초기화 Set
     */
	public void SetInit()
	{
        if (mPP_BufferManager == null)
        {
            mPP_BufferManager = GameObject.Find("PP_BufferManager").GetComponent<PP_BufferManager>();
        }
	}

    /**
     * @brief Request Key type
     * @param fList Friends List
     */
    public void SetItem_ReqKeyType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.REQ_KEY;
        
        Btn_Accept.SetActive(false);
        Btn_AcceptSend.SetActive(false);
        Btn_Send.SetActive(true);
        Frame_friend.SetActive(false);
        // The label shows the friend count ahead of the text, so three requests read "3 friends
        // have\nrequested a key."; the key icon is switched on after SetSlotInfo because that call
        // hides every other frame.
        SetSlotInfo(" friends have\nrequested a key.", fList);
        FrameKey.SetActive(true);
    }

    /**
     * @brief set information 
     * @param messageText message
     * @param fList Friends List
     */
    private void SetSlotInfo(string messageText, List<PP_MESSAGE> fList)
    {
        Frame_acceptCoin.SetActive(false);
        Frame_acceptLife.SetActive(false);
        Frame_friend.SetActive(false);
        Frame_sendLife.SetActive(false);
        Frame_Boost.SetActive(false);

        // An empty list still renders, giving "0" plus the message and no portraits.
        Label_Name.Text = fList.Count + messageText;
        SetFriendImageList(fList);
    }

    /**
     * @brief Bonus Type
     * @param fList Friends List
     */
    public void SetItem_ReqBoostType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.REQ_BOOST;

        Btn_Accept.SetActive(false);
        Btn_AcceptSend.SetActive(false);
        Btn_Send.SetActive(true);
        SetSlotInfo(" friends have\nrequested a booster.", fList);
        Frame_Boost.SetActive(true);
    }

    /**
     * @brief Set facebook images of friends
     * @param fList Friends List
     */
    private void SetFriendImageList(List<PP_MESSAGE> fList)
    {
        // Portraits are laid out 80 units apart along x, so the fourth friend sits at x = 240.
        // Frames from an earlier call are not removed here, so calling a setter twice on one slot
        // stacks both sets of portraits.
        for (int i = 0; i < fList.Count; i++)
        {
            // FriendImageFrame is used as a template and cloned once per message; the template's
            // own active state does not matter because each clone is activated.
            GameObject go = (GameObject)Instantiate(FriendImageFrame);
            // The clone is parented first and then given its local position and a unit scale, so
            // placement is relative to FriendImageList.
            go.transform.SetParent(FriendImageList.transform);
            go.transform.localPosition = new Vector3(80 * i, 0, 0);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            global::FriendImageFrame mFriendImageFrame = go.GetComponent<global::FriendImageFrame>();
            mFriendImageFrame.SetFriendInfo(fList[i]);
        }
    }

    /**
     * @brief set lives
     * @param fList Friends List
     */
    public void SetItem_ReqHeartType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.REQ_LIFE;

        Btn_Accept.SetActive(false);
        Btn_AcceptSend.SetActive(false);
        Btn_Send.SetActive(true);
        SetSlotInfo(" friends have\nrequested you a life.", fList);
        Frame_acceptLife.SetActive(true);
    }

    /**
     * @brief send heart with Btn_AcceptSend
     * @param fList Friends List
     */
    public void SetItem_SendHeartType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.RECV_LIFE;

        Btn_Accept.SetActive(false);
        Btn_AcceptSend.SetActive(true);
        Btn_Send.SetActive(false);
        SetSlotInfo(" friends gave\nyou a life.", fList);
        Frame_acceptLife.SetActive(true);
    }

    /**
     * @brief accept heart with Btn_Accept
     * @param fList Friends List
     */
    public void SetItem_RecvHeartType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.ACCEPTRECV_LIFE;

        Btn_Accept.SetActive(true);
        Btn_AcceptSend.SetActive(false);
        Btn_Send.SetActive(false);
        // This type stores ACCEPTRECV_LIFE and shows the life text and heart icon; Click_Send
        // routes it to FacebookSendComplete_RecvLife.
        SetSlotInfo(" friends gave\nyou a life.", fList);
        Frame_acceptLife.SetActive(true);
    }

    /**
     * @brief on Button Booster with Btn_AcceptSend
     * @param fList Friends List
     */
    public void SetItem_RecvBoosterType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.ACCEPTRECV_BOOST;

        Btn_Accept.SetActive(false);
        Btn_AcceptSend.SetActive(true);
        Btn_Send.SetActive(false);
        SetSlotInfo(" friends gave\nyou bonus moves.", fList);
        Frame_Boost.SetActive(true);
    }

    /**
     * @brief accept coin with Btn_Accept
     * @param fList Friends List
     */
    public void SetItem_SendCoinType(List<PP_MESSAGE> fList)
    {
        this.fList = fList;
        itemType = MESSAGECENTER_ITEM_TYPE.SEND_COIN;

        Btn_Accept.SetActive(true);
        Btn_AcceptSend.SetActive(false);
        Btn_Send.SetActive(false);

        SetSlotInfo(" friends gave\nyou coins.", fList);
        Frame_acceptCoin.SetActive(true);
    }
    /**
     * @brief offer to send extra lives to friends
     */
    public void SetItem_SendThemSomeExtraLives()
    {
        // This slot is not tied to a message list, so fList keeps whatever an earlier call stored,
        // and Click_Send ignores it for GIVE_LIFE.
        itemType = MESSAGECENTER_ITEM_TYPE.GIVE_LIFE;

        Btn_Accept.SetActive(false);
        Btn_AcceptSend.SetActive(false);
        Btn_Send.SetActive(true);

        // Frame_Boost is not hidden here, so it stays as an earlier setter left it.
        Frame_acceptCoin.SetActive(false);
        Frame_acceptLife.SetActive(false);
        Frame_friend.SetActive(false);

        Label_Name.Text = "Send them some\nextra lives";
        Frame_sendLife.SetActive(true);

    }

    /**
     * @brief facebook images of friends
     * @param img2D Texture2D
     */
    private void SetImg(Texture2D img2D)
    {
        // With no texture, the default friend frame stays visible in place of a portrait.
        if (null == img2D)
        {
            Frame_friend.SetActive(true);
            return;
        }

        img2D.anisoLevel = 0;
        img2D.wrapMode = TextureWrapMode.Clamp;

        // One pixel per unit, so the sprite's size in units matches the texture size in pixels
        // before the 1.25 scale is applied.
        tk2dSpriteCollectionSize spriteCollectionSize = tk2dSpriteCollectionSize.PixelsPerMeter(1);
        Rect region = new Rect(0, 0, img2D.width, img2D.height);
        // The anchor is the centre of the whole texture, so a 50x50 image is anchored at (25, 25).
        Vector2 anchor = new Vector2(region.width / 2, region.height / 2);
        GameObject Img_MyFace = tk2dSprite.CreateFromTexture(img2D, spriteCollectionSize, region, anchor);
        Img_MyFace.GetComponent<tk2dSprite>().Collection.transform.parent = this.gameObject.transform;
        Img_MyFace.transform.parent = this.gameObject.transform;
        Img_MyFace.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);

        Img_MyFace.transform.localPosition = new Vector3(49, -49, -1);
        Img_MyFace.name = "Img_MyFace";
        // Requires a layer named "UI"; NameToLayer returns -1 if it is missing.
        Img_MyFace.layer = LayerMask.NameToLayer("UI");
        Frame_friend.SetActive(false);
    }

    /**
     * @brief send ## of Button with itemType status
     */
    public void Click_Send()
    {
        PP_SoundManager.PlaySound_ButtonClick();
        if (itemType == MESSAGECENTER_ITEM_TYPE.GIVE_LIFE)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Click_SendAll();
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.REQ_LIFE)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Click_ReqLife_Send(fList);
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.REQ_KEY)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Click_ReqKey_Send(fList);
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.SEND_COIN)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Click_SendCoin_Accept(fList);
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.RECV_LIFE)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Click_RecvLife_AcceptSend(fList);
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.ACCEPTRECV_LIFE)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_RecvLife();
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.REQ_BOOST)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().Click_ReqBoost_Send(fList);
        }
        else if (itemType == MESSAGECENTER_ITEM_TYPE.ACCEPTRECV_BOOST)
        {
            GameObject.Find("PP_Popup_MessageCenter").GetComponent<PP_Popup_MessageCenter>().FacebookSendComplete_RecvBoost(fList);
        }
    }
}
