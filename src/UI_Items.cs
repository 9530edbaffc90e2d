using UnityEngine;

public class UI_Items : MonoBehaviour {

    /// <summary>
    /// The item buttons below do nothing yet and act only as button targets.
    /// </summary>
    public BT_Item_ColorPot mBT_Item_ColorPot;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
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

    public void ClickItem_4()
    {

    }

    public void ClickItem_5()
    {

    }
}
