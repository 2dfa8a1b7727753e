// Stand-in for the AppsFlyer SDK behind the game's AppsFlyerHelper: each tracked event (name and
// values) is kept in order in Events; nothing is sent anywhere.
using System.Collections.Generic;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

        public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
        {
            Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
        }
    }
}
