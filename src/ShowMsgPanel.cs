/*
 * Plays a timed sequence of text messages from a FrescoTextProperty passed as the panel parameter.
 * The entries are numbered from 1, and the first fades in. After each entry's waitTime the text
 * fades out and the next entry fades in, chained through tween OnComplete and the Wait coroutine.
 * When the entry whose id equals the array length finishes, the text fades out, clears, and the
 * panel deactivates. Blank entries use zero fade time.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class ShowMsgPanel : PanelBase
{
    public Text showMsg;
    private FrescoTextProperty frescoTextProperty;
    private IEnumerator waitTextEnum;
    public float myStartAlpha;

    private void Awake()
    {
        // Stores the alpha set in the editor as the fade-in target, then hides the text and the
        // panel.
        myStartAlpha = showMsg.color.a;
        showMsg.color = new Color(showMsg.color.r, showMsg.color.g, showMsg.color.b, 0);
        gameObject.SetActive(false);
    }

    protected override void Init()
    {
        base.Init();
        if (param != null)
        {
            // The cast throws if the parameter is not a FrescoTextProperty.
            MsgFade((FrescoTextProperty)param);
        }
    }

    private void MsgFade(FrescoTextProperty textProperty)
    {
        frescoTextProperty = textProperty;
        for (int i = 0; i < frescoTextProperty.waitTexts.Length; i++)
        {
            // Numbering from 1 lets the last entry be found by id equal to Length.
            frescoTextProperty.waitTexts[i].id = i + 1;
        }
        waitTextEnum = frescoTextProperty.waitTexts.GetEnumerator();
        showMsg.color = new Color(showMsg.color.r, showMsg.color.g, showMsg.color.b, 0);
        WaitText wt = GetUnUsedNext();
        showMsg.text = wt.desMsg;
        float tempTime = 0;
        if(showMsg.text!=string.Empty)
        {
            tempTime = frescoTextProperty.fadeInTime;
        }
        showMsg.DOFade(myStartAlpha, tempTime).OnComplete(() =>
        {
            // With an empty array the blank entry has id 0, which equals Length 0, so the panel
            // hides after a zero wait.
            StartCoroutine(Wait(wt.waitTime, wt.id == frescoTextProperty.waitTexts.Length));
        });
    }

    private IEnumerator Wait(float time, bool isEnd = false)
    {
        yield return new WaitForSeconds(time);
        if (isEnd)
        {
            // For three entries, this branch runs only after entry 3's wait.
            showMsg.DOFade(0, frescoTextProperty.fadeOutTime).OnComplete(() =>
            {
                showMsg.text = string.Empty;
                gameObject.SetActive(false);
            });
        }
        else
        {
            // A blank current text is already invisible, so it is swapped at once instead of
            // faded.
            float tempTime = showMsg.text == string.Empty ? 0 : frescoTextProperty.fadeOutTime;
            showMsg.DOFade(0, tempTime).OnComplete(() =>
            {
                WaitText wt = GetUnUsedNext();
                showMsg.text = wt.desMsg;
                float tempTime2 = showMsg.text == string.Empty ? 0 : frescoTextProperty.fadeInTime;
                showMsg.DOFade(myStartAlpha, tempTime2).OnComplete(() =>
                {
                    StartCoroutine(Wait(wt.waitTime, wt.id == frescoTextProperty.waitTexts.Length));
                });
            });
        }

    }

    /// <summary>
    /// Returns the next entry and wraps to the first after the end. An empty list gives a blank
    /// entry with id 0.
    /// </summary>
    private WaitText GetUnUsedNext()     
    {
        WaitText wt = new WaitText();
        if (waitTextEnum != null)
        {
            if (waitTextEnum.MoveNext())
            {
                wt = (WaitText)waitTextEnum.Current;
            }
            else
            {
                waitTextEnum.Reset();
                if (waitTextEnum.MoveNext())
                {
                    wt = (WaitText)waitTextEnum.Current;
                }
            }
        }
        return wt;

    }
}
