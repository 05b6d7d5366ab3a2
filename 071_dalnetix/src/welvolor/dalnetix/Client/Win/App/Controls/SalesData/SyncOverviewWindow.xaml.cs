/*
 * A WPF window that lists sales-data sync problems in a grid. Each overview DTO becomes a row of
 * date range, geounit name and a localized status text.
 */
using welvolor.dalnetix.Communication.Messages.Package;
using dalnetix.Communication.Synchronization;
using Seltevan.Common.Utils;
using Infragistics.Windows.DataPresenter;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace welvolor.dalnetix.Client.Win.App.Controls.SalesData
{
    public partial class SyncOverviewWindow : Window
    {
        public SyncOverviewWindow()
        {
            this.InitializeComponent();
        }

        public SyncOverviewWindow(IEnumerable<ClientSalesDataOverviewDTO> errors)
          : this()
        {
            // NotActual maps to the localized "Not actual" text; every other status is shown as
            // "Missing".
            var rows =
                from e in errors
                select new { e.DateFrom, e.DateTo, e.GeounitName, Status = e.Status == PackageBO.Statuses.NotActual ? SharedStringsHelper.Text("NotActual", "Not actual") : SharedStringsHelper.Text("Missing", "Missing") };
            this.grdMain.DataSource = (IEnumerable)rows;
        }
    }
}
