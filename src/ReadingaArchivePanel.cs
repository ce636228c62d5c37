/*
 * Lists saved archives as buttons and starts a continued game from the one clicked. Awake makes
 * one button per file returned by GameDataManager and wires the back button to restore the start
 * panel. A click records the archive name and ContinueGame in GameMainData. It then loads scene 1
 * at once or, if a start panel is set, only after its mask fades in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ReadingaArchivePanel : PanelBase
{
    public GameObject saveArchivePrefab;
    public Transform saveArchiveParent;
    public Button backMainBtn;
    public GameStartPanel startpanel;
    private void Awake()
    {
        backMainBtn = transform.Find("back").GetComponent<Button>();
        string[] files = BaseManager<GameDataManager>.Instance.GetAllFiles();
        foreach (string name in files)
        {
            // Keeps the text before the first dot, so "save1.json" becomes "save1" and "a.b.c"
            // becomes "a".
            string[] names=name.Split('.');
            CreateNewArchive(names[0]);
        }
        backMainBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            startpanel.gameObject.SetActive(true);
            startpanel.gameStartBtn.gameObject.SetActive(true);
            startpanel.gameContinueBtn.gameObject.SetActive(true);           
        });
    }
    public void CreateNewArchive(string archiveName)
    {
        // Passing false keeps the prefab's local layout under the parent.
        GameObject temp = Instantiate(saveArchivePrefab, saveArchiveParent, false);
        temp.name = archiveName;
        temp.transform.GetChild(0).GetComponent<Text>().text = archiveName;
        temp.GetComponent<Button>().onClick.AddListener(()=> {
            GameMainData._gameStartType = GameType.ContinueGame;
            GameMainData.curReadedArchiveName = archiveName;
            gameObject.SetActive(false);
            if(startpanel==null)
            {
                BaseManager<LoadingScript>.Instance.LoadScene(1);
                // Setting canLoad right after LoadScene lets LoadingScript activate the scene as
                // soon as its counter reaches 100.
                BaseManager<LoadingScript>.Instance.canLoad = true;
            }
            else
            {
                startpanel.gameObject.SetActive(true);
                // The mask fades to fully opaque before loading starts.
                startpanel.Mask.DOFade(1, startpanel.maskDuration)
                    .OnComplete(() =>
                    {
                        BaseManager<LoadingScript>.Instance.LoadScene(1);
                        BaseManager<LoadingScript>.Instance.canLoad = true;
                    });
            }          
        });
    }
}
