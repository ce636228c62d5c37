/*
 * Computes the world-space rectangle enclosing all BoxCollider2D components in this object and its
 * children, exposed as Min and Max. Colliders are gathered in Awake and the bounds computed in
 * Start. Min and Max therefore stay zero until this object's Start has run.
 */
using UnityEngine;

/// <summary>
/// 房间计算类
/// </summary>
public class Room : MonoBehaviour
{
    private BoxCollider2D[] colliders;
    /// <summary>
    /// 左下角
    /// </summary>
    public Vector3 Min { get; private set; }
    /// <summary>
    /// 右上角
    /// </summary>
    public Vector3 Max { get; private set; }
    private void Awake()
    {
        Min = Vector2.zero;
        Max = Vector2.zero;
        // Start reads colliders[0], so at least one BoxCollider2D must exist here or below.
        colliders = GetComponentsInChildren<BoxCollider2D>();
    }
    private void Start()
    {
        Vector4 vector = CaculateBounds(colliders[0]);
        float minX = vector.x, minY = vector.y, maxX = vector.z, maxY = vector.w;
        // Grows the rectangle from the first collider's bounds by taking the per-axis minimum and
        // maximum of the rest.
        for (int i = 1; i < colliders.Length; i++)
        {
            vector = CaculateBounds(colliders[i]);
            if (minX > vector.x) minX = vector.x;
            if (minY > vector.y) minY = vector.y;
            if (maxX < vector.z) maxX = vector.z;
            if (maxY < vector.w) maxY = vector.w;
        }
        Min = new Vector3(minX, minY, 0);
        Max = new Vector3(maxX, maxY, 0);
    }
    /// <summary>
    /// 计算碰撞体左下角和右上角
    /// </summary>
    /// <returns>x-left y-down z-right w-up</returns>
    private Vector4 CaculateBounds(BoxCollider2D collider)
    {
        float left, down, right, up;
        // Uses only position, size and offset, ignoring rotation and scale. Position x 10, size x
        // 4 and offset x 1 give left 10-(2-1)=9 and right 13.
        left = collider.transform.position.x - (collider.size.x / 2f - collider.offset.x);
        down = collider.transform.position.y - (collider.size.y / 2f - collider.offset.y);
        right = left + collider.size.x;
        up = down + collider.size.y;
        return new Vector4(left, down, right, up);
    }
}
