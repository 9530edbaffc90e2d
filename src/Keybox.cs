/*
 * Places one key box on the world map and decides whether it is shown. Assigning KeyNum registers
 * the object with KeyboxManager under index KeyNum - 1. It then turns the box on only for the
 * current chapter, and hides it again once the chapter's star count meets the box's requirement;
 * otherwise it writes "collected/required" to FlowerNo. ManagedStart places the box by KeyNum. On
 * enable, a coroutine waits one second and then routes clicks to Click_KeyBox on
 * PP_ToolTipManager.
 */
using UnityEngine;
using System;
using System.Collections;

public class Keybox : MonoBehaviour {

    public EasyFontTextMesh FlowerNo;
    tk2dUIItem mtk2dUIItem;

    private int mKeyNum = 1;
    public int ChapterNum;
    public int KeyNum
    {
        get
        {
            return mKeyNum;
        }

        set
        {
            mKeyNum = value;

            // Order matters here: SetKeyEnable may activate the object and SetKeyCount may then
            // deactivate it, so the box ends visible only when both checks pass.
            gameObject.name = string.Format("Keybox_{0}", value);

            KeyboxManager.Instance.SetKeyBox(value - 1, this.gameObject);

            SetKeyEnable();
            SetKeyCount();
            
        }
    }

    public void ManagedStart()
    {
        SetPos();
    }

    void SetPos()
    {
        // KeyNum % 6 picks one of six fixed spots, so KeyNum 7 lands where KeyNum 1 does; mKeyNum
        // is 1 if KeyNum was never assigned.
        int kid = KeyNum % 6;
        
        if (kid == 1)
        {
            transform.localPosition = new Vector3(7f,-75f,-2f);
        }
        else if (kid == 2)
        {
            transform.localPosition = new Vector3(-225.1535f, -73f, -2f);
        }
        else if (kid == 3)
        {
            transform.localPosition = new Vector3(38f, 94f, -2f);
        }
        else if (kid == 4)
        {
            transform.localPosition = new Vector3(-222.344f, -210f, -2f);
        }
        else if (kid == 5)
        {
            transform.localPosition = new Vector3(88f, -88f, -2f);
        }
        else if (kid == 0)
        {
            transform.localPosition = new Vector3(43f, 114f, -2f);
        }
    }

    void SetKeyEnable()
    {
        int zoneLevel = Convert.ToInt32(PP_GamePlayDatas.GAMEINFOs.level_zone);
        // When that check is true, the boxes of zone level minus one are the ones kept active.
        if (KeyboxManager.Instance.AllLevelClearInUserMaxChapterButNotOpenKey())
        {
            zoneLevel--;
        }

        if (zoneLevel == ChapterNum)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void SetKeyCount()
    {          
        // A KeyNum with no entry keeps a requirement of 0, so any star count of 0 or more hides
        // the box.
        int requiredNum = 0;  
        if (KeyboxManager.Instance.KeyBoxNeedStarDictionary.ContainsKey(this.KeyNum))
        {
            requiredNum = KeyboxManager.Instance.KeyBoxNeedStarDictionary[this.KeyNum];
        }

        int collectNum = PP_PreferenceManager.GetChapterStarCount(ChapterNum);
        if (collectNum >= requiredNum)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            FlowerNo.Text = string.Format("{0}/{1}", collectNum, requiredNum);
        }
    }

    void OnEnable()
    {
        if (mtk2dUIItem == null)
        {
            StartCoroutine("Checktk2dUIItem");
        }
    }

    IEnumerator Checktk2dUIItem()
    {
        yield return new WaitForSeconds(1.0f);

        if (mtk2dUIItem == null)
        {
            mtk2dUIItem = GetComponent<tk2dUIItem>();
            mtk2dUIItem.sendMessageTarget = GameObject.Find("PP_ToolTipManager");
            mtk2dUIItem.SendMessageOnClickMethodName = "Click_KeyBox";
        }
    }
}
