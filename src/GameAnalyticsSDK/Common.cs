/*
 * Declares the option sets that label analytics events: resource flow, progression status, error
 * severity and gender.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        /// <summary>
        /// Undefined comes first in each enum, which makes it the default value.
        /// </summary>
        Undefined,
        Source,
        Sink
    }

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }
    // Maintain same order as available Values

    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
