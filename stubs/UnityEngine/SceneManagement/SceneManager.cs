// Stand-in for Unity's SceneManager: there are no scene files; the active scene is the one the host builds, and nothing loads another, so sceneLoaded never fires.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Scene s_Active = new Scene { m_Name = "Main" };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_Active;
    }
}
