/*
 * Generic lazy singleton: Instance returns the cached T, else the first T in the scene, else a new
 * GameObject named after T.
 */
using UnityEngine;

// 泛型单例基类
public class BaseManager<T> : MonoBehaviour where T: MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();//  查找时也是通过类来查找
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
