/*
 * Start date setting, exposed as a Settings property plus a getter and setter keyed by a nullable
 * user id.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Settings
{
    public interface IUserStartDateSettings
    {
        DateTime Settings { get; set; }
        DateTime GetSettings(Guid? userid);
        void SetSettings(Guid? userid, DateTime settings);
    }
}
