using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace Dalnetix.WinClient.Controls.TransferOrder
{
    /// <summary>
    /// The transfer orders of one institution on one day, for the order detail in list mode.
    /// Selecting a row, adding, saving and deleting are handed to the owner through the handlers;
    /// the owner does the actual work.
    /// </summary>
    public partial class AsociatedTOListCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Asks the owner to save the selected order; returns whether it was saved.
        /// </summary>
        public delegate bool SavedEventHandler(object sender, EventArgs e);

        public event EventHandler SelectedChangedHandler;
        public event EventHandler AddNewHandler;
        public event SavedEventHandler SavedHandler;
        public event EventHandler DeletedHandler;
        public event EventHandler DiableEditorsHandler;

        private TOtemplateInstanceVO _selectedTOti;
        private bool _isLoading;

        public AsociatedTOListCTRL()
        {
            InitializeComponent();
            if (!IsDesignMode)
            {
                localizeUserControlControls(this);
            }
        }

        /// <summary>
        /// Day whose orders are listed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime selectedDate { get; set; }

        /// <summary>
        /// Institution whose orders are listed.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InstitutionVO selectedInstitution { get; set; }

        /// <summary>
        /// The listed orders.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<TOtemplateInstanceVO> TOinstanceList { get; set; }

        /// <summary>
        /// The rows shown in the grid, one per listed order; the order itself is in the TOTI column.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable TOinstanceListGUI { get; set; }

        /// <summary>
        /// The order selected in the list, or the new order after Add.
        /// </summary>
        [Browsable(false)]
        public TOtemplateInstanceVO SelectedTOti
        {
            get { return _selectedTOti; }
        }

        /// <summary>
        /// Lists the orders of the institution on the day.
        /// </summary>
        public void RefreshData(DateTime pDate, InstitutionVO pInstitution)
        {
            selectedDate = pDate;
            selectedInstitution = pInstitution;
            RefreshData();
        }

        /// <summary>
        /// Reads the orders again for the current day and institution and keeps the selected order
        /// selected when it is still listed.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                _isLoading = true;
                Guid? selectedId = _selectedTOti?.Id;

                TOinstanceList = selectedInstitution == null
                    ? new List<TOtemplateInstanceVO>()
#pragma warning disable CS0612
                    : TOtemplateInstanceBO.FindByDateAndInstitution(selectedDate, selectedInstitution, AppSession.Instance.DataOwnerUser.Values);
#pragma warning restore CS0612

                DataTable table = new DataTable("TOinstances");
                table.Columns.Add("TOTI", typeof(TOtemplateInstanceVO));
                table.Columns.Add("TONumber", typeof(string));
                table.Columns.Add("Date", typeof(DateTime));
                table.Columns.Add("Template", typeof(string));
                table.Columns.Add("Distributor", typeof(string));
                table.Columns.Add("State", typeof(string));
                table.Columns.Add("Note", typeof(string));
                foreach (TOtemplateInstanceVO toti in TOinstanceList)
                {
                    table.Rows.Add(toti, toti.TONumber, toti.Date,
                        toti.TOtemplate?.ToString(), toti.Distributor?.ToString(),
                        toti.State?.DisplayName, toti.Note);
                }
                TOinstanceListGUI = table;
                grdList.DataSource = table;
                if (grdList.DisplayLayout.Bands.Count > 0 && grdList.DisplayLayout.Bands[0].Columns.Exists("TOTI"))
                {
                    grdList.DisplayLayout.Bands[0].Columns["TOTI"].Hidden = true;
                }

                _selectedTOti = selectedId == null ? null : TOinstanceList.Find(t => t.Id == selectedId.Value);
                cmdAdd.Enabled = selectedInstitution != null;
                cmdSave.Enabled = cmdDelete.Enabled = _selectedTOti != null;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
            finally
            {
                _isLoading = false;
            }
        }

        private void grdList_AfterRowActivate(object sender, EventArgs e)
        {
            if (_isLoading) return;
            DataRow row = (grdList.ActiveRow?.ListObject as DataRowView)?.Row;
            _selectedTOti = row == null ? null : row["TOTI"] as TOtemplateInstanceVO;
            cmdSave.Enabled = cmdDelete.Enabled = _selectedTOti != null;
            if (_selectedTOti == null)
            {
                DiableEditorsHandler?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                SelectedChangedHandler?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Starts a new order of the institution on the day, owned by the data owner.
        /// </summary>
        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (selectedInstitution == null) return;
            _selectedTOti = new TOtemplateInstanceVO
            {
                Date = selectedDate,
                Institution = selectedInstitution,
                Owner = AppSession.Instance.DataOwnerUser.Values
            };
            cmdSave.Enabled = true;
            cmdDelete.Enabled = false;
            AddNewHandler?.Invoke(this, EventArgs.Empty);
        }

        private void cmdSave_Click(object sender, EventArgs e)
        {
            if (_selectedTOti == null || SavedHandler == null) return;
            if (SavedHandler(this, EventArgs.Empty))
            {
                RefreshData();
            }
        }

        private void cmdDelete_Click(object sender, EventArgs e)
        {
            if (_selectedTOti == null) return;
            DeletedHandler?.Invoke(this, EventArgs.Empty);
            _selectedTOti = null;
        }
    }
}
