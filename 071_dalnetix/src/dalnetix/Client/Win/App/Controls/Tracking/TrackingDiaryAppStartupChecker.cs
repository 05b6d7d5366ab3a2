using System;
using System.Collections.Generic;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Core.Objects.Tracking;
using dalnetix.Core.Values.Tracking;
using Serilog;

namespace dalnetix.Client.Win.App.Controls.Tracking
{
    /// <summary>
    /// Moves the data owner's tracking diaries into the status their periods call for: the database
    /// names the diaries to be opened (their period has begun) and those to be completed (their
    /// period is over); each change is saved and announced as a tracking diary change.
    /// </summary>
    public static class TrackingDiaryAppStartupChecker
    {
        static readonly ILogger log = Log.ForContext(typeof(TrackingDiaryAppStartupChecker));

        /// <summary>
        /// Runs at startup and whenever the tracking entry form has loaded its periods; the event
        /// arguments are not needed (the form passes null).
        /// </summary>
        public static void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            try
            {
                TrackingDiaryBO.GetDiariesToSetToNewStatus(AppSession.Instance.DataOwnerUser.Values,
                    out List<TrackingDiaryVO> toBeOpened, out List<TrackingDiaryVO> toBeCompleted);

                SetStatus(toBeOpened, TrackingDiaryVO.DiaryStatus.Open);
                SetStatus(toBeCompleted, TrackingDiaryVO.DiaryStatus.Completed);
            }
            catch (Exception err)
            {
                // A failure shows an error and leaves the remaining diaries for the next check, so
                // startup goes on.
                AppSession.showErrorMessage(err);
            }
        }

        private static void SetStatus(List<TrackingDiaryVO> diaries, TrackingDiaryVO.DiaryStatus status)
        {
            foreach (TrackingDiaryVO diary in diaries)
            {
                if (new TrackingDiaryBO(diary).updateStatus(status, AppSession.Instance.CurrentUser.Values, true))
                {
                    log.Information("Tracking diary {Diary} set to {Status}", diary.Id, status);
                    GlobalEvents.Instance.OnTrackingDiaryChanged(null, new GlobalEvents.TrackingDiaryChangedEventArgs(diary));
                }
            }
        }
    }
}
