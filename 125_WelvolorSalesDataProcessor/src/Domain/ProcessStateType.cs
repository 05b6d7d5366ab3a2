namespace Welvolor.SalesDataProcessor.Domain
{
    /// <summary>
    /// Where a report file is in processing; stored by name.
    /// </summary>
    public enum ProcessStateType
    {
        Unknown,
        Uploaded,
        Processing,
        Failed,
        MissingPairing,
        Resetting,
        Successful,
        Acknowledged,
    }
}
