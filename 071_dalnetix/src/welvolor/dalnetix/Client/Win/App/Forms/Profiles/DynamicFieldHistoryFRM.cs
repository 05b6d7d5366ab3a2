/*
 * Shows the stored history rows of one dynamic field item in a read-only grid. The constructor
 * builds the grid and a Close button in code. OnLoad then reads AccessListItem once, asks
 * DynFldItemBO for its history and binds the first table, so the item must be set before the form
 * is shown.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Client.Win.App.Forms.Profiles
{
    /// <summary>
    /// Read-only list of the stored changes of one dynamic field (profile) item.
    /// </summary>
    public class DynamicFieldHistoryFRM : AppBaseForm
    {
        private readonly DataGridView grdHistory;
        private readonly Button cmdClose;

        public DynamicFieldHistoryFRM()
        {
            grdHistory = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
            };
            cmdClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(grdHistory);
            Controls.Add(cmdClose);
            CancelButton = cmdClose;
            Text = "History";
            Width = 640;
            Height = 420;
        }

        /// <summary>The item whose history is shown; set before the form is shown.</summary>
        public DynFldItemVO AccessListItem { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without an item nothing is loaded and the title stays History.
            if (AccessListItem == null)
            {
                return;
            }

            Text = $"History - {AccessListItem.DisplayName}";
            DataSet history = DynFldItemBO.GetHistoryForItem(AccessListItem);
            // A null result or one with no tables leaves the grid empty; any tables after the
            // first are not shown.
            grdHistory.DataSource = history != null && history.Tables.Count > 0 ? history.Tables[0] : null;
        }
    }
}
