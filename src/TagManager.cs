/// <summary>
/// 标签名
/// </summary>
public class TagManager
{
    public const string PLAYER = "Player";
    /// <summary>
    /// Hero compares a collided object's tag with this to find the box it may push.
    /// </summary>
    public const string BOX = "Box";
    public const string ATTACK = "Attack";
}
