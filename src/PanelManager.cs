/*
 * Opens and closes UI panels by PanelName, creating each one at most once. A panel not yet created
 * is loaded through ResourcesManager from Path and its enum member's name, instantiated as a child
 * of this manager, stored in panelDic and reused on later calls. Every open moves the panel to the
 * last sibling so it draws above the others. On start, the full-screen Mask fades out and then
 * stops catching raycasts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

// 面板管理
public class PanelManager : BaseManager<PanelManager> 
{
    //面板管理类
    
    // 面板路径
    private const string Path = "Prefabs/UI/Panel";

    // 实例对象
    private static PanelManager _manager;

    //字典存储所有面板
    Dictionary<PanelName, PanelBase> panelDic = new Dictionary<PanelName, PanelBase>();

    //整个画布的管理(画布 页面)

    public Image Mask;
    public HeroCtrlPanel heroControlPanel;

    private Tweener myTwener;

    [SerializeField]
    [Header("渐入时间")]
    private float duration =1;

    //页面显示前加到当前页面的画布下
    void Awake() {
        // Reparents itself under the first Canvas found, keeping its local layout, before opening
        // the message panel as its first child.
        Canvas canvas = GameObject.FindObjectOfType<Canvas>();
        transform.SetParent(canvas.transform,false);

        //【打开顶层页面】
        BaseManager<PanelManager>.Instance.Open(PanelName.ShowMsgPanel);
    }

    void Start() {
        // A continued game starts the background audio and fades the mask over a fixed 3 s;
        // otherwise the mask fades over duration seconds.
        if (GameMainData._gameStartType == GameType.ContinueGame) {
            AudioManager.Instance.bgmAS.Play();
            Mask.DOFade(0, 3).OnComplete(() => {
            // Once transparent, the mask no longer blocks clicks on the panels beneath it.
            Mask.raycastTarget = false;
            });
        }
        else {
            Mask.DOFade(0, duration).OnComplete(()=> {
                Mask.raycastTarget = false;
            });
        }
    }

    void Update() {
        
    }

    //指定名称打开页面
    public void Open(PanelName name) {
        //而字典为空时，会返回false
        if (panelDic.ContainsKey(name)) {
            //把页面显示在上面（后面）
            panelDic[name].transform.SetAsLastSibling();
            panelDic[name].gameObject.SetActive(true);
        }
        else {
            //打开页面
            GameObject panelPrefab = ResourcesManager.Instance.LoadPrefab(Path, System.Enum.GetName(typeof(PanelName), name));
            //加载出来和当前类是在一个父集下，自己的子集为副本
            GameObject panel = GameObject.Instantiate(panelPrefab, transform);
            //从副本上去拿脚本
            PanelBase panelBase = panel.GetComponent<PanelBase>();
            //把页面显示在上面
            panel.transform.SetAsLastSibling();
            // The new copy is active from creation, so its OnEnable runs with param still null and
            // Init is skipped.
            panelDic.Add(name, panelBase);
        }
    }

    //指定名称打开页面
    public void Open(PanelName name, object param) {
        //而字典为空时，会返回false
        if (panelDic.ContainsKey(name)) {
            //把页面显示在上面
            panelDic[name].transform.SetAsLastSibling();
            //传参数进去
            panelDic[name].param = param;
            // SetActive(true) on a panel that is already active does not run OnEnable again, so
            // the new param leads to Init only when the panel was hidden.
            panelDic[name].gameObject.SetActive(true);
        }
        else {
            //打开页面
            GameObject panelPrefab = ResourcesManager.Instance.LoadPrefab(Path, System.Enum.GetName(typeof(PanelName),name));
            //加载出来和当前类是在一个父集下，自己的子集为副本
            GameObject panel = GameObject.Instantiate(panelPrefab, transform);
            //从副本上去拿脚本
            PanelBase panelBase = panel.GetComponent<PanelBase>();
            //为了传参初始化，先禁用
            panel.SetActive(false);
            //传参数进去
            panelBase.param = param;
            //把页面显示在上面
            panel.transform.SetAsLastSibling();
            //启用
            panel.SetActive(true);

            // A new panel gets OnEnable twice: once inside Instantiate with param null, and once
            // here with param set, so Init runs once.
            panelDic.Add(name, panelBase);
        }
    }

    //开启面板并获得面板脚本
    public T OpenAndGetPanel<T>(PanelName name, object param) 
    {
        T value;

        if (panelDic.ContainsKey(name))
        {
            //把页面显示在上面
            panelDic[name].transform.SetAsLastSibling();
            //传参数进去
            panelDic[name].param = param;
            panelDic[name].gameObject.SetActive(true);
            // Both branches look T up on the panel's root object after the panel has been
            // activated.
            value = panelDic[name].gameObject.GetComponent<T>();
        }
        else
        {
            //打开页面
            GameObject panelPrefab = ResourcesManager.Instance.LoadPrefab(Path, System.Enum.GetName(typeof(PanelName), name));
            //加载出来和当前类是在一个父集下，自己的子集为副本
            GameObject panel = GameObject.Instantiate(panelPrefab, transform);
            //从副本上去拿脚本
            PanelBase panelBase = panel.GetComponent<PanelBase>();
            //为了传参初始化，先禁用
            panel.SetActive(false);
            //传参数进去
            panelBase.param = param;
            //把页面显示在上面
            panel.transform.SetAsLastSibling();
            //启用
            panel.SetActive(true);
            value = panel.GetComponent<T>();

            panelDic.Add(name, panelBase);
        }

        return value;
    }

    //开启面板（带有放大缩小动画）
    public void OpenFade(PanelName name,object param,float fadeTime=0) {
        //而字典为空时，会返回false
        if (panelDic.ContainsKey(name)) {
            //把页面显示在上面
            panelDic[name].transform.SetAsLastSibling();
            //传参数进去
            panelDic[name].param = param;
            panelDic[name].gameObject.SetActive(true);
            //动画
            Transform myOpenPanel =panelDic[name].gameObject.transform;
            // Scale starts at zero and grows to one over fadeTime; with the default of 0, the
            // panel appears at full size at once.
            myOpenPanel.localScale = Vector3.zero;
            panelDic[name].gameObject.SetActive(true);
            myOpenPanel.DOScale(Vector3.one, fadeTime);
        }
        else {
            //打开页面
            GameObject panelPrefab = ResourcesManager.Instance.LoadPrefab(Path, System.Enum.GetName(typeof(PanelName), name));
            //加载出来和当前类是在一个父集下，自己的子集为副本
            GameObject panel = GameObject.Instantiate(panelPrefab, transform);
            //从副本上去拿脚本
            PanelBase panelBase = panel.GetComponent<PanelBase>();
            //为了传参初始化，先禁用
            panel.SetActive(false);
            //传参数进去
            panelBase.param = param;
            //把页面显示在上面
            panel.transform.SetAsLastSibling();
            //启用
            panel.SetActive(true);
            Transform myOpenPanel = panel.transform;
            myOpenPanel.localScale = Vector3.zero;
            myOpenPanel.DOScale(Vector3.one, fadeTime);
            panelDic.Add(name, panelBase);
        }
    }
    
    //关闭指定名称页面
    public void Close(PanelName name) {
        //而字典为空时，会返回false
        if (panelDic.ContainsKey(name)) {
            // Names that were never opened are ignored.
            panelDic[name].gameObject.SetActive(false);
        }
    }

    //关闭指定名称页面（有缩小动画）
    public void CloseFade(PanelName name,float fadeTime=0) {
        // Unlike Close, this indexes panelDic directly, so the panel must have been opened before.
        Transform myOpenPanel =panelDic[name].gameObject.transform;
        myOpenPanel.DOScale(Vector3.zero, fadeTime).OnComplete(() => {
            myOpenPanel.gameObject.SetActive(false);
            // Scale goes back to one after hiding, so a later Open without animation shows the
            // panel at full size.
            myOpenPanel.localScale = Vector3.one;
        });
    }

    //转换到开始场景
    public void ChangeToStartScene() {
        // Listeners receive false on FADE_SOUND_ONLOAD before the start scene is loaded.
        EventCenter.Broadcast<bool>(EventType.FADE_SOUND_ONLOAD,false);
         SceneManager.LoadScene("Start");
    }
}

