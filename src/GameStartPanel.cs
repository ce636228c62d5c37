/*
 * Drives the start menu. Awake fades the logo image in, then reveals both buttons and fades in
 * their labels. The continue button is enabled only if GetAllFiles returns at least one file.
 * Starting a new game clears the room dictionary, hides the buttons and fades the labels out while
 * the mask fades in, then loads "Main". Continuing hides this panel. With exactly one file it
 * loads "Main" directly, otherwise it opens the archive selection panel. Both paths first set the
 * game type and broadcast FADE_SOUND_ONLOAD with false.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameStartPanel : PanelBase
{
    public Button gameStartBtn;
    public Button gameContinueBtn;
    public Image Mask;
    [Header("logo淡出时间")]
    [SerializeField]private float logoDuration;
    [Header("mask入时间")]
    [SerializeField]public float maskDuration;
    private Tweener tweener;
    public ReadingaArchivePanel readingArchivePanel;

    private void Awake()
    {
        // DOTween's default tweens run on scaled time, so a timeScale left at 0 would stop the
        // logo fade from advancing.
        Time.timeScale = 1;
        Util.AddScaleEffect(gameStartBtn);
        this.GetComponent<Image>().DOFade(1,logoDuration).OnComplete(()=> {
            gameStartBtn.gameObject.SetActive(true);
            gameContinueBtn.gameObject.SetActive(true);
            // The file count is checked once, when the logo fade ends. With zero files the
            // continue button is disabled and gets no scale effect.
            if (BaseManager<GameDataManager>.Instance.GetAllFiles().Length==0)
            {
                gameContinueBtn.interactable = false;
            }else
            {
                gameContinueBtn.interactable = true;
                Util.AddScaleEffect(gameContinueBtn);
            }

            // Each button's label is the Text on its first child, faded to full alpha over one
            // second.
            Text logoText1 = gameStartBtn.transform.GetChild(0).GetComponent<Text>();
            Text logoText2 = gameContinueBtn.transform.GetChild(0).GetComponent<Text>();
            logoText1.DOFade(1,1f);
            logoText2.DOFade(1,1f);
        });
        gameStartBtn.onClick.AddListener(StartGameBtn);
        gameContinueBtn.onClick.AddListener(ContinueGameBtn);
    }

    private void StartGameBtn()
    {
        GameMainData._gameStartType = GameType.StartNewGame;
        EventCenter.Broadcast(EventType.FADE_SOUND_ONLOAD, false);
        RoomConfig.ClearMyDict();
        gameStartBtn.gameObject.SetActive(false);
        gameContinueBtn.gameObject.SetActive(false);
        Text logoText1 = gameStartBtn.transform.GetChild(0).GetComponent<Text>();
        Text logoText2 = gameContinueBtn.transform.GetChild(0).GetComponent<Text>();
        logoText1.DOFade(0, maskDuration);
        logoText2.DOFade(0, maskDuration);
        // The label fade-out and the mask fade-in share maskDuration, and "Main" loads only once
        // the mask is opaque.
        Mask.DOFade(1, maskDuration).OnComplete(()=> SceneManager.LoadScene("Main"));
    }

    private void ContinueGameBtn()
    {
        GameMainData._gameStartType = GameType.ContinueGame;
        EventCenter.Broadcast(EventType.FADE_SOUND_ONLOAD, false);
        gameStartBtn.gameObject.SetActive(false);
        gameContinueBtn.gameObject.SetActive(false);
        gameObject.SetActive(false);
        // With exactly one file the fixed archive name is used and the selection step is skipped.
        // With two or more the player picks one in the archive panel.
        if (BaseManager<GameDataManager>.Instance.GetAllFiles().Length==1)
        {
            GameMainData.curReadedArchiveName = "shaodata";
            SceneManager.LoadScene("Main");
        }
        else
        {
            readingArchivePanel.gameObject.SetActive(true);
        }
        
    }

    private void Start()
    {

    }
}
