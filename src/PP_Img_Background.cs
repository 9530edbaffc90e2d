using UnityEngine;

public class PP_Img_Background : MonoBehaviour 
{
	public	SpriteRenderer			mSpriteRenderer;

	void Awake()
	{	
	}
	
	void Start()
	{
	}

	void Update()
	{	
	}

	void OnEnable()
	{
		SetImgs();
	}

	/// <summary>
	/// Sets the imgs.
	/// </summary>
	public	void SetImgs()
	{
		string fileName = string.Empty;

		// Each ten stages share one picture: stages 1-10 give 1, stages 11-20 give 2.
		int tempInt = (PP_GamePlayDatas.GameStageNum - 1) / 10 + 1;

		if (tempInt > 28)
		{
			tempInt = tempInt % 28;
		}

		// A multiple of 28 becomes 0 after the modulo, so it is mapped to picture 28.
		if (tempInt == 0)
		{
			tempInt = 28;
		}

		// The number is padded to three digits, so 7 gives ingame007 and 15 gives ingame015.
		if (tempInt < 10)
		{
			fileName = "InGame/ingame00" + tempInt;
		}
		else
		{
			fileName = "InGame/ingame0" + tempInt;
		}

		Sprite tempSprite = Sprite.Create(Resources.Load(fileName) as Texture2D,
		                                  new Rect(0.0f, 0.0f, 512.0f, 512.0f),
		                                  new Vector2(0.0f, 0.0f));

		mSpriteRenderer.sprite = tempSprite;
	}
}
