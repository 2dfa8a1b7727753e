using System.Collections.Generic;
using AppsFlyerSDK;

namespace Zenmera.PopStars
{
    /// <summary>
    /// Sends the game's analytics events to AppsFlyer.
    /// </summary>
    public class AppsFlyerHelper
    {
        public static void TrackRichEvent(string eventName, Dictionary<string, string> eventValues)
        {
            AppsFlyer.trackRichEvent(eventName, eventValues);
        }
    }
}
