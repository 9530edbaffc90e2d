using UnityEngine;

/// <summary>
/// Score text spawned from the pool as "EffectLabel_Score" where a pudding scored, played by the
/// Animator state named after the pudding's colour. PP_GamePlay_EffectManager returns it to the
/// pool after one second.
/// </summary>
public class PP_EffectLabel_Score : MonoBehaviour
{
	public EasyFontTextMesh Label_Score;
	public Animator mAnimator;

	/// <summary>
	/// Only the seven pudding colours and rainbow pick a state; any other colour keeps the state
	/// the label had, like PP_Pudding_Line's colours.
	/// </summary>
	public void ShowTextEffect(int score, PP_DefType.PUDDING_COLOR colorType)
	{
		Label_Score.Text = PP_Utils.AddComma(score.ToString());
		PP_GamePlay.RefreshAllSceneText(Label_Score.gameObject);

		if (colorType == PP_DefType.PUDDING_COLOR.BLUE)
			mAnimator.Play("Blue");
		else if (colorType == PP_DefType.PUDDING_COLOR.GREEN)
			mAnimator.Play("Green");
		else if (colorType == PP_DefType.PUDDING_COLOR.RED)
			mAnimator.Play("Red");
		else if (colorType == PP_DefType.PUDDING_COLOR.YELLOW)
			mAnimator.Play("Yellow");
		else if (colorType == PP_DefType.PUDDING_COLOR.ORANGE)
			mAnimator.Play("Orange");
		else if (colorType == PP_DefType.PUDDING_COLOR.PURPLE)
			mAnimator.Play("Purple");
		else if (colorType == PP_DefType.PUDDING_COLOR.BLACK)
			mAnimator.Play("Black");
		else if (colorType == PP_DefType.PUDDING_COLOR.RAINBOW)
			mAnimator.Play("Rainbow");
	}
}
