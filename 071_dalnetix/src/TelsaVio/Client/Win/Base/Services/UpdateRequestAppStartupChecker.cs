using welvolor.dalnetix.Client.Win.App.Forms.Requests;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// At startup, looks for the data owner's update requests that the back office sent back
    /// asking for more information and shows how many there are as a notice (the same notice the
    /// update request detail raises after an external process).
    /// </summary>
    public class UpdateRequestAppStartupChecker
    {
        public static UpdateRequestAppStartupChecker Instance { get; } = new UpdateRequestAppStartupChecker();

        private UpdateRequestAppStartupChecker()
        {
        }

        public void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            UpdateRequestNeedMoreInfoNotification.CheckNeedMoreInfoUR();
        }
    }
}
