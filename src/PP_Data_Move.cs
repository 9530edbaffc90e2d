/*
 * Holds the source and destination grid cells of one move, all zero by default.
 */
using UnityEngine;

public class PP_Data_Move
{
	public int srcPosX = 0;
	public int srcPosY = 0;
	public int dstPosX = 0;
	public int dstPosY = 0;
}
