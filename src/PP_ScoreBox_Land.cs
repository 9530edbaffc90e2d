/*
 * Runs the same gauge logic as PP_ScoreBox with different layout numbers. SetFlowerPos stores the
 * three thresholds and places the flowers, and must precede SetFlowerGauge, which moves the mask
 * and opens or closes flowers from mPP_GameScoreManager.CurrentScore. Managed_Start resets the
 * mask to x 21.
 */
using UnityEngine;
using Holoville.HOTween;

public class PP_ScoreBox_Land : MonoBehaviour 
{
	public GameObject	Flower_01, Flower_02, Flower_03, MaskGO;
	public MeshRenderer	Flower_01_Open_Renderer, Flower_02_Open_Renderer, Flower_03_Open_Renderer;
	public PP_GameScoreManager	mPP_GameScoreManager;
	
	/// <summary>
	/// Thresholds for the three flowers. The third is the full score and the divisor for every
	/// ratio.
	/// </summary>
	private int flowerPoint_1, flowerPoint_2, flowerPoint_3;
	private float gauge_start = -52;
	private float gauge_end = 52;
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	// 초기화 
	public void Managed_Start()
	{
		MaskGO.transform.localPosition = new Vector3(21, 0f, -3);
	}

	// 꽃의 위치 셋팅 
	public void SetFlowerPos(int _flowerPoint_1, int _flowerPoint_2, int _flowerPoint_3)
	{
		flowerPoint_1 = _flowerPoint_1;
		flowerPoint_2 = _flowerPoint_2;
		flowerPoint_3 = _flowerPoint_3;
		
		Flower_01_Open_Renderer.enabled = false;
		Flower_02_Open_Renderer.enabled = false;
		Flower_03_Open_Renderer.enabled = false;
		
		// Flowers span the 104 units from gauge_start to gauge_end. For example, thresholds 1000,
		// 2000 and 4000 place flowers 1 and 2 at x -26 and 0, with flower 3 at 52.
		Flower_01.transform.localPosition = new Vector3(gauge_start + 104f * ((float)flowerPoint_1 / (float)flowerPoint_3), -30, -7);
		Flower_02.transform.localPosition = new Vector3(gauge_start + 104f * ((float)flowerPoint_2/ (float)flowerPoint_3), -30, -11);
		Flower_03.transform.localPosition = new Vector3(gauge_end, -30, -15);
	}

	public void SetFlowerGauge()
	{
		// Mask x runs from 21 at zero to 130 at the third threshold, as 21 + 109 × fraction. For
		// example, a score of 2000 out of 4000 gives 75.5.
		float gauge = (float)mPP_GameScoreManager.CurrentScore / (float)flowerPoint_3;

		if(gauge <= 0)
		{
			MaskGO.transform.localPosition = new Vector3(21, 0f, -3);
		}
		else if(gauge >= 1)
		{
			MaskGO.transform.localPosition = new Vector3(130, 0f, -3);
		}
		else
		{
			MaskGO.transform.localPosition = new Vector3(21f + (109 * gauge), 0f, -3);
		}
		
		// Each flower opens with a sound only on the call that first meets its threshold, and
		// closes if the score drops back below it. The order is flower 3 down to flower 1.
		if(mPP_GameScoreManager.CurrentScore >= flowerPoint_3)
		{
			if(Flower_03_Open_Renderer.enabled == false)
			{
				PP_SoundManager.PlaySound_GetStarInGame();
				Flower_03_Open_Renderer.enabled = true;
			}
		}
		else if(Flower_03_Open_Renderer.enabled == true)
		{
			Flower_03_Open_Renderer.enabled = false;
		}
		
		if(mPP_GameScoreManager.CurrentScore >= flowerPoint_2)
		{
			if(Flower_02_Open_Renderer.enabled == false)
			{
				PP_SoundManager.PlaySound_GetStarInGame();
				Flower_02_Open_Renderer.enabled = true;
			}
		}
		else if(Flower_02_Open_Renderer.enabled == true)
		{
			Flower_02_Open_Renderer.enabled = false;
		}
		
		if(mPP_GameScoreManager.CurrentScore >= flowerPoint_1)
		{
			if(Flower_01_Open_Renderer.enabled == false)
			{
				PP_SoundManager.PlaySound_GetStarInGame();
				Flower_01_Open_Renderer.enabled = true;
			}
		}
		else if(Flower_01_Open_Renderer.enabled == true)
		{
			Flower_01_Open_Renderer.enabled = false;
		}
	}
}
