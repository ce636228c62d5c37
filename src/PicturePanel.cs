/*
 * Shows a picture gallery in which child i of the scroll content unlocks only when
 * ArchiveManager.PictureList holds (ThingManager.壁画)i, and otherwise shows its Question
 * placeholder. Awake caches the list, the BigImage viewer and the description text. OnEnable
 * rebuilds every slot whenever the panel is shown, so pictures archived meanwhile appear on
 * reopening. An unlocked slot's button opens the viewer through DisplayBigImage, and clicking the
 * big image hides the viewer and description again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PicturePanel : MonoBehaviour
{
    private Transform pictureListTf;
    private Transform imageView;
    private Image bigImage;
    private Text picDis;

    private void Awake()
    {
        pictureListTf = transform.Find("ScrollView/Viewport/Content");
        imageView = transform.Find("BigImage");
        picDis = transform.Find("picDis").GetComponent<Text>();
        // The big Image is reached through the first child at three nested levels under BigImage,
        // so changing that prefab layout breaks this lookup.
        bigImage = imageView.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>();
        // 大图的点击事件
        bigImage.GetComponent<Button>().onClick.AddListener(() => {
            imageView.gameObject.SetActive(false);
            picDis.gameObject.SetActive(false);
        });
    }

    private void OnEnable()
    {
        for (int i = 0; i < pictureListTf.childCount; i++)
        {
            Transform pictureTf = pictureListTf.GetChild(i);
            Button bt_Zoom = pictureTf.GetComponent<Button>();
            Image iIcon = pictureTf.Find("Icon").GetComponent<Image>();
            GameObject go_Zoom = pictureTf.Find("_Zoom").gameObject;
            GameObject question = pictureTf.Find("Question").gameObject;

            // Slot order must follow the enum values: child 2 is unlocked only by the 壁画 value 2.
            if (ArchiveManager.PictureList.Contains((ThingManager.壁画)i))
            {
                PictureThing thing = ThingManager.Instance.GetPictureThine((ThingManager.壁画)i);

                iIcon.sprite = thing.Icon;
                if (!iIcon.gameObject.activeInHierarchy)
                    iIcon.gameObject.SetActive(true);

                if (!go_Zoom.activeInHierarchy)
                    go_Zoom.SetActive(true);

                if (question.activeInHierarchy)
                    question.SetActive(false);

                // Listeners are cleared before adding because OnEnable runs on every reopen and
                // would otherwise stack duplicate handlers on the same button.
                bt_Zoom.onClick.RemoveAllListeners();
                bt_Zoom.onClick.AddListener(() =>
                {
                    DisplayBigImage(thing.Picture, thing.PictureDis);
                });
            }
            else
            {
                if (iIcon.gameObject.activeInHierarchy)
                    iIcon.gameObject.SetActive(false);

                if (go_Zoom.activeInHierarchy)
                    go_Zoom.SetActive(false);

                if (!question.activeInHierarchy)
                    question.SetActive(true);

                // Locked slots keep their button but lose every handler, so clicks on them do
                // nothing.
                bt_Zoom.onClick.RemoveAllListeners();
            }

        }
    }

    private void DisplayBigImage(Sprite picture, string pictureDis)
    {
        imageView.gameObject.SetActive(true);
        picDis.text = pictureDis;
        picDis.gameObject.SetActive(true);

        bigImage.sprite = picture;
        // The image is resized to the sprite's own pixel size, so each picture keeps its native
        // dimensions in the viewer.
        bigImage.SetNativeSize();
    }
}
