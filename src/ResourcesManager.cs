/*
 * Lazy singleton that loads prefabs from Resources. LoadPrefab joins path and name with "/", so
 * ("Prefabs/GameManager", "AudioManager") loads Prefabs/GameManager/AudioManager. The as cast
 * gives null for a missing or non-GameObject asset.
 */
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
    private static ResourcesManager _instance;
    public static ResourcesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ResourcesManager>(); //查找管理器中是否存在
            }
            if (_instance == null)
            {
                GameObject go = new GameObject("[ResourcesManager]");
                _instance = go.AddComponent<ResourcesManager>();
            }

            return _instance;
        }
    }

    public GameObject LoadPrefab(string path,string name)
    {
        return Resources.Load(path + "/" + name) as GameObject;
    }

}
