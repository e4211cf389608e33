// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK.GameAnalytics): design events are printed,
// not sent.
using System.Globalization;
using StandIn;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Engine.Print("GameAnalytics: design event " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Engine.Print("GameAnalytics: design event " + eventName + " = " + eventValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
