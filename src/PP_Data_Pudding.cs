/*
 * Holds the state of one board cell: its position, type, colour and background, links to its scene
 * object and behaviour, and many status flags read by the gameplay managers.
 */
using UnityEngine;

public class PP_Data_Pudding
{
    public PP_Pudding PuddingClass = null;

    public int PosX;
    public int PosY;

    public PP_DefType.PUDDING_TYPE mPuddingType;
    /// <summary>
    /// Setting the property also pushes the type to PuddingClass when one is attached. Writing
    /// mPuddingType directly skips that.
    /// </summary>
    public PP_DefType.PUDDING_TYPE PuddingType
    {
        get
        {
            return mPuddingType;
        }
        set
        {
            mPuddingType = value;
            if (null != PuddingClass)
            {
                PuddingClass.PuddingType = value;
            }
        }
    }

    public PP_DefType.PUDDING_COLOR PuddingColor;

    public PP_DefType.PUDDING_BG_TYPE Pudding_BG_Type = PP_DefType.PUDDING_BG_TYPE.NONE;

    public int Warp_ID;

    public int PuddingLevel = 1;

    public GameObject PuddingGameObject = null;
    public bool isTween = false;
    public bool isWarpHole = false;

    public bool isDestroy = false;
    public bool AllowTouch;
    public bool AllowMove;

    public PP_DefType.PUDDING_MAGIC PuddingMagicType = PP_DefType.PUDDING_MAGIC.NORMAL;
    public bool HorizontalStartPoint = false;
    public bool VerticalStartPoint = false;

    public bool isShowMagicPuddingParade = false;

    public PP_DefType.DESTROY_TYPE DestroyType = PP_DefType.DESTROY_TYPE.NORMAL;

    public PP_DefType.TARGET_CHOCOLATE TargetChocolate = PP_DefType.TARGET_CHOCOLATE.NORMAL;

    public bool IsBringDownPoint = false;
    public bool IsPumpkinAciton = false;
    public bool IsInkAciton = false;
    public int GhostIsStun = 0;
    public bool WillMoveGhost = false;
    public bool IsButterFlyMove = false;

    public bool IsSpiderActiong = false;

    public bool IsNinJaTarget = false;

    /// <summary>
    /// MemberwiseClone copies field by field, so the copy shares PuddingClass and PuddingGameObject
    /// with the original. Setting PuddingType on the copy therefore updates that shared
    /// PuddingClass.
    /// </summary>
    public PP_Data_Pudding DeepCopy()
    {
        PP_Data_Pudding pudding = (PP_Data_Pudding)MemberwiseClone();
        return pudding;
    }
}
