/*
 * Shows a read-only ratings grid for a value object, loading the data in the background and
 * binding it when the load finishes. RefreshRatings does nothing while the grid's Tag holds true.
 * SetGrdRatingTag sets that flag and also drops any load still pending.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class RatingsGridCTRL : UserControl
    {
        /// <summary>
        /// Raised for each load and each reset. A callback binds only if its captured id still
        /// matches, so only the newest load is shown.
        /// </summary>
        private int _ratingsRequestId;

        public RatingsGridCTRL()
        {
            InitializeComponent();
        }

        public void RefreshRatings(IValueObject iv, string key = null)
        {
             try
             {
                 // A true Tag means the grid is already bound; call SetGrdRatingTag(false) to
                 // allow a reload.
                 if (grdRatings.Tag != null && ((bool)grdRatings.Tag)) 
                     return;

                // Example: the counter is 3, so this load gets 4; a reset before it returns raises
                // the counter to 5, and the callback sees 4 != 5 and discards its DataSet.
                int requestId = ++_ratingsRequestId;
                welvolor.dalnetix.Shared.AsyncHelper.RunAsync<DataSet>(() => new DynFldItemBO().listRatingsForOwner(iv, AppSession.Instance.DataOwnerUser.Values, key), ds =>
                     {
                        if (requestId != _ratingsRequestId)
                            return;
                        grdRatings.DataSource = ds;
                        grdRatings.DataBind();
                        grdRatings.Tag = true;
                    });
            }
             catch (Exception ex)
             {
                 // Only exceptions thrown while starting the load are caught here.
                 AppSession.showErrorMessage(ex);
             }
        }

        public void SetGrdRatingTag(bool value)
        {
            // Bumping the id makes any in-flight callback stale.
            _ratingsRequestId++;
            grdRatings.Tag = value;
        }
        private void grdRatings_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridBand band = ((UltraGrid)sender).DisplayLayout.Bands[0];
            band.Columns["NAME_0061"].Header.Caption = "Rating Item";
            band.Columns["VALUE_0064"].Header.Caption = "Rating Value";
            // Orders the columns with the name first and the value second.
            int visPos = 0;
            band.Columns["NAME_0061"].Header.VisiblePosition = visPos++;
            band.Columns["VALUE_0064"].Header.VisiblePosition = visPos++;
            // With this setting on, rows with blank values are filtered out and rows grow to at
            // most 10 lines. The value column sits below the name and spans two columns.
            if (AppSession.Instance.GetModuleSetting<DetailsCardsModuleSetting>().ShowRatingsInCardGrid)
            {
                band.ColumnFilters["VALUE_0064"].FilterConditions.Clear();
                band.ColumnFilters["VALUE_0064"].FilterConditions.Add(FilterComparisionOperator.Equals, FilterCondition.NonBlankCellValue);
                band.Columns["NAME_0061"].CellAppearance.BackColor = Color.FromArgb(240, 240, 240);
                grdRatings.DisplayLayout.Override.RowSizingAutoMaxLines = 10;
                grdRatings.DisplayLayout.Override.RowSizing = RowSizing.AutoFree;
                grdRatings.DisplayLayout.Override.CellMultiLine = DefaultableBoolean.True;
                band.RowLayoutStyle = RowLayoutStyle.GroupLayout;              
                band.Columns["VALUE_0064"].RowLayoutColumnInfo.OriginX = 0;
                band.Columns["VALUE_0064"].RowLayoutColumnInfo.OriginY = 2;
                band.Columns["VALUE_0064"].RowLayoutColumnInfo.SpanX = 2;
                band.Columns["VALUE_0064"].RowLayoutColumnInfo.SpanY = 2;
            }
        }
    }
}
