using System.Collections.Generic;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;

namespace HyperCasualCore.Logging
{
    public static class LogDNA
    {
        // Sent as PSDKWrapper sends its own DDNA events: target 4 of the SDK's analytics.
        public static void Send(string eventName, Dictionary<string, object> data)
        {
            var analytics = PSDKWrapper.Instance.analyticsService;

            if (analytics != null)
            {
                analytics.LogEvent(4, eventName, data);
            }
        }
    }
}
