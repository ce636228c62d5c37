/*
 * Runs the game-over screen. Each time it is enabled, it makes the mask and the panel image
 * transparent, then fades the panel image in. Only when that fade ends are the two buttons shown
 * and their click handlers attached. Reading the archive marks the run as continued and starts
 * loading scene 1. It then loads the saved data, moves the camera to the saved position and fades
 * the mask in. The loader is allowed to switch scenes only after that fade finishes. The other
 * button returns to the "Start" scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameOverPanel : PanelBase
{
    private Image BG;
    public Image Mask;
    public Button readArchiveBtn;
    public Button backMainGameBtn;

    public float fadeTime = 1f;

    //tweener
    private Tweener myTwener;

    private void Awake()
    {
        // BG is the Image on this panel's own GameObject. Both buttons stay hidden until the fade
        // in OnEnable completes.
        BG = this.GetComponent<Image>();
        readArchiveBtn.gameObject.SetActive(false);
        backMainGameBtn.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Mask.color = new Color(Mask.color.r, Mask.color.g, Mask.color.b, 0f);
        BG.color = new Color(BG.color.r, BG.color.g, BG.color.b, 0f);
        // The buttons are shown and wired only after BG reaches full alpha, so neither can be
        // clicked mid-fade.
        BG.DOFade(1, fadeTime).OnComplete(()=> {
            readArchiveBtn.gameObject.SetActive(true);
            backMainGameBtn.gameObject.SetActive(true);
            readArchiveBtn.onClick.AddListener(ReadArchiveClick);
            backMainGameBtn.onClick.AddListener(BackMainGameClick);
        });
    }

    private void ReadArchiveClick()
    {
        GameMainData._gameStartType = GameType.ContinueGame;
        GameMainData.curReadedArchiveName = "shaodata";
        // Moving the mask to last sibling draws it above every other child, and zero alpha makes
        // its fade start from transparent.
        Mask.transform.SetAsLastSibling();
        Mask.color = new Color(Mask.color.r, Mask.color.g, Mask.color.b, 0f);
        Mask.gameObject.SetActive(true);
        BaseManager<LoadingScript>.Instance.LoadScene(1);
        BaseManager<GameDataManager>.Instance.Load();
        Camera.main.GetComponent<CameraController>().FollowHero = false;
        // Load has run first, so PosX and PosY hold the saved values, and z is kept so the
        // camera's depth is unchanged.
        Camera.main.transform.position = new Vector3(BaseManager<GameDataManager>.Instance.gameData.PosX,BaseManager<GameDataManager>.Instance.gameData.PosY,Camera.main.transform.position.z);
        Mask.DOFade(1, fadeTime).OnComplete(()=> {
            // The loader is held back until the mask fully covers the screen.
            BaseManager<LoadingScript>.Instance.canLoad = true;
        }) ;
    }

    private void BackMainGameClick()
    {
        SceneManager.LoadScene("Start");
    }
}
