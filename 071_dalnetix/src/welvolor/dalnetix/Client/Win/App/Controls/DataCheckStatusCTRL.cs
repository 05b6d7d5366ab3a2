using System;
using System.ComponentModel;
using System.Drawing;
using Dalnetix.WinClient.DataCheck.Value;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Shared;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// Shows the data check state of a section (the status of its latest run) and starts a new
    /// check through the view model when the user asks for one and none is running.
    /// </summary>
    public partial class DataCheckStatusCTRL : AppBaseUserControl
    {
        private DataCheckViewModel _viewModel;

        public DataCheckStatusCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        /// <summary>The model shown; null shows the unknown state with the run button off.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataCheckViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                if (_viewModel != null)
                    _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _viewModel = value;
                if (_viewModel != null)
                    _viewModel.PropertyChanged += ViewModel_PropertyChanged;
                ShowStatus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _viewModel != null)
                _viewModel.PropertyChanged -= ViewModel_PropertyChanged;
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;
            grpBox.Text = LocalizeKey("grpDataCheck", grpBox.Text);
            cmdRun.Text = LocalizeKey("cmdRunDataCheck", cmdRun.Text);
            ShowStatus();
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model raises its changes on the thread that ran the check.
            if (InvokeRequired)
                BeginInvoke(new Action(ShowStatus));
            else
                ShowStatus();
        }

        /// <summary>Status text and colour: confirmed green, failed red, running blue, else grey.</summary>
        private void ShowStatus()
        {
            var status = _viewModel?.Status ?? DataCheckStatus.Unknown;
            if (!IsDesignMode)
            {
                lblStatus.Text = status switch
                {
                    DataCheckStatus.Confirmed => Strings.DataCheckStatus_Confirmed,
                    DataCheckStatus.ConfirmedFailed => Strings.DataCheckStatus_ConfirmedFailed,
                    DataCheckStatus.Running => Strings.DataCheckStatus_Running,
                    DataCheckStatus.Unknown => Strings.DataCheckStatus_Unknown,
                    _ => status.ToString()
                };
            }

            lblStatus.ForeColor = status switch
            {
                DataCheckStatus.Confirmed or DataCheckStatus.Fixed or DataCheckStatus.Processed => Color.Green,
                DataCheckStatus.ConfirmedFailed or DataCheckStatus.ProcessedError or DataCheckStatus.FixedError
                    or DataCheckStatus.SentFromClientError => Color.Firebrick,
                DataCheckStatus.Running => Color.RoyalBlue,
                _ => Color.DimGray
            };
            cmdRun.Enabled = _viewModel?.CanExecute == true;
        }

        private void cmdRun_Click(object sender, EventArgs e)
        {
            if (_viewModel?.CanExecute != true) return;
            AsyncHelper.LogExceptions(_viewModel.DoDataCheckAsync());
        }
    }
}
