/*
 * Renders a read-only summary of one activity as XHTML in a rich text box that is created on first
 * use, and lists the questionnaire's attachments as download links below it. A caller can pass an
 * activity to refreshDataFromSelectedActivity, which looks up its questionnaire result and calls
 * the first refreshData overload. A caller can instead set StdResult itself and call the second
 * overload with transfer order and warehouse lists it already holds. Both paths switch between the
 * text box and the "(none)" label, create the text box if needed, and end in one builder that
 * joins XSLT output of the result XML with note, target, warehouse and transfer order sections.
 * The first overload also sets CanViewAttachments, which the link click handler checks before it
 * downloads anything.
 */
using Infragistics.Win.Misc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using TelsaVio.Core;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Client.Win.Base.Services;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Reflection;
using System.IO;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using dalnetix.Core.Objects.Warehouse;
using dalnetix.Core.Values.Warehouse;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Objects;

namespace TelsaVio.Client.Win.App.Controls.ActRep
{
    public class ActivityReportSummaryCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Created by loadRtfXmlText rather than in InitializeComponent, so it stays null until a
        /// refresh finds data; the null checks in both refreshData overloads rely on this.
        /// </summary>
        private Seltevan.Common.WinForms.Controls.RtfHtmlTextBox.RtfHtmlTextBoxCTRL rtfMain;
        /// <summary>
        /// Designer container; InitializeComponent adds nothing to it, so it stays null here, and
        /// Dispose checks for that.
        /// </summary>
        private Container components = null;
        public ActivityReportSummaryCTRL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }


        #region Properties and Associations
        /// <summary>
        /// Questionnaire result whose XmlData feeds the XSLT; a null value or empty XmlData means
        /// there is no questionnaire content, and OwningActivity then falls back to Activity.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public StdQnrResultBO StdResult
        {
            get;
            set;
        }

        /// <summary>
        /// Shown in place of the text box whenever a refresh finds nothing to display.
        /// </summary>
        Infragistics.Win.Misc.UltraLabel lblNone;

        /// <summary>
        /// Set by refreshDataFromSelectedActivity; on its own it is enough for the first
        /// refreshData overload to render, while the second overload uses it only through the
        /// OwningActivity fallback.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityBO Activity
        {
            get;
            set;
        }

        /// <summary>
        /// When false, the attachments panel stays hidden even if the result XML lists attachments.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowAttachments { get; set; } = true;

        /// <summary>
        /// Bottom-docked, one-column panel holding lblAttachments followed by one LinkLabel per
        /// attachment; it is rebuilt on each render.
        /// </summary>
        System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        Infragistics.Win.Misc.UltraLabel lblAttachments;

        /// <summary>
        /// Computed only by the rootObject overload of refreshData and read by ll_LinkClicked; the
        /// other overload leaves the previous value in place.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanViewAttachments { get; set; }

        /// <summary>
        /// Sets the data displayed in this control
        /// </summary>
        /// <param name="pSelectedActivity">the activity whose questionnaire result holds the analysis data</param>
        public StdQnrResultBO refreshDataFromSelectedActivity(ActivityBO pSelectedActivity, IValueObject rootObject)
        {
            // A null activity leaves the control's current state untouched and returns null.
            if (pSelectedActivity == null)
                return null;

            ActivityBO owningActivity = pSelectedActivity;

            StdQnrResultVO selectedQnrResultVO = null;
            // findByOwner fills the object when the activity has a result. StdResult is set only
            // on success, but the object is returned either way, so callers get a non-null
            // business object whenever the activity is non-null.
            StdQnrResultBO bo = new StdQnrResultBO();
            if (bo.findByOwner(owningActivity.Values))
                selectedQnrResultVO = bo.Values;

            StdResult = selectedQnrResultVO == null ? null : bo;
            this.Activity = pSelectedActivity;

            refreshData(rootObject);
            return bo;
        }

        /// <summary>
        /// Renders whenever an activity is set, even without questionnaire XML, and then works out
        /// attachment access from the root object, the referenced object and the activity targets.
        /// </summary>
        public void refreshData(IValueObject rootObject)
        {
            bool isDataEntered = (this.Activity != null || (StdResult != null && !StdResult.Values.XmlData.Equals("")));

            if (rtfMain != null)
                rtfMain.Visible = isDataEntered;
            lblNone.Visible = !isDataEntered;
            if (!isDataEntered)
                return;
            // loadRtfXmlText must run before the render, because the render writes rtfMain.Xhtml
            // without a null check.
            loadRtfXmlText();
            refreshRtfXmlTextData();

            // Access is granted when a person or institution context matches and the activity
            // owner holds WORK_ON_MINE for that section. It is also granted when Targets is loaded
            // and every kind of target present is covered by that right; a non-null empty Targets
            // list passes both All checks and grants access. The value is ready before any
            // attachment link can be clicked.
            CanViewAttachments = ((rootObject is PersonVO || this.Activity.Values.ReferencedObject is PersonVO) && AppSession.Instance.IsDataOwnerInRole(SectionType.T_PERSON, ActionType.WORK_ON_MINE, this.Activity.Values.Owner as UserVO)) || ((rootObject is InstitutionVO || this.Activity.Values.ReferencedObject is InstitutionVO) && AppSession.Instance.IsDataOwnerInRole(SectionType.T_INSTIT, ActionType.WORK_ON_MINE, this.Activity.Values.Owner as UserVO)) || (this.Activity.Values.Targets != null && (this.Activity.Values.Targets.All(x => x.Person == null) || AppSession.Instance.IsDataOwnerInRole(SectionType.T_PERSON, ActionType.WORK_ON_MINE, this.Activity.Values.Owner as UserVO)) && (this.Activity.Values.Targets.All(x => x.Institution == null) || AppSession.Instance.IsDataOwnerInRole(SectionType.T_INSTIT, ActionType.WORK_ON_MINE, this.Activity.Values.Owner as UserVO)));
        }

        /// <summary>
        /// Counts only questionnaire XML as data, unlike the other overload, and renders with the
        /// caller's lists instead of querying them; CanViewAttachments is not recomputed.
        /// </summary>
        public void refreshData(List<TOtemplateInstanceVO> toInstances, List<WarehouseTransactionVO> warehouseTransactions)
        {
            bool isDataEntered = (StdResult != null && !StdResult.Values.XmlData.Equals(""));

            if (rtfMain != null)
                rtfMain.Visible = isDataEntered;
            lblNone.Visible = !isDataEntered;
            if (!isDataEntered)
                return;
            loadRtfXmlText();
            refreshRtfXmlTextData(OwningActivity, toInstances, warehouseTransactions);
        }

        /// <summary>
        /// Prefers the result's owner; without a result it falls back to the assigned activity, and
        /// it is null when both are missing.
        /// </summary>
        ActivityVO OwningActivity => StdResult == null ? Activity?.Values : StdResult.Values.Owner;


        #endregion

        #region Private


        /// <summary>
        /// Collects what the builder needs for the current owning activity: transfer order
        /// instances, but only for activities that reference an institution, and warehouse
        /// transactions tied to the activity itself.
        /// </summary>
        private void refreshRtfXmlTextData()
        {
            ActivityVO owningActivity = OwningActivity;
            if (owningActivity == null)
                return;

            // Loads the activity first, because the date, referenced object and owner read below
            // come from it.
            if (!owningActivity.IsLoaded)
                new ActivityBO(owningActivity).ensureLoaded();

            List<TOtemplateInstanceVO> TOinstanceList = new List<TOtemplateInstanceVO>();
            // The schedule day's date is used when it is set, and a default date falls back to
            // DateFrom; the builder applies the same rule to every transfer order query.
            if (owningActivity.ReferencedObject is InstitutionVO)
                TOinstanceList = TOtemplateInstanceBO.FindByDateAndInstitution((owningActivity.ScheduleDay.Date == default ? owningActivity.DateFrom : owningActivity.ScheduleDay.Date), (InstitutionVO)owningActivity.ReferencedObject, AppSession.Instance.DataOwnerUser.Values);

            // Here the activity itself is the target; the builder later queries the referenced
            // object by date and removes these transactions from that list.
            List<WarehouseTransactionVO> whTransList = WarehouseTransactionBO.ListByTargetDateAndOwner(owningActivity, default, owningActivity.Owner as UserVO);

            refreshRtfXmlTextData(owningActivity, TOinstanceList, whTransList);
        }

        /// <summary>
        /// Builds the XHTML in two builders: sb2 holds the target list and sb holds everything
        /// else. sb2 is placed first in the final text even though it is filled later. Note
        /// sections appear only when the current user may view activity details.
        /// </summary>
        private void refreshRtfXmlTextData(ActivityVO owningActivity, List<TOtemplateInstanceVO> TOinstanceList, List<WarehouseTransactionVO> whTransList)
        {
            if (owningActivity == null)
                return;

            bool canViewActivityDetails = AppSession.Instance.IsUserInRole(SectionType.T_ACTIVITY_DETAIL, ActionType.ACT_DETAIL_VIEW);

            StringBuilder sb = new StringBuilder();

            // Two parsed copies of the same XML: the XPathDocument feeds the transform and the
            // XmlDocument serves the attachments lookup. StdResultDoc is always constructed, so
            // without XML it is empty and its attachments query finds nothing.
            XPathDocument StdResultIProvider = null;
            XmlDocument StdResultDoc = new XmlDocument();
            if (StdResult != null && !StdResult.Values.XmlData.Equals(""))
            {
                StdResultIProvider = new XPathDocument(new StringReader(StdResult.Values.XmlData));
                StdResultDoc.LoadXml(StdResult.Values.XmlData);

                XslTransform transformer = new XslTransform();
                // The stylesheet is read from Pages\xsl next to the running assembly, and the app
                // culture is passed as the lang parameter. The transform writes straight into sb,
                // so its output comes before every section appended later.
                transformer.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Pages\\xsl\\ActivityReportSummary_Qnr_rtf.xslt");
                XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb));
                String lang = TelsaVio.Config.ClientWinCFG.AppCulture;
                XsltArgumentList argList = new XsltArgumentList();
                argList.AddParam("lang", "", lang);
                transformer.Transform(StdResultIProvider, argList, writer, null);
                // Closing the writer flushes pending output into sb before more markup is
                // appended.
                writer.Close();

                // Every note section shares one layout: a Verdana 8pt block, a grey bold 10pt
                // heading, indentation made of non-breaking spaces, and escaped text with newlines
                // turned into <br />. This one depends on IsNoteEntered.
                if (StdResult.IsNoteEntered && canViewActivityDetails)
                    sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                        .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                        .Append(LocalizeKey("txtNote", "Note")).Append("</div><br />")
                        .Append("<p>")
                            .Append("&#160;&#160;&#160;&#160;&#160;").Append(EscapeUserText(StdResult.Values.NoteText).Replace("\n", "<br />"))
                        .Append("</p>")
                    .Append("</div>");
            }

            // Planned and activity notes render without questionnaire XML, so an activity that has
            // only notes still shows content.
            if (owningActivity != null && owningActivity.PlanNote != null
                && owningActivity.PlanNote.Length > 0 && canViewActivityDetails)
                sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                    .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                    .Append(LocalizeKey("txtPlannedNote", "Planned Note")).Append("</div><br />")
                    .Append("<p>")
                        .Append("&#160;&#160;&#160;&#160;&#160;")
                        .Append(EscapeUserText(owningActivity.PlanNote).Replace("\n", "<br />"))
                  .Append("</p>")
                .Append("</div>");

            if (owningActivity != null  && owningActivity.Notes != null && owningActivity.Notes.Length > 0 && canViewActivityDetails)
                sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                    .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                    .Append(LocalizeKey("txtActivityNote", "Activity Note")).Append("</div><br />")
                    .Append("<p>")
                        .Append("&#160;&#160;&#160;&#160;&#160;")
                        .Append(EscapeUserText(owningActivity.Notes).Replace("\n", "<br />"))
                  .Append("</p>")
                .Append("</div>");

            // StdResult?. covers the missing-result case, so this section is skipped when there is
            // no result.
            if (StdResult?.Values.NoteText != null && StdResult.Values.NoteText.Length > 0 && canViewActivityDetails)
                sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                    .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                    .Append(LocalizeKey("txtContactReportNote", "Contact Report Note")).Append("</div><br />")
                    .Append("<p>")
                        .Append("&#160;&#160;&#160;&#160;&#160;")
                        .Append(EscapeUserText(StdResult.Values.NoteText).Replace("\n", "<br />"))
                  .Append("</p>")
                .Append("</div>");
            
            StringBuilder sb2 = new StringBuilder();
            // Targets loaded here are stored back on the owning activity object, so later reads of
            // Targets on that object reuse them.
            if (owningActivity.Targets == null)
                owningActivity.Targets = ActivityTargetBO.GetTargetForActivity(owningActivity);
            // Targets are listed only for activity types whose detail control is MultiTarget.
            if (owningActivity.Targets != null && owningActivity.Type.ActivityDetailControl == ActivityTypeVO.ActivityDetailControlType.MultiTarget)
            {
                sb2.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                    .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                    .Append(LocalizeKey("grpTargetList", "Target List")).Append("</div><br />")
                    .Append("<p>");
                foreach (ActivityTargetVO target in owningActivity.Targets)
                {
                    sb2.Append(EscapeUserText(target.DisplayName) + "  ");
                    // The address comes from a saved person's first workplace when it has one,
                    // otherwise from the institution's address, and is blank otherwise.
                    sb2.Append("&#160;&#160;&#160;&#160;&#160;").Append(EscapeUserText((target.Person != null && !target.Person.IsNew && target.Person.Workplaces.Count > 0 && target.Person.Workplaces[0].Address != null) ? target.Person.Workplaces[0].Address.PrintName : (target.Institution != null && target.Institution.Address != null) ? target.Institution.Address.PrintName : "") + "<br />");
                }
                sb2.Append("</p>")
                .Append("</div>");
            }

            if (whTransList != null && whTransList.Count > 0)
            {
                // The heading is written only if at least one transaction has items; a transaction
                // without items then adds nothing beyond its number line.
                if(whTransList.Any(p => p.Items.Count > 0))
                {
                    sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                        .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                        .Append(LocalizeKey("txtWHTransferListOnActivity", "Warehouse Transfers on activity")).Append("</div><br />")
                        .Append("<p>");
                    foreach (WarehouseTransactionVO wht in whTransList)
                    {
                        // Numbers come from IndexOf and so start at zero: two transactions read
                        // no.0 and no.1, and a single transaction gets no number line.
                        if (whTransList.Count > 1)
                            sb.Append("<div style=\"font-size: 8pt; font-weight: bold;\">&#160;&#160;").Append(LocalizeKey("txtWHTransferListNo", "Warehouse Transfers no.")).Append(whTransList.IndexOf(wht)).Append("</div><br />");

                        foreach (WarehouseTransactionItemVO whti in wht.Items)
                            sb.Append("&#160;&#160;&#160;&#160;&#160;").Append(EscapeUserText(whti.ProductBatch.Product.DisplayName)).Append("&#160;&#160;").Append(whti.Amount).Append("<br />");
                    }
                    sb.Append("</p>")
                    .Append("</div>");
                }
            }

            // Fetches the schedule day whose Date is used in the next query.
            new ScheduleDayBO(OwningActivity.ScheduleDay).find();
            // Transactions for the referenced object on the schedule day; without a referenced
            // object the list is empty.
            List<WarehouseTransactionVO> allWarehouseTransactions = owningActivity.ReferencedObject != null ? WarehouseTransactionBO.ListByTargetDateAndOwner(owningActivity.ReferencedObject, owningActivity.ScheduleDay.Date, owningActivity.Owner as UserVO) : new List<WarehouseTransactionVO>();
            // Removes those already listed under the activity, so each transaction appears in only
            // one of the two sections. Unlike the section above, this heading is shown whenever
            // any transaction remains, even if none of them has items.
            if (whTransList != null)
                allWarehouseTransactions.RemoveAll(whTransList.Contains);
            if (allWarehouseTransactions.Count > 0)
            {
                sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                       .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                       .Append(LocalizeKey("txtWHTransferList", "Warehouse Transfers")).Append("</div><br />")
                       .Append("<p>");
                foreach (WarehouseTransactionVO wht in allWarehouseTransactions)
                {
                    if (allWarehouseTransactions.Count > 1)
                        sb.Append("<div style=\"font-size: 8pt; font-weight: bold;\">&#160;&#160;").Append(LocalizeKey("txtWHTransferListNo", "Warehouse Transfers no.")).Append(allWarehouseTransactions.IndexOf(wht)).Append("</div><br />");

                    foreach (WarehouseTransactionItemVO whti in wht.Items)
                        sb.Append("&#160;&#160;&#160;&#160;&#160;").Append(EscapeUserText(whti.ProductBatch.Product.DisplayName)).Append("&#160;&#160;").Append(whti.Amount).Append("<br />");
                }
                sb.Append("</p>")
                    .Append("</div>");
            }

            // Transfer orders render only for institution-type references with at least one
            // instance; an instance with no product values is skipped entirely.
            if (owningActivity.ReferencedObjectTypeGroup == TypeVO.TypeGroup.Institutions && TOinstanceList != null && TOinstanceList.Count > 0)
            {
                sb.Append("<br /><div style=\"font-size: 8pt; font-family: Verdana;\">")
                    .Append("<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">&#160;&#160;")
                    .Append(LocalizeKey("txtTransferOrderList", "Transfer Orders")).Append("</div><br />")
                    .Append("<p>");

                foreach (TOtemplateInstanceVO TOinstance in TOinstanceList)
                {
                    List<TOValueVO> lstTOValue = TOValueBO.GetProductItemsWithValuesForTOinstance(TOinstance, (owningActivity.ScheduleDay.Date != default ? owningActivity.ScheduleDay.Date : owningActivity.DateFrom));
                    if (lstTOValue == null || lstTOValue.Count == 0)
                        continue;

                    // Total of Value times Price. For example, 2 at 3.50 and 1 at 10 give 17.00,
                    // shown with two decimals and the currency of the first item.
                    var sum = lstTOValue.Sum(i => (decimal)i.Value * i.Price);

                    sb.Append("<div style=\"font-size: 8pt; font-weight: bold\">&#160;&#160;&#160;")
                        .Append(TOinstance.TOtemplate != null ? EscapeUserText(TOinstance.TOtemplate.Name) : "")
                        .Append("&#160;&#160;(").Append(LocalizeKey("txtTransferOrderInTotalOf", "in total of:")).Append(String.Format("{0:0.00}", sum)).Append(lstTOValue[0].TOitem.Currency.Abbreviation).Append(")</div><br />");

                    sb.Append("&#160;&#160;").Append(LocalizeKey("txtTransferOrderProductsList", "Transfer Order Products")).Append("<br />");
                    foreach (TOValueVO pvo in lstTOValue)
                    {
                        // Only positive quantities are listed, in this loop and in the presents
                        // and discounts loops.
                        if (pvo.Value > 0)
                            sb.Append("&#160;&#160;&#160;&#160;&#160;").Append(EscapeUserText(pvo.TOitem.Product.DisplayName)).Append(": ").Append(pvo.Value).Append("<br />");
                    }

                    // Presents are queried only when the instance has a warehouse.
                    if (TOinstance.Warehouse != null)
                    {
                        lstTOValue = TOValueBO.GetPresentItemsWithValuesForTOinstance(TOinstance, TOinstance.Warehouse, true, (owningActivity.ScheduleDay.Date != default ? owningActivity.ScheduleDay.Date : owningActivity.DateFrom));
                        sb.Append("&#160;&#160;").Append(LocalizeKey("txtTransferOrderPresentsList", "Transfer Order Presents")).Append("<br />");
                        foreach (TOValueVO pvo in lstTOValue)
                        {
                            if (pvo.Value > 0)
                                sb.Append("&#160;&#160;&#160;&#160;&#160;").Append(EscapeUserText(pvo.TOitem.Product.DisplayName)).Append(": ").Append(pvo.Value).Append("<br />");
                        }
                    }

                    lstTOValue = TOValueBO.GetDiscountItemsWithValuesForTOinstance(TOinstance, (owningActivity.ScheduleDay.Date != default ? owningActivity.ScheduleDay.Date : owningActivity.DateFrom));
                    // The discounts heading is written whenever the query returns a list, even an
                    // empty one. The product name is left blank when the item or its product is
                    // missing.
                    if (lstTOValue != null)
                    {
                        sb.Append("&#160;&#160;").Append(LocalizeKey("txtTransferOrderDiscountsList", "Transfer Order Discounts")).Append("<br />");
                        foreach (TOValueVO pvo in lstTOValue)
                        {
                            if (pvo.Value > 0)
                                sb.Append("&#160;&#160;&#160;&#160;&#160;").Append(pvo.TOitem != null && pvo.TOitem.Product != null ? EscapeUserText(pvo.TOitem.Product.DisplayName) : "").Append(": ").Append(pvo.Value).Append("<br />");
                        }
                    }
                }
                sb.Append("</p>")
                .Append("</div>");
            }



            // Clearing also removes lblAttachments, which InitializeComponent placed in the panel,
            // so it is added back as the first row.
            tableLayoutPanel1.Controls.Clear();
            if (ShowAttachments && StdResultDoc is not null && StdResultDoc.SelectSingleNode("/call-report/detail/attachments") != null && StdResultDoc.SelectSingleNode("/call-report/detail/attachments").ChildNodes.Count > 0)
            {
                tableLayoutPanel1.Controls.Add(lblAttachments);
                // Starts at 1 to count the heading row. The panel height is 22 pixels per row,
                // capped at 200: three attachments give 4 × 22 = 88, and nine give 220, which is
                // capped to 200.
                int numOfAtachments = 1;
                foreach (XmlNode node in StdResultDoc.SelectSingleNode("/call-report/detail/attachments").ChildNodes)
                {
                    LinkLabel ll = new LinkLabel();
                    // Each attachment node needs name and id attributes; the id, kept in Tag, is
                    // parsed as a Guid when the link is clicked.
                    ll.Text = node.Attributes["name"].Value.ToString();
                    ll.Tag = node.Attributes["id"].Value.ToString();
                    ll.AutoSize = true;
                    ll.LinkClicked += ll_LinkClicked;
                    tableLayoutPanel1.Controls.Add(ll);
                    numOfAtachments++;
                }
                tableLayoutPanel1.Height = numOfAtachments * 22 > 200 ? 200 : numOfAtachments * 22;
                tableLayoutPanel1.Visible = true;
            }
            else
                tableLayoutPanel1.Visible = false;

            // Target list first, then the XSLT output and the remaining sections.
            rtfMain.Xhtml = sb2.ToString() + sb;
        }

        /// <summary>
        /// CanViewAttachments is checked at click time, so a later refresh can change access for
        /// links already on screen. Otherwise the file is downloaded by the Guid in the link's Tag
        /// under its displayed name.
        /// </summary>
        private void ll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!CanViewAttachments)
            {
                welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show(Seltevan.Common.Utils.SharedStringsHelper.Text("UP_cantViewFile", "Unable to view file"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            LinkLabel ll = (LinkLabel)sender;
            welvolor.dalnetix.Client.Win.App.Services.UserProfileServices.DownloadFileAsync(new Guid(ll.Tag.ToString()), ll.Text, true, null);
        }


        /// <summary>
        /// Creates the text box only once, and later calls return at once; it is docked to fill the
        /// control and added after the designer's controls.
        /// </summary>
        private void loadRtfXmlText()
        {
            if (rtfMain != null) return;

            rtfMain = new Seltevan.Common.WinForms.Controls.RtfHtmlTextBox.RtfHtmlTextBoxCTRL();
            SuspendLayout();
            rtfMain.Parent = this;
            rtfMain.Dock = DockStyle.Fill;
            rtfMain.BorderStyle = BorderStyle.None;
            rtfMain.Location = new System.Drawing.Point(0, 0);
            rtfMain.Size = Size;
            rtfMain.BackColor = System.Drawing.Color.WhiteSmoke;
            rtfMain.LinkClicked += new LinkClickedEventHandler(rtfMain_LinkClicked);
            Controls.Add(rtfMain);
            ResumeLayout(false);
        }

        private void rtfMain_LinkClicked(object sender, LinkClickedEventArgs e)
        {
        }

        /// <summary>
        /// Designer layout: the "(none)" label anchored in the middle and the attachments panel
        /// docked at the bottom, with lblAttachments in its first row; the text box is not part of
        /// this layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblNone = new Infragistics.Win.Misc.UltraLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblAttachments = new Infragistics.Win.Misc.UltraLabel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblNone
            // 
            this.lblNone.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNone.Location = new System.Drawing.Point(37, 46);
            this.lblNone.Name = "lblNone";
            this.lblNone.Size = new System.Drawing.Size(227, 116);
            this.lblNone.TabIndex = 0;
            this.lblNone.Text = "(none)";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.lblAttachments, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 188);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(303, 22);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // lblAttachments
            // 
            this.lblAttachments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAttachments.Location = new System.Drawing.Point(3, 3);
            this.lblAttachments.Name = "lblAttachments";
            this.lblAttachments.Size = new System.Drawing.Size(297, 16);
            this.lblAttachments.TabIndex = 1;
            this.lblAttachments.Text = "Attachments:";
            // 
            // ActivityReportSummaryCTRL
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblNone);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ActivityReportSummaryCTRL";
            this.Size = new System.Drawing.Size(303, 210);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Escapes text for the XHTML output. Besides the markup characters, several punctuation
        /// marks become numeric character references, so "a:b" becomes "a&amp;#58;b". If any step
        /// throws, the text is returned unescaped.
        /// </summary>
        string EscapeUserText(string pText)
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder(pText);
                // The ampersand must be replaced first. If it ran later, it would re-escape the
                // entities the other replacements produce, so "a<b" would become "a&amp;lt;b"
                // instead of "a&lt;b". The remaining replacements only add entities that are
                // already complete, so their relative order does not matter.
                sb.Replace("&", "&amp;")
                  .Replace("\"", "&quot;")
                  .Replace("<", "&lt;")
                  .Replace(">", "&gt;")
                  .Replace("#", "&#35;")
                  .Replace("@", "&#64;")
                  .Replace(":", "&#58;")
                  .Replace("/", "&#47;")
                  .Replace("%", "&#37;")
                  .Replace("^", "&#94;")
                  .Replace("*", "&#42;")
                  .Replace("+", "&#43;")
                  .Replace("(", "&#40;")
                  .Replace(")", "&#41;")
                  .Replace("[", "&#91;")
                  .Replace("]", "&#93;");
                return sb.ToString();
            }
            catch
            {
                return pText;
            }
        }
        #endregion

    }
}
