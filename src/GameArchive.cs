/// <summary>
/// 存档信息
/// </summary>
public class GameArchive
{
}

/// <summary>
/// 存档状态
/// </summary>
public enum GameDataState
{
    NoSaved,
}
