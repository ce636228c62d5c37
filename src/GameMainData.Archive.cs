/// <summary>
/// 储存游戏状态
/// </summary>
public partial class GameMainData
{
    /// <summary>
    /// Defaults to a new game; clicking an archive in ReadingaArchivePanel switches it to
    /// ContinueGame.
    /// </summary>
    public  static GameType _gameStartType= GameType.StartNewGame;//游戏开始方式
    /// <summary>
    /// Holds the archive file name up to its first dot, as set by ReadingaArchivePanel.
    /// </summary>
    public  static string curReadedArchiveName=string.Empty;//读取的存档名字
    public  static int curReadedArchiveID;//读取的存档位置
    public  static GameArchive curGameArchive=new GameArchive();
    public  static GameDataState _gameDataState = GameDataState.NoSaved;
}
/// <summary>
/// 游戏开始方式
/// </summary>
public enum GameType
{
    StartNewGame,
    ContinueGame
}
