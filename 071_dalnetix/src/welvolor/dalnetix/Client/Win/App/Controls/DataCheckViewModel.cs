using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.WinClient.DataCheck.Business;
using Dalnetix.WinClient.DataCheck.Value;
using ReactiveUI;
using Serilog;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Data check state of one section for the data owner: the status of the latest run, and a
    /// command that runs the section's created client checks in the background.
    /// </summary>
    public sealed class DataCheckViewModel : ReactiveObject, IDisposable
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(MethodBase.GetCurrentMethod().DeclaringType);

        private SectionType _section;
        private IParametersProvider _parametersProvider;
        private DataCheckStatus _status = DataCheckStatus.Unknown;
        private bool _isInitialized;
        private CancellationTokenSource _cancellation = new CancellationTokenSource();

        /// <summary>
        /// Status of the section's latest run; Running while a check runs.
        /// </summary>
        public DataCheckStatus Status
        {
            get => _status;
            private set
            {
                this.RaiseAndSetIfChanged(ref _status, value);
                this.RaisePropertyChanged(nameof(CanExecute));
            }
        }

        /// <summary>
        /// A check can be started once the section is known and no check is running.
        /// </summary>
        public bool CanExecute => _isInitialized && _status != DataCheckStatus.Running && !_cancellation.IsCancellationRequested;

        /// <summary>
        /// Binds the model to a section and reads the status of its latest run.
        /// </summary>
        public void Initialize(SectionType section, IParametersProvider parametersProvider)
        {
            _section = section;
            _parametersProvider = parametersProvider;
            _isInitialized = true;
            RefreshStatus();
        }

        /// <summary>
        /// Runs the data owner's created checks of the section on this client, then reads the
        /// status again. Failures are logged and leave the status of the last run.
        /// </summary>
        public async Task DoDataCheckAsync()
        {
            if (!CanExecute)
            {
                return;
            }
            Status = DataCheckStatus.Running;
            var token = _cancellation.Token;
            var owner = AppSession.Instance.DataOwnerUser.Values;
            var changeUser = AppSession.Instance.CurrentUser.Values;
            var parameters = _parametersProvider?.GetParameters();
            try
            {
                await Task.Run(() =>
                {
                    var items = DataCheckRunItemBO.Find(owner, DataCheckStatus.Created)
                        .Where(i => i.DataCheck != null && i.DataCheck.Active && i.DataCheck.Section == _section)
                        .ToList();
                    Log.Information("Running {Count} data checks of section {Section} ({ParameterCount} screen parameters)",
                        items.Count, _section, parameters?.Count ?? 0);
                    foreach (var item in items)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        new DataCheckRunItemBO(item).RunClient(changeUser);
                    }
                }, token).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Data check of section {Section} failed", _section);
            }
            if (!token.IsCancellationRequested)
            {
                RefreshStatus();
            }
        }

        private void RefreshStatus()
        {
            try
            {
                Status = DataCheckRunBO.GetStatus(AppSession.Instance.DataOwnerUser.Values, _section);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Reading the data check status of section {Section} failed", _section);
                Status = DataCheckStatus.Unknown;
            }
        }

        /// <summary>
        /// Stops a running check at the next item.
        /// </summary>
        public void Dispose()
        {
            _cancellation.Cancel();
            _cancellation.Dispose();
        }
    }
}
