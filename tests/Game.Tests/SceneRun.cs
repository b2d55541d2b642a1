using System.IO;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tests
{
    /// <summary>
    /// A new engine run for a test: Resources at the repository's data/Resources, saves of its own,
    /// and the program's scene from the host's scene builder.
    /// </summary>
    internal static class SceneRun
    {
        internal static string NewSavePath_Func() => Path.Combine(Path.GetTempPath(), "GameTests_" + System.Guid.NewGuid().ToString("N"));

        internal static void Reset_Func(string _savePath = null)
        {
            EngineLoop.Reset();
            Resources.RootPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(GetThisFilePath_Func()), "..", "..", "data", "Resources"));
            Application.SetPersistentDataPath(_savePath ?? NewSavePath_Func());
        }

        /// <summary>
        /// The scene under its inactive root; activating the root starts it.
        /// </summary>
        internal static GameObject Build_Func(string _savePath = null)
        {
            Reset_Func(_savePath);
            return SceneBuilder.Build_Func();
        }

        /// <summary>
        /// The scene started and through its first frame, as the engine starts it.
        /// </summary>
        internal static Transform Start_Func(string _savePath = null)
        {
            GameObject root = Build_Func(_savePath);
            root.SetActive(true);
            EngineLoop.Step();
            return root.transform;
        }

        /// <summary>
        /// From the title, Continue into stage 1 and drag its prop onto its character, as a player clears it.
        /// </summary>
        internal static void PlayStageOneToClear_Func(Transform _root)
        {
            EventSystem.Click(_root.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject);
            EngineLoop.RunSeconds(5f);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            GameObject propObj = stageTrf.Find("Prop").gameObject;
            Vector3 characterPos = stageTrf.Find("Character").position;
            EventSystem.PointerDown(propObj, Camera.main.WorldToScreenPoint(propObj.transform.position));
            EventSystem.PointerMove(propObj, Camera.main.WorldToScreenPoint(characterPos));
            EngineLoop.RunSeconds(2f);
            EventSystem.PointerUp(propObj, Camera.main.WorldToScreenPoint(characterPos));
            EngineLoop.RunSeconds(1f);
        }

        private static string GetThisFilePath_Func([CallerFilePath] string _thisFilePath = "") => _thisFilePath;
    }
}
