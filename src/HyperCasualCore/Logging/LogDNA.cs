using System.Collections.Generic;
using HyperCasualCore.Runtime.Utilities.PsdkSupport;

namespace HyperCasualCore.Logging
{
    public static class LogDNA
    {
        // Sent the way PSDKWrapper sends its own DDNA events.
        public static void Send(string eventName, Dictionary<string, object> data)
        {
            PSDKWrapper.Instance.LogDDNAEvent(eventName, data);
        }
    }
}
