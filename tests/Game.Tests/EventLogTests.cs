/*
 * Notes how many analytics events were recorded before play, then plays stage one to clear. It
 * checks only the events recorded after that point: exactly one stage start and one stage end,
 * each with StageID "1", AttemptNo 1 on the start and EndType Clear on the end.
 */
using System.Linq;
using Unity.Services.Analytics;
using UnityEngine;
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
            Transform root = SceneRun.Start_Func();
            int recordedNum = AnalyticsService.Instance.RecordedEvents.Count;

            SceneRun.PlayStageOneToClear_Func(root);

            // Skip drops the events recorded during start-up, so Single sees only this play.
            Event[] eventArr = AnalyticsService.Instance.RecordedEvents.Skip(recordedNum).ToArray();
            Event startEvent = Assert.Single(eventArr, _event => _event.Name == "EventLog_Stage_Start");
            // StageID is stored as a string while AttemptNo is an int, so each is compared with
            // its own type.
            Assert.Equal("1", startEvent.Parameters["StageID"]);
            Assert.Equal(1, startEvent.Parameters["AttemptNo"]);
            Event endEvent = Assert.Single(eventArr, _event => _event.Name == "EventLog_Stage_End");
            Assert.Equal("1", endEvent.Parameters["StageID"]);
            Assert.Equal("Clear", endEvent.Parameters["EndType"]);
        }
    }
}
