using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using welvolor.Common.Utils;
using welvolor.dalnetix.Core.Values.SearchConfig;
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    /// <summary>
    /// A grid with its own toolbar (refresh, export to Excel, export to client, group by) used on
    /// the detail cards. Its rows come from DataSource; a refresh either asks the owner for a new
    /// data set (RefreshDemandsNewDataSet, NewDataSetDemandedMessageHandler) or pulls the rows
    /// through RefreshMethod. ShowConfigToolBar adds the column layout toolbar of a config key.
    /// </summary>
    public partial class RichUltraGridCTRL : AppBaseUserControl
    {
        private bool _isInitialized;
        private object _dataSource;
        private ColumnConfigToolbar _configToolbar;

        public RichUltraGridCTRL()
        {
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            if (IsDesignMode) return;

            localizeUserControlControls(this);
            ultraToolbarsManager1.ImageListSmall = ImageListFRM.Instance.CommonImageListSmall;
            UltraToolbar tbList = ultraToolbarsManager1.Toolbars["ultraToolbar1"];
            CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbData_Refresh", "Refresh", ImageListFRM.Instance.ilstGetIndexFromName("refresh.png"));
            CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbData_ExportToExcel", "Export", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            CommonGuiServices.addMenuItem(ultraToolbarsManager1, tbList, "tbData_ExportToClient", "Export to client", ImageListFRM.Instance.ilstGetIndexFromName("Export.png"));
            CommonGuiServices.addStateButton(ultraToolbarsManager1, tbList, "tbTools_Groupping", "Group by", ImageListFRM.Instance.ilstGetIndexFromName("Group.png"));
            // Export to client is offered only once an owner listens to it.
            ultraToolbarsManager1.Tools["tbData_ExportToClient"].SharedProps.Visible = false;
            loadToolbarPositions(ultraToolbarsManager1);
            WinFormStyleHelper.Instance.LoadResources(this);
            _isInitialized = true;
        }

        #region Properties and events

        /// <summary>
        /// Rows shown by the grid: a DataSet, a DataTable or a list. Null empties the grid.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                BindData();
            }
        }

        /// <summary>
        /// When true, a refresh raises NewDataSetDemandedMessageHandler so the owner loads and
        /// sets a new DataSource; when false it rebinds the current one (or pulls RefreshMethod).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RefreshDemandsNewDataSet { get; set; }

        /// <summary>
        /// Loads the rows on a refresh that does not ask the owner for a new data set.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<IList> RefreshMethod { get; set; }

        /// <summary>
        /// The layout chosen in the config toolbar, or null while ShowConfigToolBar was not called.
        /// </summary>
        [Browsable(false)]
        public SearchConfigVO SelectedConfig => _configToolbar?.CurrentConfig;

        public event EventHandler NewDataSetDemandedMessageHandler;

        private EventHandler _exportToClient;
        /// <summary>
        /// Raised by the Export to client button with the active row's item as sender.
        /// </summary>
        public event EventHandler ExportToClientMessageHandler
        {
            add
            {
                _exportToClient += value;
                if (_isInitialized) ultraToolbarsManager1.Tools["tbData_ExportToClient"].SharedProps.Visible = true;
            }
            remove
            {
                _exportToClient -= value;
                if (_isInitialized) ultraToolbarsManager1.Tools["tbData_ExportToClient"].SharedProps.Visible = _exportToClient != null;
            }
        }

        /// <summary>
        /// The grid's InitializeLayout, passed on so the owner can hide or format columns.
        /// </summary>
        public event InitializeLayoutEventHandler InitializeLayoutMessageHandler;

        #endregion

        /// <summary>
        /// Reloads the rows: from the owner when RefreshDemandsNewDataSet is set, otherwise through
        /// RefreshMethod when there is one, otherwise by rebinding DataSource.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                if (RefreshDemandsNewDataSet && NewDataSetDemandedMessageHandler != null)
                {
                    NewDataSetDemandedMessageHandler(this, EventArgs.Empty);
                    return;
                }
                if (RefreshMethod != null)
                {
                    DataSource = RefreshMethod();
                    return;
                }
                BindData();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// Adds the column layout toolbar for the config key, or switches an existing one to it.
        /// </summary>
        public void ShowConfigToolBar(SearchConfigVO.ConfigKey configKey)
        {
            if (_configToolbar == null)
            {
                _configToolbar = new ColumnConfigToolbar(ultraToolbarsManager1, configKey, true, true, grdData);
                _configToolbar.SelectedConfigChanged += (_, e) => { if (e.RunSearch) RefreshData(); };
            }
            else
            {
                _configToolbar.SwitchConfigKey(configKey);
            }
        }

        private void BindData()
        {
            if (IsDesignMode || grdData.IsDisposed) return;
            switch (_dataSource)
            {
                case DataSet ds:
                    grdData.DataSource = ds.Tables.Count > 0 ? ds.Tables[0] : null;
                    break;
                default:
                    grdData.DataSource = _dataSource;
                    break;
            }
            grdData.DataBind();
        }

        private void grdData_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            InitializeLayoutMessageHandler?.Invoke(this, e);
        }

        private void ultraToolbarsManager1_ToolClick(object sender, ToolClickEventArgs e)
        {
            if (!_isInitialized) return;
            switch (e.Tool.Key)
            {
                case "tbData_Refresh":
                    RefreshData();
                    break;
                case "tbData_ExportToExcel":
                    ExportToExcel(grdData);
                    break;
                case "tbData_ExportToClient":
                    if (grdData.ActiveRow != null)
                        _exportToClient?.Invoke(grdData.ActiveRow.ListObject, EventArgs.Empty);
                    break;
                case "tbTools_Groupping":
                    grdData.DisplayLayout.GroupByBox.Hidden = !((StateButtonTool)e.Tool).Checked;
                    break;
            }
        }
    }
}
