/*
 * Holds three enums for data checks: how often a check is scheduled, which status a check has
 * reached, and the kind of an item's data, each with explicit numbers.
 */
namespace Dalnetix.WinClient.DataCheck.Value
{
    public enum DataCheckScheduleType
    {
        Unknown = 0,
        AfterSync = 1,
        AfterSDsync = 2,
        OnDemand = 3,
        OnceAfterScheduling = 4,
        OnceADay = 5,
        OnceACalendarWeek = 6,
        OnceAMonth = 7,
        OnceAQuarter = 8,
        Never = 9,
    }

    public enum DataCheckStatus
    {
        Unknown = 0,
        Created = 1,
        SentFromClient = 2,
        SentFromClientError = 3,
        Processed = 4,
        ProcessedError = 5,
        Fixed = 6,
        FixedError = 7,
        Confirmed = 8,
        ConfirmedFailed = 9,
        Running = 10,
        NoData = 11,
        Accepted = 12,
        AcceptedTimeDependent = 13,
        /// <summary>
        /// Values form two explicit runs, 0 to 13 and 314 to 320, so code must not treat the
        /// statuses as contiguous or range-check across the gap.
        /// </summary>
        Loading = 314,
        Cancelling = 315,
        Enabled = 316,
        EnabledWarning = 317,
        Cancelled = 318,
        Closed = 319,
        ConnectionError = 320,
    }

    public enum ItemDataType
    {
        Client = 0,
        Server = 1,
        CheckClient = 2,
        ServerDifference = 3,
    }
}
