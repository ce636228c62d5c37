/*
 * Sets up the main game scene: Start broadcasts the game-music event, locks the hero's controls,
 * and places hero and camera either at the intro start point for a new game or at the saved
 * position and x scale for a continued one. For a new game, FixedUpdate walks the hero right while
 * zooming the camera in, then plays a one-shot torch pickup whose DragonBones events hide the
 * scene torch and hand control back. A continued game skips this and calls ChangeToIdle at once.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainScene : MonoBehaviour
{
    [Header("人物起始位置")]
    [SerializeField]
    Transform StartPoint;
    [Header("人物结束位置")]
    [SerializeField]
    Transform EndPoint;
    [Header("镜头起始大小")]
    [SerializeField]
    float camreStartSize = 9f;
    [Header("镜头结束位置")]
    [SerializeField]
    Transform CameraEndPoint;
    [Header("镜头结束大小")]
    [SerializeField]
    float cameraEndSize = 5.4f;
    [Header("移动速度")]
    [SerializeField]
    float moveSpeed = 2f;
    [Header("火把")]
    [SerializeField]
    Transform Firebrand;
    [Header("输入控制UI")]
    [SerializeField]
    GameObject inputPanel;

    //是否正在播放开场动画
    bool startAnim = true;
    //是否初始化完成
    bool init;

    private void Start()
    {
        //播放游戏场景的背景音乐
        EventCenter.Broadcast(EventType.AUDIO_CHANGE_TO_GAME_BGM);

        //初始化主角
        Hero.Instance.CanMove = Hero.Instance.CanJump = Hero.Instance.CanAttack = false;

        if (GameMainData._gameStartType == GameType.StartNewGame)
        {
            Hero.Instance.transform.position = StartPoint.position;
            Camera.main.orthographicSize = camreStartSize;
            init = false;
            inputPanel.SetActive(false);
            Firebrand.gameObject.SetActive(true);
        }
        else
        {
            Hero.Instance.transform.position = BaseManager<GameDataManager>.Instance.gameData.GetPos;
            Vector3 scale = Hero.Instance.transform.localScale;
            // Only the x scale is restored from the save; y and z keep their current values.
            Hero.Instance.transform.localScale = new Vector3(BaseManager<GameDataManager>.Instance.gameData.ScaleX, scale.y, scale.z);
            init = true;
            ChangeToIdle();
            Camera.main.orthographicSize = cameraEndSize;
            inputPanel.SetActive(true);
            Firebrand.gameObject.SetActive(false);
        }
        Camera.main.transform.position = new Vector3(Hero.Instance.transform.position.x, Hero.Instance.transform.position.y, Camera.main.transform.position.z);

        GameMainData.heroDead = false;

        Camera.main.GetComponent<CameraController>().FollowHero = true;
    }

    private void FixedUpdate()
    {
        // init is false only for a new game, so the walk clip starts once on the first physics
        // tick; continued games set init in Start and skip it.
        if (!init)
        {
            AnimFSM.Instance.DBAnimComponent.animation.Play("walk-null");
            init = true;
        }

        if (GameMainData._gameStartType == GameType.StartNewGame)
        {
            if (startAnim)
            {
                //镜头的移动
                if (Camera.main.orthographicSize > cameraEndSize)
                {
                    // The zoom follows the hero from StartPoint to CameraEndPoint: with sizes 9
                    // and 5.4, StartPoint.x 0 and CameraEndPoint.x 10, a hero at x 5 gives 5.4 +
                    // 0.5 × 3.6 = 7.2; once the size falls to 5.4 or below, updates stop.
                    Camera.main.orthographicSize = cameraEndSize + (CameraEndPoint.position.x - Hero.Instance.transform.position.x) / (CameraEndPoint.position.x - StartPoint.position.x) * (camreStartSize - cameraEndSize);
                }

                // Arrival means a squared distance under 0.01, so within 0.1 units of EndPoint; at
                // moveSpeed 2 and a 0.02 s fixed step, the hero moves 0.04 units per tick.
                if (Vector3.SqrMagnitude(Hero.Instance.transform.position - EndPoint.position) < 0.01)
                {
                    startAnim = false;
                    AnimFSM.Instance.DBAnimComponent.animation.Play("get_fire", 1);
                    AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.FRAME_EVENT, OnGetFirebrand);
                    AnimFSM.Instance.DBAnimComponent.AddDBEventListener(EventObject.COMPLETE, ChangeToIdle);
                }
                else
                {
                    Hero.Instance.CanMove = Hero.Instance.CanJump = Hero.Instance.CanAttack = false;
                    Hero.Instance.RigidBody.MovePosition(Hero.Instance.RigidBody.position + Vector2.right * moveSpeed * Time.fixedDeltaTime);
                }
            }
        }
    }

    /// <summary>
    /// 骨骼动画事件帧监听接口
    /// </summary>
    /// <param name="type"></param>
    /// <param name="eventObject"></param>
    private void OnGetFirebrand(string type, EventObject eventObject)
    {
        AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.FRAME_EVENT, OnGetFirebrand);
        // The listener is removed on the first frame event of any name, and the scene torch is
        // hidden only if that event is named get.
        if (eventObject.name == "get")
        {
            Firebrand.gameObject.SetActive(false);
        }
    }

    private void ChangeToIdle(string type, EventObject eventObject)
    {
        // Unsubscribes so the handoff runs once, then repeats the parameterless overload's steps:
        // attach Firebrand, fade into idle_fire over 0.2 s, unlock movement, jump and attack, and
        // show the input panel.
        AnimFSM.Instance.DBAnimComponent.RemoveDBEventListener(EventObject.COMPLETE, ChangeToIdle);
        Hero.Instance.gameObject.AddComponent<Firebrand>();
        Hero.Instance.AddFirebrandEffect();
        AnimFSM.Instance.DBAnimComponent.animation.FadeIn("idle_fire", 0.2f, 0, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        Hero.Instance.CanMove = Hero.Instance.CanJump = Hero.Instance.CanAttack = true;

        inputPanel.SetActive(true);
        inputPanel.GetComponent<HeroCtrlPanel>().FadeStartBtns(1f, 3f);
    }

    private void ChangeToIdle()
    {
        Hero.Instance.gameObject.AddComponent<Firebrand>();
        Hero.Instance.AddFirebrandEffect();
        AnimFSM.Instance.DBAnimComponent.animation.FadeIn("idle_fire", 0.2f, 0, 0, null, AnimationFadeOutMode.SameLayerAndGroup);
        Hero.Instance.CanMove = Hero.Instance.CanJump = Hero.Instance.CanAttack = true;

        inputPanel.SetActive(true);
        inputPanel.GetComponent<HeroCtrlPanel>().FadeStartBtns(1f, 3f);
    }
}
