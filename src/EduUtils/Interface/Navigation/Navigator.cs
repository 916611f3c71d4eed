using UnityEngine;
using UnityEngine.SceneManagement;

namespace EduUtils.Interface.Navigation
{
    /// <summary>
    /// Loads scenes. A load runs until the old scene's objects are gone (the end of that frame).
    /// </summary>
    public class Navigator
    {
        private static Navigator instance;

        // An object of the scene being left; it goes with that scene when the load completes.
        private GameObject loadMarker;

        /// <summary>The active scene; it takes the new name as soon as a load starts.</summary>
        public string currentScene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public bool isLoading
        {
            get { return loadMarker != null; }
        }

        public static Navigator getInstance()
        {
            if (instance == null)
                instance = new Navigator();
            return instance;
        }

        public void LoadLevel(string sceneName)
        {
            loadMarker = new GameObject("Navigator loading " + sceneName);
            SceneManager.LoadScene(sceneName);
        }
    }
}
