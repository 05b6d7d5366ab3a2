/*
 * Lists the reports stored in the application session under ReportRoleDefinitionKey, lets the user
 * pick one from a combo, shows its localized description and raises ShowReportEvent when the
 * button is clicked or, with AutoRenderReport, right after RefreshData. CultureInfo must be set
 * before RefreshData or any selection change, because captions and descriptions are looked up by
 * its two-letter language name. Combo items carry the report key as their value, and
 * findReportByKey maps that key back to the session's report object. When a selected report has no
 * description, the description group is hidden and the control shrinks by its height, growing back
 * once a report with a description is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values.Report;
using welvolor.dalnetix.Client.Win.Base.Controls;

namespace dalnetix.Client.Win.Base.Controls.Report
{
    public partial class RSReportWinDropDownCTRL : TelsaVio.Client.Win.Base.Services.AppBaseUserControl
    {
        /// <summary>
        /// Subscribers receive the combo as sender when RefreshData auto-renders, and the button
        /// when the user clicks it.
        /// </summary>
        public EventHandler ShowReportEvent;

        /// <summary>
        /// True once the description height has been subtracted, so repeated empty descriptions
        /// shrink the control only once and a later description restores it only once.
        /// </summary>
        bool isDescCollapsed;
        /// <summary>
        /// Height of the description group captured at the moment it collapses, added back on
        /// expansion.
        /// </summary>
        int descriptionHeight;

        public RSReportWinDropDownCTRL()
        {
            InitializeComponent();
            InitializeComponents();

            // Picks which entry of the session report list fills the combo; set a different key
            // before RefreshData to show another group.
            ReportRoleDefinitionKey = "ApplicationType.WinClient,SectionType.Reports,ActionType.View,ApplicationInstanceType.Other";
        }

        private void InitializeComponents()
        {
            // In the designer there is no session or localization, so setup stops here.
            if (IsDesignMode)
                return;

            localizeUserControlControls(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Globalization.CultureInfo CultureInfo { get; set; }

        public bool ShowInNewWindow
        {
            get
            {
                return chkShowFullScreen.Checked;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowInNewWindowVisible
        {
            set {
                chkShowFullScreen.Visible = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RSReportVO SelectedReport
        {
            get
            {
                // Maps the selected item's key back to the session report object; no selection
                // gives null.
                if (cmbReportList.SelectedItem == null)
                    return null;

                string reportKey = (string)cmbReportList.SelectedItem.DataValue;

                RSReportVO report = findReportByKey(reportKey);

                return report;
            }
            set
            {
                // Null is ignored, and a report whose key is not in the current group leaves the
                // selection unchanged; matching is by key, so any object with the same ReportKey
                // selects the session's entry.
                if (value == null)
                    return;

                RSReportVO report = findReportByKey(value.ReportKey);

                if (report != null)
                {
                    cmbReportList.SelectedItem = findItemByKey(report.ReportKey);
                }
            }
        }

        /// <summary>
        /// Linear scan returning the first item whose value equals the key, or null.
        /// </summary>
        private Infragistics.Win.ValueListItem findItemByKey(string reportKey)
        { 
            foreach(Infragistics.Win.ValueListItem item in cmbReportList.Items)
            {
                if ((string)item.DataValue == reportKey)
                    return item;
            }

            return null;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoRenderReport
        {
            get;
            set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ReportRoleDefinitionKey
        {
            get;
            set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasAnyReport
        {
            get;
            set;
        }

        /// <summary>
        /// Rebuilds the combo from the session reports under the current key with localized
        /// captions; an absent key yields an empty list, an empty combo and HasAnyReport false.
        /// </summary>
        public void RefreshData()
        {
            List<ReportInfo> barList = new List<ReportInfo>();


            if (AppSession.Instance.Reports.ReportList.ContainsKey(ReportRoleDefinitionKey))
            {
                foreach (RSReportVO vo in AppSession.Instance.Reports.ReportList[ReportRoleDefinitionKey].Values)
                {
                    ReportInfo info = new ReportInfo();
                    info.ReportCaption = vo.CaptionByLang(CultureInfo.TwoLetterISOLanguageName);
                    info.ReportKey = vo.ReportKey;

                    barList.Add(info);
                }
            }

            barList = barList.OrderBy(v => v.Order).Select(v => v).ToList();

            HasAnyReport = barList.Any();

            cmbReportList.DataSource = barList;
            cmbReportList.DisplayMember = "ReportCaption";
            // With ReportKey as value member, each item's DataValue is the key string read by
            // SelectedReport, findItemByKey and the ValueChanged handler.
            cmbReportList.ValueMember = "ReportKey";

            // Selecting the first item raises ValueChanged, which shows that report's description.
            if (barList.Count > 0)
                cmbReportList.SelectedIndex = 0;

            if (AutoRenderReport && barList.Count > 0)
            {
                // With exactly one report there is nothing to choose, so the whole control is
                // hidden before that report is shown; with two or more it stays visible and the
                // first is shown.
                if (barList.Count == 1)
                    Visible = false;


                ShowReportEvent(cmbReportList, new EventArgs());

            }
        }

        private void cmbReportList_ValueChanged(object sender, EventArgs e)
        {
            if (cmbReportList.SelectedItem == null)
                return;

            string reportKey = (string)cmbReportList.SelectedItem.DataValue;


            updateCaption(reportKey);
        }

        /// <summary>
        /// Example: control height 104 with a 54-high group; a report without description hides the
        /// group, stores 54 and sets height 50; a later report with description restores 104.
        /// </summary>
        private void updateCaption(string reportKey)
        {
            RSReportVO report = findReportByKey(reportKey);

            if (report != null)
            {
                string postfix = report.DescriptionByLang(CultureInfo.TwoLetterISOLanguageName);

                if (!string.IsNullOrEmpty(postfix))
                {
                    grpDescription.Visible = true;

                    if (isDescCollapsed)
                        Height += descriptionHeight;

                    isDescCollapsed = false;

                    lblDescription.Text = postfix;
                }
                else
                {
                    grpDescription.Visible = false;

                    if (!isDescCollapsed)
                    {
                        descriptionHeight = grpDescription.Height;
                        Height -= descriptionHeight;
                    }

                    isDescCollapsed = true;
                }
            }
        }

        /// <summary>
        /// Forwards the button and click arguments unchanged to subscribers.
        /// </summary>
        private void cmdShowReport_Click(object sender, EventArgs e)
        {
            if(ShowReportEvent != null)
                ShowReportEvent(sender, e);
        }

        /// <summary>
        /// Compares keys by string equality against the reports of the current role definition key
        /// and returns the first match, or null.
        /// </summary>
        private RSReportVO findReportByKey(string reportKey)
        {
            foreach (RSReportVO vo in AppSession.Instance.Reports.ReportList[ReportRoleDefinitionKey].Values)
            {
                if (vo.ReportKey == reportKey)
                    return vo;
            }

            return null;
        }

        /// <summary>
        /// Row shape bound to the combo: caption displayed, key as value.
        /// </summary>
        private class ReportInfo
        {
            public string ReportCaption { get; set; }
            public string ReportKey { get; set; }
            public int Order { get; set; }
        }
    }
}
