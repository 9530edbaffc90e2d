/*
 * Fills in and shows a level-clear popup for the current stage, using the score held by
 * mGameScoreManager and the stage data in PP_GamePlayDatas. ShowPopup sets the reward text, the
 * score with thousands separators, the stage number and the star images, then activates Switch and
 * loads the friend ranking for the stage. Rewards and stars use the same three thresholds, parsed
 * from strings in GAMEs at index GameStageNum - 1, so stage numbers start at 1.
 */
using UnityEngine;

public class PP_GamePlay_PopUp_LevelClear : MonoBehaviour {
		#region public Variables

		/// <summary>
		/// Root object of the popup; activating or deactivating it shows or hides the popup.
		/// </summary>
		public GameObject Switch;

		/// <summary>
		/// Each star has an empty and a full image, and SetStarCount activates exactly one of each
		/// pair.
		/// </summary>
		public GameObject Img_star01_empty, Img_star01_full;
		public GameObject Img_star02_empty, Img_star02_full;
		public GameObject Img_star03_empty, Img_star03_full;

		public PP_GameScoreManager mGameScoreManager;

		public tk2dTextMesh Label_StageNum;
		public tk2dTextMesh Label_Score;
		public EasyFontTextMesh Label_BestScore;
		
		public EasyFontTextMesh Label_Reward;
		
		public WorldMap_Panel_TopFriendRankBoard mWorldMap_Panel_TopFriendRankBoard;
		
		#endregion

		#region Standard Unity3D Methods
		
		void Start () {
		}

		void Update () {
		}
		#endregion

		
		#region Public Function

		public void MoveWorldMap()
		{
			// The scene manager is looked up by object name on every call.
			GameObject.Find ("PP_SceneManager").GetComponent<PP_SceneManager> ().MoveToScene ("WorldMap");
		}

		public void ShowPopup ()
		{
			// Every label and star is set before Switch makes the popup visible.
			SetTextRewards ();
			SetTextBestScore ();
			SetTextScore ();
			SetStageNum ();
			CalcStarCount ();
			Switch.SetActive (true);

			mWorldMap_Panel_TopFriendRankBoard.SetFriendList (PP_GamePlayDatas.GameStageNum);
		}

		#endregion

		#region Private Function


		private void SetTextBestScore()
		{
		}
		
		private void SetTextRewards()
		{			
			// Thresholds are checked from highest to lowest, and the comparison is strict. With
			// thresholds 1000/2000/3000, a score of 2500 shows star_reward_2, and a score of
			// exactly 3000 also falls to tier 2. If the score does not exceed star_point_1, the
			// label keeps its previous text.
			if (int.Parse (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_3) < mGameScoreManager.CurrentScore) {
				Label_Reward.Text = "Rewards : " + PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_reward_3 + " Coins";
			} else if (int.Parse (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_2) < mGameScoreManager.CurrentScore) {
				Label_Reward.Text = "Rewards : " + PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_reward_2 + " Coins";
			} else if (int.Parse (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_1) < mGameScoreManager.CurrentScore) {
				Label_Reward.Text = "Rewards : " + PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_reward_1 + " Coins";
			}
		}
		
		/// <summary>
		/// Walks the digits from the end and prepends each one, adding a comma after every third
		/// digit except before the first. For example, "1234567" becomes "1,234,567", and "123"
		/// stays "123".
		/// </summary>
		private string AddCommaScore(string score)
		{						
			char[] temp = score.ToCharArray();
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder ();
			
			int Count = 0;
			
			for (int i = temp.Length - 1; i >= 0; i--) 
			{					
				Count++;
				
				sb.Insert (0, temp[i]);
				
				if (Count % 3 == 0 && i != 0) 
				{					
					sb.Insert (0, ",");
				}				
			}
			
			return sb.ToString ();				
		}
		
		
		private void SetTextScore()
		{
			Label_Score.text = AddCommaScore (mGameScoreManager.CurrentScore.ToString ());			
		}

		private void SetStageNum()
		{
			Label_StageNum.text = PP_GamePlayDatas.GameStageNum.ToString();
		}

		/// <summary>
		/// Uses the same tiers as SetTextRewards. There is no zero-star branch, so the star images
		/// are left unchanged when the score does not exceed star_point_1.
		/// </summary>
		private void CalcStarCount()
		{
			if (int.Parse (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_3) < mGameScoreManager.CurrentScore) {
				SetStarCount (3);

			} else if (int.Parse (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_2) < mGameScoreManager.CurrentScore) {
				SetStarCount (2);
			} else if (int.Parse (PP_GamePlayDatas.GAMEINFOs.GAMEINFO.GAMEs[PP_GamePlayDatas.GameStageNum - 1].star_point_1) < mGameScoreManager.CurrentScore) {
				SetStarCount (1);
			}
		}

		public void ClosePopup ()
		{
			Switch.SetActive (false);
		}

		/// <summary>
		/// Only counts 0 to 3 change the images.
		/// </summary>
		private void SetStarCount(int starCount)
		{
			if (starCount == 0) {
				Img_star01_empty.SetActive (true);
				Img_star01_full.SetActive (false);
				
				Img_star02_empty.SetActive (true);
				Img_star02_full.SetActive (false);
				
				Img_star03_empty.SetActive (true);
				Img_star03_full.SetActive (false);
			}
			else if (starCount == 1) {
				Img_star01_empty.SetActive (false);
				Img_star01_full.SetActive (true);
				
				Img_star02_empty.SetActive (true);
				Img_star02_full.SetActive (false);
				
				Img_star03_empty.SetActive (true);
				Img_star03_full.SetActive (false);
			}
			else if (starCount == 2) {
				Img_star01_empty.SetActive (false);
				Img_star01_full.SetActive (true);
				
				Img_star02_empty.SetActive (false);
				Img_star02_full.SetActive (true);
				
				Img_star03_empty.SetActive (true);
				Img_star03_full.SetActive (false);
			}
			else if (starCount == 3) {
				Img_star01_empty.SetActive (false);
				Img_star01_full.SetActive (true);
				
				Img_star02_empty.SetActive (false);
				Img_star02_full.SetActive (true);
				
				Img_star03_empty.SetActive (false);
				Img_star03_full.SetActive (true);
			}
		}		
		#endregion			
}
