using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// The reward that pops up over today's cell of the daily bonus calendar. Popup_DailyBonus moves
/// it onto the cell, then calls ShowAnim with the day's first reward.
/// </summary>
public class DailyBonus_Anim : MonoBehaviour
{
	public GameObject Img_Coin;
	public GameObject Img_Hammer;
	public GameObject Img_Wand;
	public GameObject Img_Swap;
	public GameObject Img_Jewel;
	public GameObject Img_Heart;

	public EasyFontTextMesh Label_Amount;

	/// <summary>
	/// Shows the reward's icon and amount, growing in over 0.5 s, and hides it again after 2 s, as
	/// the popup closes. Reward types and item indexes are those of Popup_DailyBonus: item 5 is the
	/// hammer, 6 the wand and 7 the swap.
	/// </summary>
	public void ShowAnim(PP_REWARD reward)
	{
		HideIcons();

		if (reward.reward_type.Equals("coin"))
		{
			Img_Coin.SetActive(true);
		}
		else if (reward.reward_type.Equals("item"))
		{
			if (reward.reward_index.Equals("5"))
			{
				Img_Hammer.SetActive(true);
			}
			else if (reward.reward_index.Equals("6"))
			{
				Img_Wand.SetActive(true);
			}
			else if (reward.reward_index.Equals("7"))
			{
				Img_Swap.SetActive(true);
			}
		}
		else if (reward.reward_type.Equals("jewel"))
		{
			Img_Jewel.SetActive(true);
		}
		else if (reward.reward_type.Equals("life"))
		{
			Img_Heart.SetActive(true);
		}

		Label_Amount.Text = "x" + reward.reward_amount;
		Label_Amount.gameObject.SetActive(true);

		gameObject.SetActive(true);
		transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBack));

		StopCoroutine("HideAnim_Coroutine");
		StartCoroutine("HideAnim_Coroutine");
	}

	private IEnumerator HideAnim_Coroutine()
	{
		yield return new WaitForSeconds(2f);

		HideIcons();
	}

	/// <summary>
	/// The popup may close before the 2 s are up, which stops the coroutine; the next opening
	/// must not show the old reward.
	/// </summary>
	private void OnDisable()
	{
		HideIcons();
	}

	private void HideIcons()
	{
		Img_Coin.SetActive(false);
		Img_Hammer.SetActive(false);
		Img_Wand.SetActive(false);
		Img_Swap.SetActive(false);
		Img_Jewel.SetActive(false);
		Img_Heart.SetActive(false);
		Label_Amount.gameObject.SetActive(false);
	}
}
