/*
 * Turns on-screen touch buttons into input flags on inputCtrller and manages the hint buttons
 * beside them. Start wires the control buttons, and Awake wires the pause button and subscribes to
 * the hero and bubble events that OnDestroy removes. Bubble events choose which of the attack,
 * interaction and get buttons is shown, and they keep one looping pulse in myTweener. canShow, set
 * by VisibleControlBtns, decides whether OnBubbleHide brings the attack button back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HeroCtrlPanel : PanelBase {
    public InputController inputCtrller;
    public InteractionManager interactionMgr;
    public GetManager getMgr;

    public Button leftBtn;      //向左键 
    public Button rightBtn;     //向右键
    public Button jumpBtn;      //跳跃键
    public Button aBtn;          //攻击或交流键
    public Button fBtn;          //交互键（箱子交互）
    public Button xBtn;          //获取键（手感应图标按键）
    public Button pasueBtn;     //开始暂停键

    public Text tipText;

    public HurtEffect hurtEffect;

    /// <summary>
    /// Holds the single looping button pulse; each bubble handler kills it before starting a new
    /// one or dropping it.
    /// </summary>
    private Tweener myTweener;
    private Tweener textTweener;

    public float tipFadeSpeed = 1;
    /// <summary>
    /// Target scale of the hint pulse; with the defaults a button grows from its current scale to
    /// 1.3 in 1 s and shrinks back in the next 1 s.
    /// </summary>
    public float fadeScale = 1.3f;
    public float scaleFadeDuration =1f;

    private bool isLeftEnter;
    private bool isRightEnter;
    /// <summary>
    /// Shared by both move buttons, so a finger held down and slid from one button to the other
    /// keeps moving in the new direction.
    /// </summary>
    public bool isMoveDown;

    /// <summary>
    /// Last value given to VisibleControlBtns; OnBubbleHide shows the attack button again only when
    /// this is true.
    /// </summary>
    private bool canShow;
    
    void Start() {
        aBtn.gameObject.SetActive(true);
        xBtn.gameObject.SetActive(false);
        fBtn.gameObject.SetActive(false);

        #region 监听按钮事件
        //监听向左按键 
        EventTriggerListener.Get(leftBtn.gameObject).onDown += (go) => {
            // The axis is set here only if onEnter has already marked the pointer as over this
            // button; otherwise the later onEnter applies it, because isMoveDown is already true.
            isMoveDown = true;
            if (isLeftEnter) {
                inputCtrller.XAxis = -1.0f;
            }
        };

        EventTriggerListener.Get(leftBtn.gameObject).onUp += (go) => {
            isMoveDown = false;
            inputCtrller.XAxis = 0.0f;
        };

        EventTriggerListener.Get(leftBtn.gameObject).onEnter += (go) => {
            isLeftEnter = true;
            //当离开右键进入左键后,是按下状态,激活左键控制
            if (isMoveDown) {
                inputCtrller.XAxis = -1.0f;
            }
        };

        EventTriggerListener.Get(leftBtn.gameObject).onExit += (go) => {
            // Leaving the button stops movement even while it is pressed, and entering the other
            // button restarts it; for example, sliding from left to right gives XAxis -1, then 0,
            // then 1.
            isLeftEnter = false;
            inputCtrller.XAxis = 0.0f;
        };
        //-------------------------------

        //监听向右按键 
        EventTriggerListener.Get(rightBtn.gameObject).onDown += (go) => {
            isMoveDown = true;
            if (isRightEnter) {
                inputCtrller.XAxis = 1.0f;
            }
        };

        EventTriggerListener.Get(rightBtn.gameObject).onUp += (go) => {
            isMoveDown = false;
            inputCtrller.XAxis = 0.0f;
        };

        EventTriggerListener.Get(rightBtn.gameObject).onEnter += (go) => {
            isRightEnter = true;
            //当离开左键进入右键后,是按下状态,激活右键控制
            if (isMoveDown) {
                inputCtrller.XAxis = 1.0f;
            }
        };

        EventTriggerListener.Get(rightBtn.gameObject).onExit += (go) => {
            isRightEnter = false;
            inputCtrller.XAxis = 0.0f;
        };//-------------------------------


        //-----------跳跃键------------
        EventTriggerListener.Get(jumpBtn.gameObject).onDown += (go) => {
            inputCtrller.Jump = true;
        };

        EventTriggerListener.Get(jumpBtn.gameObject).onUp += (go) => {
            inputCtrller.Jump = false;
        };


        //------------>攻击键/交流键------------
        EventTriggerListener.Get(aBtn.gameObject).onDown += (go) => {
            // This panel only sets Attack, Interaction and Get to true on press; nothing in this
            // file sets them back to false.
            inputCtrller.Attack = true;

        };

        //-----------交互键------------
        EventTriggerListener.Get(fBtn.gameObject).onDown += (go) => {
            inputCtrller.Interaction = true;
        };

        //-----------抓取键------------
        EventTriggerListener.Get(xBtn.gameObject).onDown += (go) => {
            inputCtrller.Get = true;
        };


        #endregion
    }

    void Awake() {
        // Opening the option panel freezes game time; the OptionPanel continue button sets
        // Time.timeScale back to 1.
        EventTriggerListener.Get(pasueBtn.gameObject).onClick += (go) => {

            BaseManager<PanelManager>.Instance.Open(PanelName.OptionPanel);
            Time.timeScale = 0;
        };

        //增加事件监听
        EventCenter.AddListener(EventType.HERO_HURT, OnHeroHurt);
        // Subscribed in Awake and unsubscribed in OnDestroy with the same method groups, so the
        // event center stops calling this panel once it is destroyed.
        EventCenter.AddListener(EventType.HERO_RECOVERY_HP, OnHeroRecoveryHP);
        EventCenter.AddListener(EventType.BUBBLE_DISPLAY_FIRE,OnBubbleDiplayFire);
        EventCenter.AddListener(EventType.BUBBLE_DISPLAY_HAND,OnBubbleDisplayHand);
        EventCenter.AddListener(EventType.BUBBLE_HIDE, OnBubbleHide);
       
    }



    void OnDestroy() {
        //移除事件监听
        EventCenter.RemoveListener(EventType.HERO_HURT, OnHeroHurt);
        EventCenter.RemoveListener(EventType.HERO_RECOVERY_HP, OnHeroRecoveryHP);
        EventCenter.RemoveListener(EventType.BUBBLE_DISPLAY_FIRE, OnBubbleDiplayFire);
        EventCenter.RemoveListener(EventType.BUBBLE_DISPLAY_HAND, OnBubbleDisplayHand);
        EventCenter.RemoveListener(EventType.BUBBLE_HIDE, OnBubbleHide);

        DOTween.Kill(myTweener);
        DOTween.Kill(textTweener);
    }

    void OnHeroRecoveryHP() {
        hurtEffect.Stop();
    }

    /// <summary>
    /// Activating the overlay runs HurtEffect.OnEnable, which starts its looping alpha pulse.
    /// </summary>
    void OnHeroHurt() {
        //开关效果
        hurtEffect.gameObject.SetActive(true);
    }

    void OnBubbleDiplayFire() {
        // Destroyed Unity buttons compare equal to null, so the handler does nothing once any of
        // the three is gone.
        if (aBtn != null && xBtn != null && fBtn != null) {
            xBtn.gameObject.SetActive(false);
            if (myTweener != null)
                myTweener.Kill();
            // Until the first bubble has been shown, the attack button pulses; after that, the
            // interaction button is shown and pulses instead.
            if (!GameMainData.areadyShowedFirstBubble) {
                aBtn.gameObject.SetActive(true);
                fBtn.gameObject.SetActive(false);
                 // The pulse loops forever (-1) between normal size and fadeScale; it runs until
                 // OnBubbleHide or the next hint kills myTweener.
                 myTweener = aBtn.image.transform.DOScale(fadeScale, scaleFadeDuration).SetLoops(-1,LoopType.Yoyo); 
            }
            else {
                aBtn.gameObject.SetActive(false);
                fBtn.gameObject.SetActive(true);
                 myTweener = fBtn.image.transform.DOScale(fadeScale,scaleFadeDuration).SetLoops(-1,LoopType.Yoyo);
            }
        }
    }

    void OnBubbleDisplayHand() {
        if (aBtn != null && xBtn != null && fBtn != null) {
            fBtn.gameObject.SetActive(false);
            aBtn.gameObject.SetActive(false);
            xBtn.gameObject.SetActive(true);

            // The previous pulse is killed before myTweener is overwritten, so only one button pulses.
            if (myTweener != null)
                myTweener.Kill();
            myTweener = xBtn.image.transform.DOScale(fadeScale,scaleFadeDuration).SetLoops(-1,LoopType.Yoyo);
        }
    }


    public void ShowTipFade(string tipMsg, bool isShow) {
        if(tipText==null){
            return;
        }
        // The text is replaced even when the method returns early below, so a tip that is already
        // visible switches to the new message without restarting its blink.
        tipText.text = tipMsg;
        if (isShow) {
            // When the tip is already shown, returning here keeps a second looping fade from
            // starting on top of the first.
            if (tipText.gameObject.activeInHierarchy) {
                return;
            }
            tipText.gameObject.SetActive(true);
            textTweener =tipText.DOFade(0f, tipFadeSpeed).SetLoops(-1,LoopType.Yoyo);
            
        }else{
            
            if(textTweener!=null)
                textTweener.Kill();
            // Alpha is snapped back to 1 in zero time before hiding, so the next show starts its
            // blink fully opaque.
            tipText.DOFade(1f,0f).OnComplete(()=>{
                tipText.gameObject.SetActive(false);
            });
            
        }
    }

    void OnBubbleHide() {
        if (aBtn != null && fBtn != null && xBtn != null) {
            if (myTweener != null)
                myTweener.Kill();
            // The first active button in the order interaction, attack, get is the one reset; if
            // none of them is active, visibility stays as it is.
            if (fBtn.gameObject.activeInHierarchy) {
                // Killing the pulse leaves the button at whatever size it had reached, so the
                // scale is reset to 1 at once before the visibility change.
                fBtn.image.transform.DOScale(1f, 0f).OnComplete(() => {
                    fBtn.gameObject.SetActive(false);
                    xBtn.gameObject.SetActive(false);
                    if (!canShow) {
                        aBtn.gameObject.SetActive(false);
                    }
                    else {
                        aBtn.gameObject.SetActive(true);
                    }
                });
            }
            else if (aBtn.gameObject.activeInHierarchy) {
                aBtn.image.transform.DOScale(1, 0f).OnComplete(() => {
                    fBtn.gameObject.SetActive(false);
                    xBtn.gameObject.SetActive(false);
                    if (!canShow) {
                        aBtn.gameObject.SetActive(false);
                    }
                    else {
                        aBtn.gameObject.SetActive(true);
                    }
                });
                
            }
            else if (xBtn.gameObject.activeInHierarchy) {
                xBtn.image.transform.DOScale(1, 0f).OnComplete(()=> {
                    fBtn.gameObject.SetActive(false);
                    xBtn.gameObject.SetActive(false);
                    if (!canShow) {
                        aBtn.gameObject.SetActive(false);
                    }
                    else {
                        aBtn.gameObject.SetActive(true);
                    }
                });
            }
        }
    }


    /// <summary>
    /// Makes the control buttons visible, then fades all seven button images to endValue; for
    /// example, endValue 1 and fadeTime 2 bring each image from its current alpha to opaque in 2 s.
    /// </summary>
    public void FadeStartBtns(float endValue,float fadeTime){
        VisibleControlBtns(true);
        leftBtn.image.DOFade(endValue,fadeTime);
        rightBtn.image.DOFade(endValue, fadeTime);
        jumpBtn.image.DOFade(endValue, fadeTime);
        aBtn.image.DOFade(endValue, fadeTime);
        fBtn.image.DOFade(endValue,fadeTime);
        xBtn.image.DOFade(endValue, fadeTime);
        pasueBtn.image.DOFade(endValue, fadeTime);


    }

    /// <summary>
    /// Toggles movement, jump, attack and pause; the interaction and get buttons are left as they
    /// are for the bubble handlers to manage.
    /// </summary>
    public void VisibleControlBtns(bool isAct){
        canShow = isAct;
        leftBtn.gameObject.SetActive(isAct);
        rightBtn.gameObject.SetActive(isAct);
        jumpBtn.gameObject.SetActive(isAct);
        aBtn.gameObject.SetActive(isAct);
        pasueBtn.gameObject.SetActive(isAct);
    }
}
