/*
 * Puts the shared credit amount on its label at Start and again on each ResetCount.
 */
using UnityEngine;

public class UI_Ruby : MonoBehaviour 
{
	public EasyFontTextMesh Label_RubyCount;
	
	public void Start()
	{
		ResetCount();
	}
		
	public void ResetCount()
	{
		Label_RubyCount.Text = GamePlayDatas.GAMEINFOs.credit;
	}
}
