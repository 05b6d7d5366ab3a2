/*
 * Lists the earlier values of one user profile value in a read-only grid built in code. OnLoad
 * reads UPValue once, loads its history through UserProfileValueHistoryDO and binds a flattened
 * copy, so UPValue must be set before the form is shown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Client.Win.App.Forms.Profiles
{
    /// <summary>
    /// Read-only list of the earlier values of one user profile value.
    /// </summary>
    public class UserProfilesHistoryFRM : AppBaseForm
    {
        private readonly DataGridView grdHistory;
        private readonly Button cmdClose;

        public UserProfilesHistoryFRM()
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

        /// <summary>The value whose history is shown; set before the form is shown.</summary>
        public UserProfileValueVO UPValue { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Without a value nothing is loaded and the grid stays empty.
            if (UPValue == null)
            {
                return;
            }

            var history = UserProfileValueHistoryDO.Instance.GetHistoryForItem(UPValue);
            // Each entry becomes an anonymous row whose property names are the column headers.
            // Period and Product are turned into text, and a null one gives an empty cell. ToList
            // is needed because the grid binds to a list, not to a lazy query.
            grdHistory.DataSource = history
                .Select(h => new
                {
                    h.Value,
                    h.Note,
                    Period = h.Period?.ToString(),
                    Product = h.Product?.ToString()
                })
                .ToList();
        }
    }
}
