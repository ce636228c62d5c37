/*
 * Loads a scene asynchronously while holding back its activation, and counts a display progress
 * value up to 100. The scene activates only once that value reaches 100 and canLoad is true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载界面脚本
/// </summary>
public class LoadingScript : BaseManager<LoadingScript>
{
    AsyncOperation async;
    private float nowProcess = 0;
    public bool canLoad = false;
    
    void Start()
    {
    }
    public void LoadScene(int sceneId)
    {
        StartCoroutine(loadGame(sceneId));
    }

    void Update()
    {
        if (async == null) return;
        int toRate;
        // Unity stops reporting progress at 0.9 while activation is held, so anything from 0.9 up
        // counts as 100.
        if (async.progress < 0.9f)
        {
            toRate = (int)(async.progress * 100);
        }
        else
        {
            toRate = 100;
        }
        // Rises by one per frame, so even an instant load takes at least 100 frames to reach 100.
        if (nowProcess < toRate)
            nowProcess++;
        if (nowProcess == 100 && canLoad)
        {
            async.allowSceneActivation = true;
            // Clearing async makes Update return early on later frames.
            async = null;
            canLoad = false;
        }
    }
    
    private IEnumerator loadGame(int sceneId)
    {
        async = SceneManager.LoadSceneAsync(sceneId);
        async.allowSceneActivation = false;
        yield return async;
    }
}
