/*
 * Supplies a fingerprint string that identifies the current device.
 */
namespace Dalnetix.Notification
{
    public interface IDeviceInfoProvider
    {
        string GetFingerPrint();
    }
}
