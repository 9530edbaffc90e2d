/*
 * Shows the reward picture for a rank from 1 to 5 and turns the other four off, along with showing
 * the text label. Rank 0 hides the label and all five pictures. Any other rank only shows the
 * label and leaves the reward objects as they were.
 */
using UnityEngine;

public class LuckyPudding_Reward : MonoBehaviour {

    public GameObject Reward001;
    public GameObject Reward002;
    public GameObject Reward003;
    public GameObject Reward004;
    public GameObject Reward005;
    public GameObject TextLabel;

    public void SetReward(int rank)
    {
        TextLabel.SetActive(true);

        // For ranks 1 to 5, exactly one of Reward001 to Reward005 stays active: the one whose
        // number equals rank.
        if (rank == 1)
        {
            Reward001.SetActive(true);
            Reward002.SetActive(false);
            Reward003.SetActive(false);
            Reward004.SetActive(false);
            Reward005.SetActive(false);
        }
        else if (rank == 2)
        {
            Reward001.SetActive(false);
            Reward002.SetActive(true);
            Reward003.SetActive(false);
            Reward004.SetActive(false);
            Reward005.SetActive(false);
        }
        else if (rank == 3)
        {
            Reward001.SetActive(false);
            Reward002.SetActive(false);
            Reward003.SetActive(true);
            Reward004.SetActive(false);
            Reward005.SetActive(false);
        }
        else if (rank == 4)
        {
            Reward001.SetActive(false);
            Reward002.SetActive(false);
            Reward003.SetActive(false);
            Reward004.SetActive(true);
            Reward005.SetActive(false);
        }
        else if (rank == 5)
        {
            Reward001.SetActive(false);
            Reward002.SetActive(false);
            Reward003.SetActive(false);
            Reward004.SetActive(false);
            Reward005.SetActive(true);
        }
        else if (rank == 0)
        {
            TextLabel.SetActive(false);
            Reward001.SetActive(false);
            Reward002.SetActive(false);
            Reward003.SetActive(false);
            Reward004.SetActive(false);
            Reward005.SetActive(false);
        }

    }
}
