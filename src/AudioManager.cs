/*
 * Plays the game's background music and sound effects from one object that survives scene loads,
 * using three AudioSources: one for looping BGM, one for overlapping one-shot effects, and one for
 * a looping effect. Instance finds or spawns the object on demand, and Awake keeps only the first
 * copy and restores saved volumes from PlayerPrefs. Start configures the sources, then subscribes
 * handlers to EventCenter events and to DragonBones animation sound events. DragonBones events
 * pick clips by event name. OnDestroy removes every one of those subscriptions, and SaveVolume
 * persists the volume setters' values for the next Awake.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

/// <summary>
/// 音频管理类
/// </summary>
public class AudioManager : MonoBehaviour
{
    #region 数据

    /// <summary>
    /// Clips are assigned in the Inspector; each one is played only by the handler or DragonBones
    /// event name that refers to it below.
    /// </summary>
    [Header("英雄左脚")]
    [SerializeField]
    AudioClip heroLeftStep;
    [Header("英雄右脚")]
    [SerializeField]
    AudioClip heroRightStep;
    [Header("英雄落地")]
    [SerializeField]
    AudioClip heroLand;
    [Header("英雄攻击")]
    [SerializeField]
    AudioClip heroAttack;
    [Header("英雄受伤")]
    [SerializeField]
    AudioClip heroHurt;
    [Header("英雄虚弱")]
    [SerializeField]
    AudioClip heroWounded;
    [Header("英雄死亡")]
    [SerializeField]
    AudioClip heroDead;
    [Header("藤蔓燃烧")]
    [SerializeField]
    AudioClip vinesBurn;
    [Header("点燃火炬")]
    [SerializeField]
    AudioClip torchOn;
    [Header("蝙蝠被唤醒")]
    [SerializeField]
    AudioClip batWakeUp;
    [Header("蝙蝠死亡")]
    [SerializeField]
    AudioClip batDead;
    [Header("藤蔓怪出生")]
    [SerializeField]
    AudioClip entBurn;
    [Header("藤蔓怪死亡")]
    [SerializeField]
    AudioClip entDead;
    [Header("拾取物品音效")]
    [SerializeField]
    AudioClip getItem;
    [Header("拾取能量音效")]
    [SerializeField]
    AudioClip getEngery;
    [Header("触发电梯")]
    [SerializeField]
    AudioClip elevator;
    [Header("触发自动门")]
    [SerializeField]
    AudioClip door;
    [Header("按钮点击")]
    [SerializeField]
    AudioClip buttonClick;
    [Header("按钮错误操作")]
    [SerializeField]
    AudioClip buttonWrong;
    [Header("启动场景BGM")]
    [SerializeField]
    AudioClip startBGM;
    [Header("游戏场景BGM")]
    [SerializeField]
    AudioClip gameBGM;
    [Header("游戏结束")]
    [SerializeField]
    AudioClip gameOver;

    public AudioSource bgmAS;//BGM播放器
    AudioSource effectAS;    //点击音效-播放器
    AudioSource loopEffectAS;//循环音效-播放器
   
    float curBgVolume;
	public static AudioManager _instance;
    /// <summary>
    /// Resolves lazily: it uses the cached instance, then any AudioManager in the scene, and
    /// otherwise instantiates the prefab loaded from Prefabs/GameManager/AudioManager. The new
    /// object's Awake also assigns _instance during Instantiate.
    /// </summary>
    public static AudioManager Instance {
        get {
            if (_instance == null)
            { 
                    _instance = FindObjectOfType<AudioManager>(); //查找管理器中是否存在
            }
            if (_instance == null)
            {
                GameObject go = ResourcesManager.Instance.LoadPrefab("Prefabs/GameManager", "AudioManager");
                GameObject newobj = Instantiate(go);
                _instance = newobj.GetComponent<AudioManager>(); // 如果没有找到，则实例化预制体，返回组件
            }
            return _instance;
        }
    }


    /// <summary>
    /// This is the fade duration in seconds handed to DOFade. Being an int, a fade can only last a
    /// whole number of seconds, e.g. 2.
    /// </summary>
    public int volumeChangeTime;
    /// <summary>
    /// Both volumes use the AudioSource 0–1 range. Awake replaces these Inspector defaults with the
    /// PlayerPrefs values.
    /// </summary>
    public float effectVolume = 1f;
    public float musicVolume = 1f;
    
    #endregion

	#region 过渡场景时变换bgm
	/// <summary>
	/// 过渡场景时变换bgm
	/// </summary>
	/// <param name="isBigger">是否是变大的情况</param>
	void ChangeSoundOnLoad(bool isBigger)//传true代表变大，传false代表变小
	{
		// Fades up to the player's musicVolume, or down to 0, over volumeChangeTime seconds.
		if (isBigger)
		{
			bgmAS.DOFade(musicVolume, volumeChangeTime);
		}
        else
		{
			// Fading to 0 leaves the clip playing silently. ChangeToStartBGM later fades it back
			// up to musicVolume.
			bgmAS.DOFade(0, volumeChangeTime);
		}
	}

    #endregion

    #region 调节音量大小

    /// <summary>
    /// Changes the live BGM source and the stored value together; nothing is persisted until
    /// SaveVolume runs.
    /// </summary>
    public void SetMusicVolume(float value)
    {
        bgmAS.volume = musicVolume = value;
    }
    /// <summary>
    /// The one-shot and looping effect sources share a single volume. Both sources are created in
    /// Awake, so this must not be called before Awake.
    /// </summary>
    public void SetEffectVolume(float value)
    {
        loopEffectAS.volume = effectAS.volume = effectVolume = value;
    }

    //调节完成后，保存现在音量
    public void SaveVolume()
    {
        // These keys must match the ones Awake reads, or saved volumes are ignored on the next
        // launch.
        PlayerPrefs.SetFloat("musicVolume", musicVolume);
        PlayerPrefs.SetFloat("effectVolume", effectVolume);
    }

    #endregion

    /// <summary>
    /// Awake runs before any Start, so singleton selection and source creation happen here for
    /// callers that need them early.
    /// </summary>
    public void Awake()
    {
        // 已有一个管理器时，新来的销毁自己
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // The first instance claims the singleton, and DontDestroyOnLoad keeps its music playing
        // through scene changes.
        _instance = this;
        DontDestroyOnLoad(gameObject);

        //设置进来时的背景音乐开关在配置
        musicVolume = PlayerPrefs.HasKey("musicVolume") ? PlayerPrefs.GetFloat("musicVolume") : 1;
        // A missing key falls back to 1, so a first launch plays at full volume until SaveVolume
        // stores a value.
        effectVolume = PlayerPrefs.HasKey("effectVolume") ? PlayerPrefs.GetFloat("effectVolume") : 1;

        //背景音乐播放
        bgmAS = gameObject.AddComponent<AudioSource>();
        // Creating the sources in Awake lets the volume setters and the fade handler work as soon
        // as Awake has run, before Start.
        effectAS = gameObject.AddComponent<AudioSource>();
        loopEffectAS = gameObject.AddComponent<AudioSource>();

        // 接受过场景的事件
        EventCenter.AddListener<bool>(EventType.FADE_SOUND_ONLOAD, ChangeSoundOnLoad);
    }

    /// <summary>
    /// Configures the sources, starts the start-scene BGM, and registers the event handlers.
    /// Because registration happens here, events raised before this object's Start are not heard.
    /// </summary>
    void Start()
    {
        //设置音量
        curBgVolume = musicVolume;

        //设置bgm
        bgmAS.clip = startBGM;
        bgmAS.volume = musicVolume;
        bgmAS.loop = true;
        bgmAS.Play();

        //效果音播放器
        effectAS.volume = effectVolume;
        effectAS.playOnAwake = false;

        //循环音效播放器
        loopEffectAS.volume = effectVolume;
        loopEffectAS.playOnAwake = false;
        // Only loopEffectAS loops; effectAS plays overlapping one-shots.
        loopEffectAS.loop = true;

        // 接受DB的回调
        UnityFactory.factory.soundEventManager.AddDBEventListener("soundEvent", OnSoundEventHandler);

        //添加主角落地音效事件注册
        EventCenter.AddListener(EventType.AUDIO_HERO_LAND, PlayHeroLandSound);
        //播放藤蔓燃烧音效
        EventCenter.AddListener(EventType.AUDIO_VINES_BURN, PlayVinesBurnSound);

        // 修改BGMAudioSource剪辑为开始场景bgm
        EventCenter.AddListener(EventType.AUDIO_CHANGE_TO_START_BGM, ChangeToStartBGM);
        // 修改BGMAudioSource剪辑为游戏场景bgm
        EventCenter.AddListener(EventType.AUDIO_CHANGE_TO_GAME_BGM, ChangeToGameBGM);

        // 播放按钮点击
        EventCenter.AddListener(EventType.AUDIO_BUTTON_CLICK, PlayButtonClick);

        // 播放触发电梯音效
        EventCenter.AddListener(EventType.AUDIO_ELEVATOR_PLAY, PlayElevatorSound);
        // 停止电梯音效
        EventCenter.AddListener(EventType.AUDIO_ELEVATOR_STOP, StopElevatorSound);

        //播放自动门音效
        EventCenter.AddListener(EventType.AUDIO_AUTODOOR_PLAY, PlayDoorSound);

        //播放收集触控源音效
        EventCenter.AddListener(EventType.AUDIO_ENGERY_GET, PlayGetEngerySound);

        //播放藤蔓怪死亡音效
        EventCenter.AddListener(EventType.AUDIO_ENTS_DEAD, PlayEntDeadSound);

        //播放获得道具音效
        EventCenter.AddListener(EventType.AUDIO_GET_ITEM, PlayGetItemSound);

        //播放游戏结束音效
        EventCenter.AddListener(EventType.AUDIO_GAME_OVER, PlayGameOverSound);
    }

    /// <summary>
    /// Unregisters each delegate added in Awake and Start, so EventCenter and DragonBones keep no
    /// handlers pointing at a destroyed object.
    /// </summary>
    public void OnDestroy()
    {
        DragonBones.UnityFactory.factory.soundEventManager.RemoveDBEventListener("soundEvent", OnSoundEventHandler);
        EventCenter.RemoveListener(EventType.AUDIO_HERO_LAND, PlayHeroLandSound);
        EventCenter.RemoveListener(EventType.AUDIO_VINES_BURN, PlayVinesBurnSound);
        EventCenter.RemoveListener(EventType.AUDIO_CHANGE_TO_START_BGM, ChangeToStartBGM);
        EventCenter.RemoveListener(EventType.AUDIO_CHANGE_TO_GAME_BGM, ChangeToGameBGM);
        EventCenter.RemoveListener(EventType.AUDIO_BUTTON_CLICK, PlayButtonClick);
        EventCenter.RemoveListener(EventType.AUDIO_ELEVATOR_PLAY, PlayElevatorSound);
        EventCenter.RemoveListener(EventType.AUDIO_ELEVATOR_STOP, StopElevatorSound);
        EventCenter.RemoveListener(EventType.AUDIO_AUTODOOR_PLAY, PlayDoorSound);
        EventCenter.RemoveListener(EventType.AUDIO_ENGERY_GET, PlayGetEngerySound);
        EventCenter.RemoveListener(EventType.AUDIO_ENTS_DEAD, PlayEntDeadSound);
        EventCenter.RemoveListener(EventType.AUDIO_GET_ITEM, PlayGetItemSound);
        EventCenter.RemoveListener(EventType.AUDIO_GAME_OVER, PlayGameOverSound);
        EventCenter.RemoveListener<bool>(EventType.FADE_SOUND_ONLOAD, ChangeSoundOnLoad);
    }



    /// <summary>
    /// Loading a different clip stops whatever loop was playing first. If the elevator clip is
    /// already loaded, it is played only when not already playing, so repeated play events don't
    /// restart a running loop. The volume is re-read from effectVolume each time.
    /// </summary>
    void PlayElevatorSound()
    {
        if (loopEffectAS.clip != elevator)
        {
            if (loopEffectAS.isPlaying) loopEffectAS.Stop();
            loopEffectAS.clip = elevator;
            loopEffectAS.volume = effectVolume;
            loopEffectAS.Play();
        }
        else
        {
            if (!loopEffectAS.isPlaying)
            {
                loopEffectAS.volume = effectVolume;
                loopEffectAS.Play();
            }
        }
    }
    /// <summary>
    /// Pauses rather than stops, and only when the loop source holds the elevator clip, so any
    /// other looping clip is left running.
    /// </summary>
    void StopElevatorSound()
    {
        if (loopEffectAS.clip == elevator)
        {
            loopEffectAS.Pause();
        }
    }

    /// <summary>
    /// PlayOneShot lets several effects overlap on the single effectAS without cutting each other
    /// off.
    /// </summary>
    void PlayGetItemSound()
    {
        effectAS.PlayOneShot(getItem, effectVolume);
    }
    void PlayGameOverSound()
    {
        // The BGM stays stopped until a change handler loads a different clip; a change to the
        // clip that is already loaded does not play it again.
        bgmAS.Stop();
        effectAS.PlayOneShot(gameOver, effectVolume);
    }

    void PlayDoorSound()
    {
        effectAS.PlayOneShot(door, effectVolume);
    }
    void PlayButtonClick()
    {
        effectAS.PlayOneShot(buttonClick, effectVolume);
    }

    void PlayGetEngerySound()
    {
        effectAS.PlayOneShot(getEngery, effectVolume);
    }
    void PlayEntDeadSound()
    {
        effectAS.PlayOneShot(entDead, effectVolume);
    }

    /// <summary>
    /// 修改BGMAudioSource剪辑为游戏场景bgm
    /// </summary>
    void ChangeToGameBGM()
    {
        // Swaps only when the clip differs, so repeating the event never restarts music that is
        // mid-track.
        if (bgmAS.clip != gameBGM)
        {
            bgmAS.Stop();
            bgmAS.clip = gameBGM;
            bgmAS.Play();
        }

    }
    /// <summary>
    /// 修改BGMAudioSource剪辑为开始场景bgm
    /// </summary>
    void ChangeToStartBGM()
    {
        // The fade back up to musicVolume runs even when the start BGM is already loaded, undoing
        // an earlier fade to 0.
        ChangeSoundOnLoad(true);
        if (bgmAS.clip != startBGM)
        {
            bgmAS.Stop();
            bgmAS.clip = startBGM;
            bgmAS.Play();
        }

    }
    /// <summary>
    /// 播放藤蔓燃烧音效
    /// </summary>
    void PlayVinesBurnSound()
    {
        // The same clip also plays for the DragonBones event barrier_fire.
        effectAS.PlayOneShot(vinesBurn, effectVolume);
    }
    /// <summary>
    /// 播放主角落地音效
    /// </summary>
    void PlayHeroLandSound()
    {
        // The same clip also plays for the DragonBones event hero_land.
        effectAS.PlayOneShot(heroLand, effectVolume);
    }

	/// <summary>
	/// DB动画播放时-的事件接受
	/// </summary>
	/// <param name="type"></param>
	/// <param name="eventObject"></param>
	void OnSoundEventHandler(string type, EventObject eventObject)
    {
        // Dispatch uses the DragonBones event's name, not the type argument. Unrecognised names
        // reach default and play nothing.
        switch (eventObject.name)
        {
            case "hero_attack":
                effectAS.PlayOneShot(heroAttack, effectVolume);
                break;
            case "hero_run_left":
                effectAS.PlayOneShot(heroLeftStep, effectVolume);
                break;
            case "hero_run_right":
                effectAS.PlayOneShot(heroRightStep, effectVolume);
                break;
            case "item_torch":
                effectAS.PlayOneShot(torchOn, effectVolume);
                break;
            case "barrier_bat_dead":
                effectAS.PlayOneShot(batDead, effectVolume);
                break;
            case "barrier_bat_start":
                effectAS.PlayOneShot(batWakeUp, effectVolume);
                break;
            case "Monster_EntBorn":
                effectAS.PlayOneShot(entBurn, effectVolume);
                break;
            case "barrier_fire":
                effectAS.PlayOneShot(vinesBurn, effectVolume);
                break;
            case "barrier_lift":
                // This plays the elevator clip as a one-shot on effectAS, independent of the
                // looping elevator sound on loopEffectAS.
                effectAS.PlayOneShot(elevator, effectVolume);
                break;
            case "hero_dead":
                effectAS.PlayOneShot(heroDead, effectVolume);
                break;
            case "hero_hurt":
                effectAS.PlayOneShot(heroHurt, effectVolume);
                break;
            case "hero_land":
                effectAS.PlayOneShot(heroLand, effectVolume);
                break;
            case "hero_wounded":
                effectAS.PlayOneShot(heroWounded, effectVolume);
                break;
            case "item_control_door":
                effectAS.PlayOneShot(door, effectVolume);
                break;
            default:
                break;
        }
    }

}
