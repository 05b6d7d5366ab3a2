/*
 * Runs a call-center operator desk: it tracks the operator's availability, takes calls reported by
 * a background subscription loop, looks up callers, and records each call as a schedule activity.
 * WaitForCall logs in once, then polls the call-center service until disposal and reports each
 * incoming call as progress; the progress handler passes it to CallRecieved. CallRecieved either
 * hangs up or makes the operator Busy and starts a search. Call, HangUp and SwitchCall then move
 * the operator between InCall, Available and Away through ChangeOperatorStatus.
 * ChangeOperatorStatus also keeps per-state time totals and the status text. Search results and
 * activity lists load on their own BackgroundWorkers and notify the view when they finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using Dalnetix.CallCenter.Service.Contract.ET;
using Dalnetix.CallCenter.Service.Contract.Dto;
using Dalnetix.CallCenter.Value;
using ReactiveUI;
using System.Reactive;
using System.Windows.Input;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Objects;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.App.Objects;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Objects.TransferOrders;

namespace Dalnetix.CallCenter.Views.Presentation
{
    public class CallCenterDeskViewModel : ReactiveObject, IDisposable
    {
        #region FIELDS

        /// <summary>
        /// DateTime.MinValue means no status change has happened yet, so there is no start time to
        /// measure the current state from.
        /// </summary>
        private DateTime lastStatuChange = DateTime.MinValue;
        /// <summary>
        /// Accumulated time per operator state; entries are only ever added to, never reset, and a
        /// state appears only after it has been left at least once.
        /// </summary>
        private readonly Dictionary<ConsumerStateEnum, TimeSpan> SpentTimeInState = new Dictionary<ConsumerStateEnum, TimeSpan>();

        /// <summary>
        /// The extension this desk registers with the service and passes on every pick-up, call-out
        /// and hang-up; its number is a new GUID per instance, so each desk instance registers a
        /// distinct line.
        /// </summary>
        private ExtensionDto _extension = new ExtensionDto()
        {
            Description = AppSession.Instance.DataOwnerUser.Values.UserName,
            Number = Guid.NewGuid().ToString()
        };
        private ConsumerStateEnum _operatorStatus = ConsumerStateEnum.Unavailable;

        private IValueObject _displayedCaller;
        private CallerDto _actualCall;
        private string _OperatorStatusText = "";
        private List<ActivityVO> _futureActivities;

        private readonly dynamic _proxy = new object();
        /// <summary>
        /// Runs WaitForCall; the IsBusy check in ChangeOperatorStatus relies on this single worker
        /// to keep one subscription loop at a time.
        /// </summary>
        private readonly BackgroundWorker _subscriptionWorker;
        /// <summary>
        /// Cleared before login so a running loop does not log in again; set back to true when
        /// login fails so the next start retries.
        /// </summary>
        private bool _firstRun = true;
        /// <summary>
        /// Volatile because Dispose writes it on the caller's thread while the subscription loop
        /// reads it on the worker thread.
        /// </summary>
        private volatile bool _disposed;

        #endregion //fields

        #region PROPERTIES

        public IValueObject DisplayedCaller
        {
            get { return _displayedCaller; }
            set
            {
                if (_displayedCaller != value)
                {
                    _displayedCaller = value;
                    this.RaisePropertyChanged("DisplayedCaller");
                }
            }
        }

        /// <summary>
        /// Leaving a state adds the elapsed time to that state's total. For example, Available set
        /// at 10:00 and Busy set at 10:25 adds 25 minutes to Available. The very first change only
        /// starts the clock, so time spent in the initial Unavailable state is not counted.
        /// </summary>
        public ConsumerStateEnum OperatorStatus
        {
            get => _operatorStatus;
            set
            {
                if (_operatorStatus != value)
                {
                    if (lastStatuChange == DateTime.MinValue)
                    {
                        lastStatuChange = DateTime.Now;
                    }
                    else
                    {
                        // GetValueOrDefault yields TimeSpan.Zero for a state that has no total
                        // yet, so the first stretch in a state starts its total.
                        SpentTimeInState[_operatorStatus] = SpentTimeInState.GetValueOrDefault(_operatorStatus).Add(DateTime.Now.Subtract(lastStatuChange));
                        lastStatuChange = DateTime.Now;
                    }

                    _operatorStatus = value;
                    this.RaisePropertyChanged("OperatorStatus");
                }
            }
        }

        public CallerDto ActualCall
        {
            get => _actualCall;
            set
            {
                if (_actualCall != value)
                {
                    _actualCall = value;
                    this.RaisePropertyChanged("ActualCall");
                }
            }
        }

        public List<ActivityVO> FutureActivities
        {
            get => _futureActivities;
            set
            {
                if (_futureActivities != value)
                {
                    _futureActivities = value;
                    this.RaisePropertyChanged("FutureActivities");
                }
            }
        }

        public string OperatorStatusText
        {
            get => _OperatorStatusText;
            set
            {
                if (_OperatorStatusText != value)
                {
                    _OperatorStatusText = value;
                    this.RaisePropertyChanged("OperatorStatusText");
                }
            }
        }

        /// <summary>
        /// Written on a search worker thread; the change notification is raised only after the
        /// search completes.
        /// </summary>
        public System.Data.DataSet SearchData { get; private set; }

        public ActivityBO CreatedActivity { get; set; } = null;

        #endregion //properties
        #region CONSTRUCTORS

        public CallCenterDeskViewModel()
        {
            throw new NotImplementedException("Needs to rewrite proxy from Synchronizer to mobile");
        }

        #endregion
        #region METHODS

        /// <summary>
        /// BackgroundWorker raises ProgressChanged on the context captured by RunWorkerAsync, so
        /// CallRecieved runs there rather than on the polling thread. A null user state is ignored.
        /// </summary>
        private void _subscriptionWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //call recieved
            if (e.UserState != null)
            {
                CallRecieved(e.UserState as CallerDto);
            }
        }

        /// <summary>
        /// The incoming caller becomes the active call only when the operator is Available;
        /// otherwise the service is asked to hang up.
        /// </summary>
        private void CallRecieved(CallerDto caller)
        {
            CallerDto _actualCall = caller;
            _actualCall.Incomming = true;

            //if not available on incomming call, HangUp
            if (_operatorStatus != ConsumerStateEnum.Available)
            {
                // If the hang-up throws, the exception is swallowed and the return is skipped, so
                // the call is then taken like one that arrived while Available.
                try
                {
                    _proxy.WmCallHangUp(_proxy.CurrentHeader, _actualCall, _extension);
                    return;
                }
                catch
                {
                }
            }

            // Busy is set before ActualCall, so the status text shows call-waiting time by the
            // time the view sees the new call.
            ChangeOperatorStatus(ConsumerStateEnum.Busy);

            ActualCall = _actualCall;

            //perform search
            PerformSearchAsync(_actualCall.Number);
        }

        /// <summary>
        /// Body of the subscription worker. Registration has to happen in this order (login,
        /// register the call center, assign this desk's extension) because every later call sends
        /// the CurrentHeader that login sets up.
        /// </summary>
        private void WaitForCall(object sender, DoWorkEventArgs e)
        {
            if (_firstRun)
            {
                try
                {
                    _firstRun = false;

                    //login and register callcenter
                    _proxy.Login(AppSession.Instance.DataOwnerUser.Values.LoginName, AppSession.Instance.DataOwnerUser.Values.PasswordHash);
                    _proxy.WmCallCenterRegister(_proxy.CurrentHeader);
                    _proxy.WmCallCenterAssignLines(_proxy.CurrentHeader, new ExtensionDto[] { _extension });
                }
                catch (Exception ex)
                {
                    //failed to initiate proxy, retry on next start
                    _firstRun = true;
                    // Returning ends the worker, so IsBusy turns false and a later switch to
                    // Available starts it again.
                    return;
                }
            }

            NotificationResult notification = null;

            // This loop runs until the desk is disposed. While it runs the worker stays busy, so
            // ChangeOperatorStatus does not start it a second time.
            while (!_disposed)
            {
                //get subscription
                notification = null;
                try
                {
                    // A blocking subscription call that returns when the service has something to
                    // report.
                    notification = _proxy.WmCallCenterSubscribe(_proxy.CurrentHeader);
                }
                catch (System.Net.WebException e1)
                {
                    // A timeout only means nothing happened; this and any other exception leave
                    // notification null and the loop subscribes again.
                    if (e1.Status == System.Net.WebExceptionStatus.Timeout)
                    {
                        //dont worry, subscription timeouted, nothing happened
                        notification = null;
                    }
                }
                catch
                {
                }

                if (notification != null)
                {
                    // Only notifications that ended because of a call are reported; other end
                    // reasons are dropped and the loop continues.
                    if (notification.NotificationEndReason == NotificationEndReason.Call)
                    {
                        _subscriptionWorker.ReportProgress(0, notification.CallerId);
                    }
                }
            }
        }

        #region DATA

        /// <summary>
        /// Each call starts its own worker, so overlapping searches can complete in any order, and
        /// SearchData holds whichever finished last.
        /// </summary>
        public void PerformSearchAsync(string expr)
        {
            BackgroundWorker bgw = new BackgroundWorker();

            bgw.DoWork += (sender, args) => {
                SearchData = FullTextSearchBO.FullTextSearchForCallCenter(expr);
            };

            bgw.RunWorkerCompleted += (sender, args) =>
            {
                Action act = () =>
                {
                    this.RaisePropertyChanged("SearchData");
                };

                if (System.Windows.Threading.Dispatcher.CurrentDispatcher.CheckAccess())
                {
                    act();
                }
                else
                {
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(act);
                }
            };

            bgw.RunWorkerAsync();
        }

        /// <summary>
        /// Entity type 10 loads a person with its related data and 12 loads an institution; any
        /// other id leaves DisplayedCaller unchanged.
        /// </summary>
        public void ChangeCaller(Guid id, int entityTypeId, Guid labelingId)
        {
            if (entityTypeId == 10) // dalnetix.wm.felhasznalo
            {
                PersonBO person = new PersonBO(id, labelingId);
                person.ensureLoaded(true, true, true);
                DisplayedCaller = person.Values;
            }
            else if (entityTypeId == 12) // dalnetix.wm.intezmeny
            {
                InstitutionBO institution = new InstitutionBO(id);
                institution.ensureLoaded();
                DisplayedCaller = institution.Values;
            }

            //update created activity?
            if (ActualCall != null && ActualCall.Finished)
            {
                CreatedActivity = null;
            }
        }

        #endregion //data

        #region PROXY

        /// <summary>
        /// Setting the flag stops the subscription loop only after its current subscribe call
        /// returns. Logout is queued on the thread pool so that disposal does not wait on the
        /// service.
        /// </summary>
        public void Dispose()
        {
            _disposed = true;
            ThreadPool.QueueUserWorkItem((state) => {
                _proxy.Logout();
            });
        }

        #endregion

        #region STATUS

        /// <summary>
        /// The property is assigned first so that the elapsed time is recorded before the status
        /// text is built from the totals.
        /// </summary>
        public void ChangeOperatorStatus(ConsumerStateEnum operatorStatus)
        {
            OperatorStatus = operatorStatus;

            switch (operatorStatus)
            {
                case ConsumerStateEnum.Available:
                    {
                        //start subscription thread
                        if (!_subscriptionWorker.IsBusy)
                        {
                            // The subscription loop starts only on a switch to Available; other
                            // states leave a running loop alone.
                            _subscriptionWorker.RunWorkerAsync();
                        }
                    }
                    break;

                default:
                    break;
            }

            OperatorStatusText = CreateOperatorStatusText();
        }

        /// <summary>
        /// Shows the total for the current state, which covers only earlier stretches in it,
        /// because the running stretch is added when the state is left. For example, 1 h 2 min 3.45
        /// s appears as 01:02:03.45. The hh specifier shows only the hours part, so whole days do
        /// not appear. Any state not listed yields an empty string.
        /// </summary>
        private string CreateOperatorStatusText()
        {
            string text = "";

            switch (OperatorStatus)
            {
                case ConsumerStateEnum.Available:
                    {
                        text = string.Format("Today's available time: {0}", SpentTimeInState.GetValueOrDefault(ConsumerStateEnum.Available).ToString("hh\\:mm\\:ss\\.ff"));
                    }
                    break;

                case ConsumerStateEnum.Away:
                    {
                        text = string.Format("Today's away time: {0}", SpentTimeInState.GetValueOrDefault(ConsumerStateEnum.Away).ToString("hh\\:mm\\:ss\\.ff"));
                    }
                    break;

                case ConsumerStateEnum.InCall:
                    {
                        text = string.Format("Today's call time: {0}", SpentTimeInState.GetValueOrDefault(ConsumerStateEnum.InCall).ToString("hh\\:mm\\:ss\\.ff"));
                    }
                    break;

                case ConsumerStateEnum.Unavailable:
                    {
                        text = string.Format("Today's unavailable time: {0}", SpentTimeInState.GetValueOrDefault(ConsumerStateEnum.Unavailable).ToString("hh\\:mm\\:ss\\.ff"));
                    }
                    break;

                case ConsumerStateEnum.Busy:
                    {
                        text = string.Format("Today's call waiting time: {0}", SpentTimeInState.GetValueOrDefault(ConsumerStateEnum.Busy).ToString("hh\\:mm\\:ss\\.ff"));
                    }
                    break;
                default:
                    break;
            }

            return text;
        }

        #endregion //status

        #region CALL

        /// <summary>
        /// Only creating and starting the worker is inside the try. The hang-up itself runs later,
        /// and if it fails, the completed handler switches to Away, which overrides the Available
        /// set below.
        /// </summary>
        public void HangUp()
        {
            try
            {
                BackgroundWorker bgw = new BackgroundWorker();

                bgw.DoWork += (sender, args) =>
                {
                    _proxy.WmCallHangUp(_proxy.CurrentHeader, ActualCall, _extension);
                };

                bgw.RunWorkerCompleted += (sender, args) =>
                {
                    if (args.Error != null)
                    {
                        ChangeOperatorStatus(ConsumerStateEnum.Away);
                    }
                };

                bgw.RunWorkerAsync();
            }
            catch
            {
                // Starting the worker failed, so the call is still closed and the operator is
                // marked Away rather than Available.
                ChangeOperatorStatus(ConsumerStateEnum.Away);

                //if fails, we have to let the user think hes free, so let the caller go...
                ActualCall.Finished = true;
                ActualCall.FinishTime = DateTime.Now;

                return;
            }

            //disconnection is done so go back to available state
            ChangeOperatorStatus(ConsumerStateEnum.Available);

            //mark call done
            ActualCall.Finished = true;
            ActualCall.FinishTime = DateTime.Now;

            // The activity from Call or CreateActivity gets its end time from the hang-up moment,
            // is saved, and the day's list is reloaded.
            if (CreatedActivity != null)
            {
                //set end time
                CreatedActivity.Values.TimeEnd = ActualCall.FinishTime;
                CreatedActivity.save(AppSession.Instance.CurrentUser.Values, true);
                ReloadFutureActivitiesAsync();
            }
        }

        /// <summary>
        /// Incoming calls are picked up synchronously, so a failure switches to Away before InCall
        /// is set. Outgoing calls run on a worker whose errors are not observed here.
        /// </summary>
        public void Call()
        {
            try
            {
                if (ActualCall != null && ActualCall.Incomming)
                {
                    _proxy.WmCallPickUp(_proxy.CurrentHeader, ActualCall, _extension);
                }
                else
                {
                    BackgroundWorker bgw = new BackgroundWorker();

                    bgw.DoWork += (sender, args) =>
                    {
                        _proxy.WmCallOut(_proxy.CurrentHeader, ActualCall, _extension);
                    };

                    bgw.RunWorkerAsync();
                }
            }
            catch
            {
                ChangeOperatorStatus(ConsumerStateEnum.Away);
                return;
            }

            ChangeOperatorStatus(ConsumerStateEnum.InCall);

            // With auto-create on, every answered or placed call opens an activity whose end time
            // HangUp fills in later.
            if (AppSession.Instance.GetModuleSetting<CallCenterModuleSetting>().AutoCreateActivity)
            {
                CreateActivity();
                ReloadFutureActivitiesAsync();
            }
        }

        #endregion //call

        #region ACTIVITY

        /// <summary>
        /// Returns false without creating anything when today's schedule day is closed or the
        /// configured activity type key is not found. The activity type comes from module settings
        /// according to whether the caller is a person, an institution or unassigned.
        /// </summary>
        public bool CreateActivity()
        {
            var today = ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).GetScheduleDay(DateTime.Now.Date);

            if (today.IsClosed)
            {
                return false;
            }

            string typeTag;

            if (DisplayedCaller is PersonVO)
            {
                typeTag = AppSession.Instance.GetModuleSetting<CallCenterModuleSetting>().DefaultPersonActivityType;
            }
            else if (DisplayedCaller is InstitutionVO)
            {
                typeTag = AppSession.Instance.GetModuleSetting<CallCenterModuleSetting>().DefaultInstitutionActivityType;
            }
            else
            {
                typeTag = AppSession.Instance.GetModuleSetting<CallCenterModuleSetting>().DefaultUnassignedActivityType;
            }

            var actType = DramerexTypeSL<ActivityTypeVO, ActivityTypeSL>.Instance.GetItemByKey(typeTag);

            if (actType == null)
            {
                return false;
            }

            // Start and end are both set to now; HangUp later replaces the end time with the
            // call's finish time.
            var act = new ActivityBO(new ActivityVO(actType, today.Values));
            act.Values.Owner = AppSession.Instance.DataOwnerUser.Values;

            if (DisplayedCaller is PersonVO)
            {
                // Uses the person's first workplace, so a person caller needs at least one entry
                // in Workplaces.
                act.updateActivityValues(new PersonBO(DisplayedCaller as PersonVO, (DisplayedCaller as PersonVO).Workplaces[0]),
                                        ActivityVO.ActivityTimeRangeType.Custom,
                                        DateTime.Now,
                                        DateTime.Now);
            }
            else if (DisplayedCaller is InstitutionVO)
            {
                act.updateActivityValues(new InstitutionBO(DisplayedCaller as InstitutionVO),
                                        ActivityVO.ActivityTimeRangeType.Custom,
                                        DateTime.Now,
                                        DateTime.Now);
            }
            else
            {
                // With no known caller, the call number is appended to the notes, which needs
                // ActualCall to be set.
                act.updateActivityValues(ActivityVO.ActivityTimeRangeType.Custom, DateTime.Now, DateTime.Now);
                act.Values.Notes += ActualCall.Number;
            }

            ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).saveActivity(act.Values);

            CreatedActivity = act;
            return true;
        }

        /// <summary>
        /// Reuses the call's activity if one exists; otherwise creates one and opens the report
        /// only when creation succeeded.
        /// </summary>
        public void CreateContactReport()
        {
            if (CreatedActivity == null)
            {
                bool activitySuccess = CreateActivity();

                if (activitySuccess)
                {
                    ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).ShowContactReport(CreatedActivity.Values);
                }
            }
            else
            {
                ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).ShowContactReport(CreatedActivity.Values);
            }
        }

        public void CreateContract(StateShiftVO _selectedContractStateShift)
        {
            Dictionary<string, object> addInfo = new Dictionary<string, object>();
            addInfo.Add("ShowAsDialog", true);

            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.Finance_Contract_ContractFRM,
                                    DisplayedCaller, _selectedContractStateShift, addInfo);
        }

        /// <summary>
        /// The transfer order is prefilled with today's date and an institution, taken either
        /// directly from the caller or from a person's workplace. Without a workplace, no state
        /// shift is executed.
        /// </summary>
        public void CreateTO(StateShiftVO _selectedTOStateShift)
        {
            TOtemplateInstanceBO toTemp = new TOtemplateInstanceBO();
            toTemp.PrefillDate = DateTime.Now;

            if (DisplayedCaller is InstitutionVO)
            {
                toTemp.PrefillInstitution = (InstitutionVO)DisplayedCaller;
            }
            else
            {
                PersonBO person = new PersonBO(DisplayedCaller as PersonVO);
                person.ensureLoaded(true);

                if (person.Workplace != null)
                {
                    toTemp.PrefillInstitution = person.Workplace.Values.Institution;
                }
                else
                {
                    return;
                }
            }

            AppSession.Instance.StateMachine.ExecuteStateShift(toTemp, _selectedTOStateShift);
        }

        /// <summary>
        /// The FutureActivities setter already raises a notification from the worker thread; the
        /// completed handler raises it again once the work is done.
        /// </summary>
        public void ReloadFutureActivitiesAsync()
        {
            BackgroundWorker bgw = new BackgroundWorker();

            bgw.DoWork += (sender, args) => {
                var schedule = (ScheduleGUIO)AppSession.Instance.CurrentSchedule;
                schedule.ReloadScheduleDay(DateTime.Today);
                FutureActivities = schedule.GetScheduleDay(DateTime.Today).Activities.Cast<ActivityVO>().ToList();
            };

            bgw.RunWorkerCompleted += (sender, args) =>
            {
                Action act = () =>
                {
                    this.RaisePropertyChanged("FutureActivities");
                };

                if (System.Windows.Threading.Dispatcher.CurrentDispatcher.CheckAccess())
                {
                    act();
                }
                else
                {
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(act);
                }
            };

            bgw.RunWorkerAsync();
        }

        /// <summary>
        /// Drops activities whose report is not required and orders the rest by start time. It
        /// needs FutureActivities to be loaded first, because Select throws while the list is null.
        /// </summary>
        public List<KeyValuePair<ActivityVO, string>> FutureActivitiesDisplay => FutureActivities.Select(p => new KeyValuePair<ActivityVO, string>(p, p.DisplayName))
                                           .Where(p => p.Key.ReportStatus != ActivityVO.ActivityReportStatus.NotRequired)
                                           .OrderBy(p => p.Key.TimeStart).ToList();

        public void DisplayActivityDetail(ActivityVO activityVO)
        {
            ((ScheduleGUIO)AppSession.Instance.CurrentSchedule).displayGeneralActivityDialog(activityVO);
        }

        #endregion //activity

        #region CLEAR

        /// <summary>
        /// Clears both values, so the next activity is built for whatever caller is chosen next.
        /// </summary>
        public void ClearCaller()
        {
            CreatedActivity = null;
            DisplayedCaller = null;
        }

        #endregion

        #region MULTIUSER

        /// <summary>
        /// Maps each registered user returned by the service to a UserVO carrying only its id, user
        /// name and login name.
        /// </summary>
        public List<UserVO> ListRegistered()
        {
            List<RegisteredUserDto> registered = _proxy.WmCallCenterListRegistered(_proxy.CurrentHeader);

            return registered
                .Select(u => new UserVO(u.Id)
                {
                    UserName = u.UserName,
                    LoginName = u.LoginName
                }).ToList();
        }

        /// <summary>
        /// Only when the service confirms the transfer does the operator become Available and the
        /// current call get closed; on false, nothing changes.
        /// </summary>
        public void SwitchCall(UserVO userVO)
        {
            if (_proxy.WmCallCenterSwitchCall(_proxy.CurrentHeader, userVO.Id))
            {
                ChangeOperatorStatus(ConsumerStateEnum.Available);

                //mark call done
                ActualCall.Finished = true;
                ActualCall.FinishTime = DateTime.Now;
            }
        }

        #endregion
        #endregion //methods
    }
}
