// Stand-in for the Unity engine (UnityEngine.SceneManagement): one named scene; loading one ends the current one.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        /// <summary>The active scene takes the name at once; the current objects (except DontDestroyOnLoad ones) are destroyed at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.sceneName);
        }
    }
}
