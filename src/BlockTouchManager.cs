/*
 * Keeps a static list of named busy markers that other code adds and removes, and turns mouse
 * clicks into ClickBlock calls on the block under the cursor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockTouchManager : MonoBehaviour {
    #region Members
    public Camera mCamera;
    static private List<string> touchIDList = null;
    #endregion

    #region Methods.UnityOverride
    public void Start()
    {
        mCamera = GameObject.Find("GameCamera").GetComponent<Camera>();
    }
    #endregion

    #region Methods.Static
    /// <summary>
    /// Must run before AddTouch, RemoveTouch or IsTouch, since the list starts null; it also resets
    /// the touch type to Normal.
    /// </summary>
    public static void Reset()
    {
        GamePlayDatas.TouchType = DefType.TP_TouchType.Normal;
        if (touchIDList == null)
            touchIDList = new List<string>();
        else
            touchIDList.Clear();
    }
    public static void AddTouch(string name)
    {
        touchIDList.Add(name);
    }
    /// <summary>
    /// List.Remove drops one matching entry, so each AddTouch needs its own RemoveTouch with the
    /// same name.
    /// </summary>
    public static void RemoveTouch(string name)
    {
        touchIDList.Remove(name);
    }
    public static bool IsTouch()
    {
        bool isTouch = false;
        string name = String.Empty;
        foreach (string id in touchIDList)
        {
            name = name + " / " + id; 
        }

        // Busy means at least one entry remains, whatever its name.
        if (touchIDList.Count > 0)
        {
            isTouch = true;
        }
        return isTouch;
    }
    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray;
            // 싸이트를 보는 카메라가 정면을 바라보지 않고 각도를 머금고 있기 때문에,
            // 마우스가 아이템을 클릭하는 순간 그 카메라의 방향에 따른 Ray를 만든다.
            // 카메라가 각도에 따라 백터가 다르다는 점을 고려해서 Ray 셋팅해줘야함..
            ray = mCamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            // Any collider hit within 2500 units whose name contains "Block" is expected to carry
            // a Block component.
            if (Physics.Raycast(ray, out hit, 2500.0f) && hit.collider.name.IndexOf("Block") > -1)
            {
                hit.collider.GetComponent<Block>().ClickBlock();
            }
        }
    }
    #endregion
}
