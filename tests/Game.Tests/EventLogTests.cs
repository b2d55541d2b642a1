using System.IO;
using System.Linq;
using Host;
using Unity.Services.Analytics;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The event-log job as the host's scene plays it: stage start and stage end reach the analytics service.
    /// </summary>
    [Collection("Engine")]
    public class EventLogTests
    {
        [Fact]
        public void PlayingStageOneIntoClearRecordsStartAndEndEventsWithStageID()
        {
            EngineLoop.Reset();
            Resources.RootPath = TestScene.GetResourcesRootPath_Func();
            Application.SetPersistentDataPath(Path.Combine(Path.GetTempPath(), "EventLogTests_" + System.Guid.NewGuid().ToString("N")));
            GameObject root = SceneBuilder.Build_Func();
            root.SetActive(true);
            EngineLoop.Step();
            int recordedNum = AnalyticsService.Instance.RecordedEvents.Count;

            EventSystem.Click(root.transform.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject);
            EngineLoop.RunSeconds(5f);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            GameObject propObj = stageTrf.Find("Prop").gameObject;
            Vector3 characterPos = stageTrf.Find("Character").position;
            EventSystem.PointerDown(propObj, Camera.main.WorldToScreenPoint(propObj.transform.position));
            EventSystem.PointerMove(propObj, Camera.main.WorldToScreenPoint(characterPos));
            EngineLoop.RunSeconds(2f);
            EventSystem.PointerUp(propObj, Camera.main.WorldToScreenPoint(characterPos));
            EngineLoop.RunSeconds(1f);

            Event[] eventArr = AnalyticsService.Instance.RecordedEvents.Skip(recordedNum).ToArray();
            Event startEvent = Assert.Single(eventArr, _event => _event.Name == "EventLog_Stage_Start");
            Assert.Equal("1", startEvent.Parameters["StageID"]);
            Assert.Equal(1, startEvent.Parameters["AttemptNo"]);
            Event endEvent = Assert.Single(eventArr, _event => _event.Name == "EventLog_Stage_End");
            Assert.Equal("1", endEvent.Parameters["StageID"]);
            Assert.Equal("Clear", endEvent.Parameters["EndType"]);
        }
    }
}
