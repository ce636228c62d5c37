/*
 * Fills a scrolling list of story entries each time the panel is enabled. Child i shows the title,
 * icon and description of (ThingManager.剧情)i when ArchiveManager.StoryList holds that value.
 * Otherwise it hides all three behind its Question placeholder. Awake only caches the list
 * content, so every child must already contain Title, Icon, Description and Question objects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StoryPanel : MonoBehaviour
{
    private Transform storyListTF;


    private void Awake()
    {
        storyListTF = transform.Find("ScrollView/Viewport/Content");
    }

    private void OnEnable()
    {
        // Re-run on each enable, so stories archived while the panel was hidden show the next time
        // it opens.
        for (int i = 0; i < storyListTF.childCount; i++)
        {
            Transform storyTF = storyListTF.GetChild(i);
            Text tt_Title = storyTF.Find("Title").GetComponent<Text>();
            Image iImage = storyTF.Find("Icon").GetComponent<Image>();
            Text tt_Des = storyTF.Find("Description").GetComponent<Text>();
            GameObject question = storyTF.Find("Question").gameObject;

            if (ArchiveManager.StoryList.Contains((ThingManager.剧情)i))
            {
                // The lookup happens only for archived entries, so locked entries never fetch
                // story data.
                StoryThing thing = ThingManager.Instance.GetStoryThing((ThingManager.剧情)i);

                tt_Title.text = thing.Title;
                if (!tt_Title.gameObject.activeInHierarchy)
                    tt_Title.gameObject.SetActive(true);

                iImage.sprite = thing.Icon;
                if (!iImage.gameObject.activeInHierarchy)
                    iImage.gameObject.SetActive(true);

                tt_Des.text = thing.Description;
                if (!tt_Des.gameObject.activeInHierarchy)
                    tt_Des.gameObject.SetActive(true);

                if (question.activeInHierarchy)
                    question.SetActive(false);
            }
            else
            {
                // Locked entries keep whatever text and sprite they had before and only hide them,
                // leaving the placeholder visible.
                if (!question.activeInHierarchy)
                    question.SetActive(true);

                if (tt_Title.gameObject.activeInHierarchy)
                    tt_Title.gameObject.SetActive(false);

                if (iImage.gameObject.activeInHierarchy)
                    iImage.gameObject.SetActive(false);

                if (tt_Des.gameObject.activeInHierarchy)
                    tt_Des.gameObject.SetActive(false);
            }
        }
    }
}
