/*
 * Drives a score gauge in which a mask slides with the current score and three flower markers open
 * as their thresholds are reached. SetFlowerPos stores the thresholds and must run before
 * SetFlowerGauge, which compares them with mPP_GameScoreManager.CurrentScore. Managed_Start puts
 * the mask at its empty position.
 */
using UnityEngine;
using Holoville.HOTween;

public class PP_ScoreBox : MonoBehaviour 
{
	public GameObject	Flower_01, Flower_02, Flower_03, MaskGO;
	public MeshRenderer	Flower_01_Open_Renderer, Flower_02_Open_Renderer, Flower_03_Open_Renderer;
	public PP_GameScoreManager	mPP_GameScoreManager;

	/// <summary>
	/// Score thresholds for the three flowers. The third is the full-gauge score and the divisor of
	/// every ratio.
	/// </summary>
	private int flowerPoint_1, flowerPoint_2, flowerPoint_3;
	private float gauge_start = -227.8f;
	private float gauge_end = -80;
	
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
		MaskGO.transform.localPosition = new Vector3(0, 0.466156f, -3);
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

		// Flowers 1 and 2 sit along the 147.8-unit span from gauge_start to gauge_end, in
		// proportion to their threshold over the third. For example, thresholds 1000, 2000 and
		// 4000 put them at x -190.85 and -153.9, with flower 3 fixed at -80.
		Flower_01.transform.localPosition = new Vector3(gauge_start + 147.8f * ((float)flowerPoint_1 / (float)flowerPoint_3), 24.5f, -7);
		Flower_02.transform.localPosition = new Vector3(gauge_start + 147.8f * ((float)flowerPoint_2/ (float)flowerPoint_3), 24.5f, -11);
		Flower_03.transform.localPosition = new Vector3(gauge_end, 24.5f, -15);
	}

	// 꽃의 모양으로 되어있는 마스크 게이지 셋팅 
	public void SetFlowerGauge()
	{
		// Fraction of the third threshold reached, turned below into a mask x clamped to 0–153.
		// For example, a score of 2000 out of 4000 gives 0.5 and x 76.5.
		float gauge = (float)mPP_GameScoreManager.CurrentScore / (float)flowerPoint_3;

		if(gauge <= 0)
		{
			MaskGO.transform.localPosition = new Vector3(0, 0.466156f, -3);
		}
		else if(gauge >= 1)
		{
			MaskGO.transform.localPosition = new Vector3(153, 0.466156f, -3);
		}
		else
		{
			MaskGO.transform.localPosition = new Vector3(153 * gauge, 0.466156f, -3);
		}

		// A flower opens with a sound only on the call where its threshold is first met, and
		// closes again if the score falls back below it. Checks run from flower 3 down to flower
		// 1, so one call can play up to three sounds.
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
