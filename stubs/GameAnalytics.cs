// Stand-in for the GameAnalytics SDK: no analytics service is reached; its start and each design
// event are printed.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize()
        {
            Console.WriteLine("Analytics: started");
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Console.WriteLine("Analytics: design event \"" + eventName + "\" " + eventValue);
        }
    }
}
