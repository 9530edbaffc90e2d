using UnityEngine;

/// <summary>
/// One chapter map: ten stage nodes and the chapter's key boxes. WorldMapLoader sets ChapterNum on
/// every map it places, a new one or a reused one, and the setter renumbers the whole map.
/// </summary>
public class ChapterManager : MonoBehaviour
{
	private const int mStageCountForOneChapter = 10;

	private int mChapterNum;

	/// <summary>
	/// Renames the map to "Chapter_N", the name WorldMapLoader finds it by, hands it to the lock
	/// manager, and numbers the stages and key boxes in hierarchy order: chapter 3 holds stages 21
	/// to 30 and key boxes 7 to 9.
	/// </summary>
	public int ChapterNum
	{
		get { return mChapterNum; }

		set
		{
			name = string.Format("Chapter_{0}", value);
			mChapterNum = value;

			PP_LockedManager.Instance.SetChapter(value, gameObject);

			SetStages();
			SetKeyboxes();
		}
	}

	private void SetStages()
	{
		// Inactive nodes are included so the numbering does not depend on what is shown.
		PP_Stage_X[] stages = GetComponentsInChildren<PP_Stage_X>(true);
		for (int i = 0; i < stages.Length; i++)
		{
			stages[i].Level = (mChapterNum - 1) * mStageCountForOneChapter + i + 1;
			stages[i].ManagedStart();
		}
	}

	private void SetKeyboxes()
	{
		Keybox[] keyboxes = GetComponentsInChildren<Keybox>(true);
		for (int i = 0; i < keyboxes.Length; i++)
		{
			// ChapterNum first: setting KeyNum shows or hides the box by comparing its chapter
			// with the player's zone.
			keyboxes[i].ChapterNum = mChapterNum;
			keyboxes[i].KeyNum = (mChapterNum - 1) * StaticSet.NeedKeyCountForOneStage + i + 1;
			keyboxes[i].ManagedStart();
		}
	}
}
