// Stand-in for the Unity engine (UnityEngine.SceneManagement): LoadScene asks the host to build the
// named scene at the end of the frame; GetActiveScene answers the scene loaded last.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return 1; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.ActiveScene };
        }

        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }
    }
}
