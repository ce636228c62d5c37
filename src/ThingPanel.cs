/*
 * Shows the collected jewel pieces and a count of them, refreshed each time the panel is enabled.
 * Each child under Jewels is shown only when ArchiveManager.JewelList holds its matching
 * ThingManager.重要物品 value. Its Animator runs only on the first reveal, which Jewel.hasPlayed
 * records.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ThingPanel : MonoBehaviour
{
    private Transform jewelsTF;
    private Text CountText;

    private void Awake()
    {
        jewelsTF = transform.Find("Jewels");
        CountText = transform.Find("CountText").GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Forces normal time speed whenever the panel opens.
        Time.timeScale = 1;

        for (int i = 0; i < jewelsTF.childCount; i++)
        {
            // Child i stands for 重要物品.宝石1 + i, so the first child is the first gem piece, not 项链.
            if (ArchiveManager.JewelList.Contains(ThingManager.重要物品.宝石1 + i))
            {
                // hasPlayed becomes true after the first reveal, so the Animator is enabled on
                // that showing and disabled on every later opening.
                if (!jewelsTF.GetChild(i).GetComponent<Jewel>().hasPlayed)
                    jewelsTF.GetChild(i).GetComponent<Jewel>().GetComponent<Animator>().enabled = true;
                else
                    jewelsTF.GetChild(i).GetComponent<Jewel>().GetComponent<Animator>().enabled = false;

                jewelsTF.GetChild(i).gameObject.SetActive(true);

                jewelsTF.GetChild(i).GetComponent<Jewel>().hasPlayed = true;
            }
            else
                jewelsTF.GetChild(i).gameObject.SetActive(false);
        }

        // 项链 is left out of the count: with 项链 and three pieces archived, Count is 4 and the text
        // shows 3.
        if (ArchiveManager.JewelList.Contains(ThingManager.重要物品.项链))
        {
            CountText.text = (ArchiveManager.JewelList.Count - 1).ToString();
        }
        else
        {
            CountText.text = ArchiveManager.JewelList.Count.ToString();
        }
    }
}
