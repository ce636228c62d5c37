/// <summary>
/// 事件类型
/// </summary>
public enum EventType
{
    #region 英雄动画
    //Common
    HERO_IDLE,   //待机
    /// <summary>
    /// Scripts hold these names, not numbers, so a new entry can go anywhere without breaking code;
    /// the grouping is only for reading.
    /// </summary>
    HERO_WALK,   //行走
    HERO_RUN,    //奔跑
    HERO_PUSH,   //推动木箱开始
    HERO_PUSH_CANCEL, //推动木箱取消
    //Daxiangyi and Gluttonyman
    HERO_ATTACK_START,//开始攻击
    HERO_ATTACK,   //攻击
    HERO_DEAD,     //死亡
    HERO_COLLECT,  //拾取木棍
    //Gluttonyman
    HERO_JUMP,   //跳跃
    HERO_LIGHT,   //点灯
    HERO_FALL,   //坠落
    //Babyman
    HERO_HURT,   //受伤
    HERO_RECOVERY_HP, //回血
    HERO_GET_FIREBRAND,//拾取火种
    //Firebrand
    FIREBRAND_ON,   //火种燃烧
    FIREBRAND_OFF,  //火种熄灭
    #endregion

   
    //道具
    GET_THINGS,     //0103拾取物品
    PICKUP_ENERGY,  //0117拾取能量球
    TORCH_ON,       //0118火把点燃
    TORCH_ON_END,   //0118火把点燃完成
    //交互接口
    CHECK_INTERACTION,  //检测交互键
    CHECK_GET,          //检测是否绑定进入范围后可拾取道具


    #region 音频
    FADE_SOUND_ONLOAD, //0107地图读取完成后淡入声音
    AUDIO_BUTTON_CLICK,
    AUDIO_HERO_LAND,
    AUDIO_VINES_BURN,
    AUDIO_CHANGE_TO_START_BGM,
    AUDIO_CHANGE_TO_GAME_BGM,
    AUDIO_ELEVATOR_PLAY,
    AUDIO_ELEVATOR_STOP,
    AUDIO_AUTODOOR_PLAY,
    AUDIO_AUTODOOR_STOP,
    AUDIO_GET_ITEM,
    AUDIO_GAME_OVER,
    AUDIO_ENTS_DEAD,
    AUDIO_ENGERY_GET,
    #endregion

    //气泡
    BUBBLE_DISPLAY_FIRE,  //火苗进入遇到巨象
    BUBBLE_DISPLAY_HAND,  //拳头出现，提示拾取木棍
    BUBBLE_HIDE,

    //摄像机
    STARTPLAY_FRESCO,     //点击直接播放壁画
    PLAY_FRESCO,          //配合壁画进入开关开始播放壁画

    //梯子
    LADDERMOVE_START,//开始移动到梯子上
    LADDERMOVE_STOP, //移动到梯子上停止了（及到达终点）
    
}
/// <summary>
/// 效果类型
/// </summary>
public enum EffectType
{
    /// <summary>
    /// EffectControl only sets up the particle system for Particle, so any new type would need its
    /// own handling there.
    /// </summary>
    Particle
}
/// <summary>
/// 门类型
/// </summary>
public enum DoorState
{
    open,
    close
}
