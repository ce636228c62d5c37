// Stand-in for UnityEngine.SceneManagement: loads the scenes of the host's build list
// (StandIn.Host.AddScene) at the end of the frame, as Unity does.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(Host.SceneIndex(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);

        /// <summary>progress reaches 0.9 on the next frame; the scene is switched at the end of
        /// the first frame in which allowSceneActivation is true, then isDone.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Host.LoadAsync(sceneBuildIndex);
    }
}
