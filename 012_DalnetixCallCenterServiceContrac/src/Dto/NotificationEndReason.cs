/*
 * Possible reasons why a pending notification ended, carried by NotificationResult.
 */
namespace Dalnetix.CallCenter.Service.Contract.Dto
{
    public enum NotificationEndReason
    {
        Call,
        Switch,
        Timeout,
        Error,
        CallAbort
    }
}
