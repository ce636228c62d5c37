/*
 * Applies a sorting order once at Start, either to a Canvas on this object (added if missing) or
 * to every Renderer on it and its children.
 */
using UnityEngine;
public class UIDepth : MonoBehaviour
{
    public int order;
    public bool isUI = true;
    
    void Start ()
    {
        if (isUI)
        {
            Canvas c = GetComponent<Canvas>();
            if (c == null)
            {
                c = gameObject.AddComponent<Canvas>();
            }
            // Without overrideSorting, a nested Canvas uses its parent's order and ignores
            // sortingOrder.
            c.overrideSorting = true;
            c.sortingOrder = order;
        }
        else
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (var item in renderers)
            {
                item.sortingOrder = order;
            }
        }
        
      
    }

}
