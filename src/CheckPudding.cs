/// <summary>
/// Which pudding types play the pop animation (PP_Pudding.PlayAnim_EllaFen).
/// </summary>
public static class CheckPudding
{
	/// <summary>
	/// True for the types that are plain coloured puddings a chain can join. Obstacles and special
	/// pieces have poses of their own, which the pop animation would overwrite.
	/// </summary>
	public static bool IsAnimatablePudding(PP_DefType.PUDDING_TYPE puddingType)
	{
		if (puddingType == PP_DefType.PUDDING_TYPE.NORMAL ||
		    puddingType == PP_DefType.PUDDING_TYPE.ICE ||
		    puddingType == PP_DefType.PUDDING_TYPE.CHAMELEON ||
		    puddingType == PP_DefType.PUDDING_TYPE.SPIDER_WEB ||
		    puddingType == PP_DefType.PUDDING_TYPE.TIME_NORMAL)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
