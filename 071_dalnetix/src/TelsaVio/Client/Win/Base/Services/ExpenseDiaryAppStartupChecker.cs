using System;
using System.Collections;
using System.Collections.Generic;
using Serilog;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// Keeps the expense diaries of a user in step with the calendar: diaries whose period has
    /// started are opened, and the totals of open diaries near their closing date are worked out
    /// again. Runs at start-up, after a data synchronisation and on demand from the diary form,
    /// at most once a day per user unless forced.
    /// </summary>
    public class ExpenseDiaryAppStartupChecker
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ExpenseDiaryAppStartupChecker>();

        public static ExpenseDiaryAppStartupChecker Instance { get; } = new ExpenseDiaryAppStartupChecker();

        private readonly object _sync = new object();
        private readonly Dictionary<Guid, DateTime> _lastCheckByUser = new Dictionary<Guid, DateTime>();

        /// <summary>
        /// Raised after a check changed or recalculated diaries of a user; the sender is this checker.
        /// </summary>
        public event EventHandler DiariesRechecked;

        private ExpenseDiaryAppStartupChecker()
        {
        }

        /// <summary>
        /// Start-up check for the data owner of the session.
        /// </summary>
        public void OnAppStartupCheckEvent(AppStartupChecker.AppStartupCheckEventArgs e)
        {
            AppSession session = e.AppSession;
            if (session?.DataOwnerUser == null)
            {
                return;
            }
            CheckPeriodIfNeeded(session.DataOwnerUser.Values, session.CurrentUser.Values,
                session.SystemInfo.Values.ED_PL_Customisation, session.IsImpersonating, session.DataOwnerUser.Values);
        }

        /// <summary>
        /// Synchronised data may have brought new periods or entries, so the data owner's diaries
        /// are checked again even if they were checked today.
        /// </summary>
        public void OnDataSyncCompleted(AppSession session)
        {
            if (session?.DataOwnerUser == null)
            {
                return;
            }
            CheckPeriod(session.DataOwnerUser.Values, session.CurrentUser.Values,
                session.SystemInfo.Values.ED_PL_Customisation, session.IsImpersonating, session.DataOwnerUser.Values);
        }

        /// <summary>
        /// Checks the owner's diaries unless they were already checked today.
        /// </summary>
        public void CheckPeriodIfNeeded(UserVO pOwner, UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog, UserVO pDataOwner)
        {
            if (pOwner == null)
            {
                return;
            }
            lock (_sync)
            {
                if (_lastCheckByUser.TryGetValue(pOwner.Id, out DateTime lastCheck) && lastCheck == DateTime.Today)
                {
                    return;
                }
            }
            CheckPeriod(pOwner, pChangeUser, pED_PL_Customisation, pChangeLog, pDataOwner);
        }

        /// <summary>
        /// Opens the owner's diaries whose period has begun and recalculates the totals of the open
        /// diaries that are in their warning days. Failures are logged; the check is then not
        /// recorded, so the next call tries again.
        /// </summary>
        public void CheckPeriod(UserVO pOwner, UserVO pChangeUser, bool pED_PL_Customisation, bool pChangeLog, UserVO pDataOwner)
        {
            if (pOwner == null)
            {
                return;
            }
            try
            {
                bool changed = false;

                ArrayList diariesToOpen = DiaryBO.getDiariesToSetToNewStatus(DiaryVO.DiaryStatus.Open, pOwner, DateTime.Today, pDataOwner, true);
                foreach (DiaryVO diary in diariesToOpen)
                {
                    changed |= new DiaryBO(diary).updateStatus(DiaryVO.DiaryStatus.Open, pChangeUser, pChangeLog);
                }

                foreach (DiaryBO diary in DiaryBO.GetOpenDiariesWithWarning(pOwner))
                {
                    diary.updateTotals(true, pChangeUser, pED_PL_Customisation, pChangeLog);
                    changed = true;
                }

                lock (_sync)
                {
                    _lastCheckByUser[pOwner.Id] = DateTime.Today;
                }

                if (changed)
                {
                    DiariesRechecked?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Expense diary check failed for user {UserId}", pOwner.Id);
            }
        }
    }
}
