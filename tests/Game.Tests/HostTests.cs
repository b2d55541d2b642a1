using System.IO;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game started through the host's scene builder and played as a player would.
    /// </summary>
    [Collection("Engine")]
    public class HostTests
    {
        private static Transform StartScene_Func(string _savePath, [CallerFilePath] string _thisFilePath = "")
        {
            EngineLoop.Reset();
            Resources.RootPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(_thisFilePath), "..", "..", "data", "Resources"));
            Application.SetPersistentDataPath(_savePath);
            GameObject root = SceneBuilder.Build_Func();
            root.SetActive(true);
            EngineLoop.Step();
            return root.transform;
        }

        [Fact]
        public void ContinueDragPropOntoCharacterClearsStageAndSavesProgress()
        {
            string savePath = Path.Combine(Path.GetTempPath(), "HostTests_" + System.Guid.NewGuid().ToString("N"));
            Transform root = StartScene_Func(savePath);

            EventSystem.Click(root.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject);
            EngineLoop.RunSeconds(5f);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            GameObject propObj = stageTrf.Find("Prop").gameObject;
            EventSystem.PointerDown(propObj, Camera.main.WorldToScreenPoint(propObj.transform.position));
            EventSystem.PointerMove(propObj, Camera.main.WorldToScreenPoint(stageTrf.Find("Character").position));
            EngineLoop.RunSeconds(2f);
            EventSystem.PointerUp(propObj, Camera.main.WorldToScreenPoint(stageTrf.Find("Character").position));
            EngineLoop.RunSeconds(1f);

            Assert.True(root.Find("UI_MainCanvs_Manager/UI_Ingame/Btn_Next").GetComponent<UI_CommonBtn_Script>().IsActivate);
            StartScene_Func(savePath);
            Assert.Equal(1, UserSystem_Manager.Instance.stage.GetCurrentStageID);
        }
    }
}
