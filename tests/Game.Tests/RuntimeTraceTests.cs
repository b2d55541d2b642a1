#if UNITY_EDITOR
using System.IO;
using System.Linq;
using System.Reflection;
using Evmeno;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The runtime trace as in the editor's play mode (built with `-c Editor`), switched on by its config.
    /// </summary>
    [Collection("Engine")]
    public class RuntimeTraceTests
    {
        [Fact]
        public void PlayThroughWritesSessionThatAnalyzerListsAndSummarises()
        {
            string savePath = SceneRun.NewSavePath_Func();
            Transform root = StartTraced_Func(savePath);

            SceneRun.PlayStageOneToClear_Func(root);
            Application.Quit();

            Assert.True(root.Find("UI_MainCanvs_Manager/UI_Ingame/Btn_Next").GetComponent<UI_CommonBtn_Script>().IsActivate);
            string[] eventLineArr = File.ReadAllLines(Directory.GetFiles(savePath, "events.jsonl", SearchOption.AllDirectories).Single());
            // the press, the drag and the release onto the character that clears the stage
            foreach (string actionType in new[] { "MouseDown", "DragBegin", "MouseUp" })
                Assert.Contains(eventLineArr, _line => _line.Contains("\"value\":\"" + actionType + "\""));

            RuntimeTraceSessionListSummaryData listData = RuntimeTraceAnalyzer.GetSessionListSummary_Func();
            RuntimeTraceSessionStatusView sessionView = Assert.Single(listData.sessionArr);
            Assert.Equal("ended", sessionView.state);
            Assert.True(RuntimeTraceAnalyzer.TryAnalyzeSession_Func(sessionView.sessionId, out RuntimeTraceSessionAnalysisData analysisData, 5, 5));
            Assert.Equal(eventLineArr.Length, analysisData.summary.eventCount);
            Assert.Equal(eventLineArr.Count(_line => _line.Contains("\"eventId\":\"RedBall.PropPhysics.PropAction\"")),
                analysisData.eventIdCountArr.Single(_item => _item.name == "RedBall.PropPhysics.PropAction").count);
        }

        [Fact]
        public void ConsoleOnlyEntryIsNotStored()
        {
            string savePath = SceneRun.NewSavePath_Func();
            StartTraced_Func(savePath);

            RuntimeTraceCore.Record_Func(RuntimeTraceLogKind.State, "Test.Stored");
            RuntimeTraceCore.Record_Func(RuntimeTraceLogKind.State, "Test.ConsoleOnly", null, RuntimeTraceSink.Console);
            Application.Quit();

            string eventsText = File.ReadAllText(Directory.GetFiles(savePath, "events.jsonl", SearchOption.AllDirectories).Single());
            Assert.Contains("Test.Stored", eventsText);
            Assert.DoesNotContain("Test.ConsoleOnly", eventsText);
        }

        /// <summary>
        /// The scene started with the trace config on and the trace bootstrapped, as the host starts it; the
        /// trace's config cache is cleared as entering play mode clears the statics.
        /// </summary>
        private static Transform StartTraced_Func(string _savePath)
        {
            Transform root = SceneRun.Start_Func(_savePath);
            Resources.Load<RuntimeTraceConfig_C>(RuntimeTraceCore.DefaultRuntimeTraceConfigAssetName).isEnabled = true;
            typeof(RuntimeTraceCore).GetField("hasCachedConfigData", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            EngineLoop.RunRuntimeInitializeMethods(typeof(GameSystem_Manager).Assembly);
            return root;
        }
    }
}
#endif
