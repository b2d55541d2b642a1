// Stand-in for Unity Services Analytics. The analytics server is not rebuilt: events recorded while data
// collection is on are kept in memory (RecordedEvents); Flush drops them as if uploaded;
// RequestDataDeletion drops them and stops collection.
using System;
using System.Collections.Generic;
using Unity.Services.Core;

namespace Unity.Services.Analytics
{
    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        public List<Event> RecordedEvents { get; } = new List<Event>();

        public bool IsCollecting { get; private set; }

        private readonly string installationId = Guid.NewGuid().ToString("N");

        public string GetAnalyticsUserID()
        {
            return string.IsNullOrEmpty(UnityServices.ExternalUserId) ? installationId : UnityServices.ExternalUserId;
        }

        public void RecordEvent(Event _event)
        {
            if (IsCollecting)
                RecordedEvents.Add(_event);
        }

        public void Flush()
        {
            RecordedEvents.Clear();
        }

        public void StartDataCollection()
        {
            IsCollecting = true;
        }

        public void StopDataCollection()
        {
            IsCollecting = false;
        }

        public void RequestDataDeletion()
        {
            IsCollecting = false;
            RecordedEvents.Clear();
        }
    }
}
