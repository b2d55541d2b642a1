// Stand-in for Unity's SceneManager: there are no scene files; the active scene is the one the host builds, and LoadScene only fires sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Scene s_Active = new Scene { m_Name = "Main", m_BuildIndex = 0 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;


        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Active = new Scene { m_Name = sceneName, m_BuildIndex = 0 };
            sceneLoaded?.Invoke(s_Active, mode);
        }
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            s_Active = new Scene { m_Name = "Scene" + sceneBuildIndex, m_BuildIndex = sceneBuildIndex };
            sceneLoaded?.Invoke(s_Active, mode);
        }
    }
}
