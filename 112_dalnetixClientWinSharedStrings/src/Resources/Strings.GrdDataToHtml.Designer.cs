namespace dalnetix.Client.Win.SharedStrings.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        ///   Looks up a localized string similar to Related contract number .
        /// </summary>
        public static string grdData_RELATEDCONTRNUM_3100 {
            get {
                return ResourceManager.GetString("grdData_RELATEDCONTRNUM_3100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sector.
        /// </summary>
        public static string grdData_Spec1_Name {
            get {
                return ResourceManager.GetString("grdData_Spec1_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract status .
        /// </summary>
        public static string grdData_STATE_NAME {
            get {
                return ResourceManager.GetString("grdData_STATE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplier sort name .
        /// </summary>
        public static string grdData_SUPPLIER_SORTNAME {
            get {
                return ResourceManager.GetString("grdData_SUPPLIER_SORTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total price of product items.
        /// </summary>
        public static string grdData_TOTAL {
            get {
                return ResourceManager.GetString("grdData_TOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total price in secondary currency of provided invoicing items.
        /// </summary>
        public static string grdData_TOTAL_SEC {
            get {
                return ResourceManager.GetString("grdData_TOTAL_SEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract User org. unit .
        /// </summary>
        public static string grdData_USER_ORGUNIT {
            get {
                return ResourceManager.GetString("grdData_USER_ORGUNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ZIP code.
        /// </summary>
        public static string grdData_ZIP_3100 {
            get {
                return ResourceManager.GetString("grdData_ZIP_3100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        public static string grdDataTaskHistory_Finish {
            get {
                return ResourceManager.GetString("grdDataTaskHistory_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output.
        /// </summary>
        public static string grdDataTaskHistory_Output {
            get {
                return ResourceManager.GetString("grdDataTaskHistory_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string grdDataTaskHistory_ResultLocalized {
            get {
                return ResourceManager.GetString("grdDataTaskHistory_ResultLocalized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static string grdDataTaskHistory_Start {
            get {
                return ResourceManager.GetString("grdDataTaskHistory_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task name.
        /// </summary>
        public static string grdDataTaskHistory_TaskName {
            get {
                return ResourceManager.GetString("grdDataTaskHistory_TaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string grdDataTasks_Description {
            get {
                return ResourceManager.GetString("grdDataTasks_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled for user.
        /// </summary>
        public static string grdDataTasks_EnabledForUser {
            get {
                return ResourceManager.GetString("grdDataTasks_EnabledForUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last result.
        /// </summary>
        public static string grdDataTasks_LastResultLocalized {
            get {
                return ResourceManager.GetString("grdDataTasks_LastResultLocalized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last run time.
        /// </summary>
        public static string grdDataTasks_LastRunTime {
            get {
                return ResourceManager.GetString("grdDataTasks_LastRunTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedules.
        /// </summary>
        public static string grdDataTasks_ListSchedules {
            get {
                return ResourceManager.GetString("grdDataTasks_ListSchedules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string grdDataTasks_Name {
            get {
                return ResourceManager.GetString("grdDataTasks_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next run time.
        /// </summary>
        public static string grdDataTasks_NextRunTime {
            get {
                return ResourceManager.GetString("grdDataTasks_NextRunTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date to.
        /// </summary>
        public static string grdDateEnd {
            get {
                return ResourceManager.GetString("grdDateEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date from.
        /// </summary>
        public static string grdDateStart {
            get {
                return ResourceManager.GetString("grdDateStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string grdDescription {
            get {
                return ResourceManager.GetString("grdDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discounts.
        /// </summary>
        public static string grdDiscounts {
            get {
                return ResourceManager.GetString("grdDiscounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        public static string grdFields_cFieldName {
            get {
                return ResourceManager.GetString("grdFields_cFieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string grdFields_cFilterConditions {
            get {
                return ResourceManager.GetString("grdFields_cFilterConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Freeze.
        /// </summary>
        public static string grdFields_cFixedHeader {
            get {
                return ResourceManager.GetString("grdFields_cFixedHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort order.
        /// </summary>
        public static string grdFields_cGroupBySorder {
            get {
                return ResourceManager.GetString("grdFields_cGroupBySorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column.
        /// </summary>
        public static string grdFields_cGroupName {
            get {
                return ResourceManager.GetString("grdFields_cGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No. of employees.
        /// </summary>
        public static string grdHeadcount {
            get {
                return ResourceManager.GetString("grdHeadcount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GUID.
        /// </summary>
        public static string grdKey {
            get {
                return ResourceManager.GetString("grdKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery point.
        /// </summary>
        public static string grdLocation {
            get {
                return ResourceManager.GetString("grdLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string grdMain_cAction {
            get {
                return ResourceManager.GetString("grdMain_cAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount gross.
        /// </summary>
        public static string grdMain_cAmountGrossPri {
            get {
                return ResourceManager.GetString("grdMain_cAmountGrossPri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount gross secondary.
        /// </summary>
        public static string grdMain_cAmountGrossSec {
            get {
                return ResourceManager.GetString("grdMain_cAmountGrossSec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount net.
        /// </summary>
        public static string grdMain_cAmountNet {
            get {
                return ResourceManager.GetString("grdMain_cAmountNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount.
        /// </summary>
        public static string grdMain_cAmountPri {
            get {
                return ResourceManager.GetString("grdMain_cAmountPri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount sec.
        /// </summary>
        public static string grdMain_cAmountSec {
            get {
                return ResourceManager.GetString("grdMain_cAmountSec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost center.
        /// </summary>
        public static string grdMain_cCostCenter {
            get {
                return ResourceManager.GetString("grdMain_cCostCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string grdMain_cDate {
            get {
                return ResourceManager.GetString("grdMain_cDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date added.
        /// </summary>
        public static string grdMain_cDateAdd {
            get {
                return ResourceManager.GetString("grdMain_cDateAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date closed.
        /// </summary>
        public static string grdMain_cDateClosed {
            get {
                return ResourceManager.GetString("grdMain_cDateClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date created.
        /// </summary>
        public static string grdMain_cDateCreated {
            get {
                return ResourceManager.GetString("grdMain_cDateCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invoice No.
        /// </summary>
        public static string grdMain_cInvoiceNo {
            get {
                return ResourceManager.GetString("grdMain_cInvoiceNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linked assigned equipment.
        /// </summary>
        public static string grdMain_cLinkedCar {
            get {
                return ResourceManager.GetString("grdMain_cLinkedCar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Litres.
        /// </summary>
        public static string grdMain_cLitres {
            get {
                return ResourceManager.GetString("grdMain_cLitres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string grdMain_cName {
            get {
                return ResourceManager.GetString("grdMain_cName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No. of attachments.
        /// </summary>
        public static string grdMain_cNoOfAttachments {
            get {
                return ResourceManager.GetString("grdMain_cNoOfAttachments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        public static string grdMain_cNote {
            get {
                return ResourceManager.GetString("grdMain_cNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operator note.
        /// </summary>
        public static string grdMain_cOpNote {
            get {
                return ResourceManager.GetString("grdMain_cOpNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment method.
        /// </summary>
        public static string grdMain_cPaidVISA {
            get {
                return ResourceManager.GetString("grdMain_cPaidVISA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment due date.
        /// </summary>
        public static string grdMain_cPaymentDueDate {
            get {
                return ResourceManager.GetString("grdMain_cPaymentDueDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment type.
        /// </summary>
        public static string grdMain_cPaymentType {
            get {
                return ResourceManager.GetString("grdMain_cPaymentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact person status.
        /// </summary>
        public static string grdMain_cPersSpec1 {
            get {
                return ResourceManager.GetString("grdMain_cPersSpec1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Questionnaire valid until.
        /// </summary>
        public static string grdMain_cQnrValidUntil {
            get {
                return ResourceManager.GetString("grdMain_cQnrValidUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference object.
        /// </summary>
        public static string grdMain_cRefObjectDisplayName {
            get {
                return ResourceManager.GetString("grdMain_cRefObjectDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reviewer.
        /// </summary>
        public static string grdMain_cReviewer {
            get {
                return ResourceManager.GetString("grdMain_cReviewer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reviewer note.
        /// </summary>
        public static string grdMain_cReviewerNote {
            get {
                return ResourceManager.GetString("grdMain_cReviewerNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server time.
        /// </summary>
        public static string grdMain_cServerTime {
            get {
                return ResourceManager.GetString("grdMain_cServerTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string grdMain_cStatus {
            get {
                return ResourceManager.GetString("grdMain_cStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contractor.
        /// </summary>
        public static string grdMain_cSupplier {
            get {
                return ResourceManager.GetString("grdMain_cSupplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detail ID.
        /// </summary>
        public static string grdMain_cSupplierNo {
            get {
                return ResourceManager.GetString("grdMain_cSupplierNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Targets.
        /// </summary>
        public static string grdMain_cTargets {
            get {
                return ResourceManager.GetString("grdMain_cTargets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string grdMain_cType {
            get {
                return ResourceManager.GetString("grdMain_cType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string grdMain_cUserName {
            get {
                return ResourceManager.GetString("grdMain_cUserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ZIP Code.
        /// </summary>
        public static string grdMain_cZIPCode {
            get {
                return ResourceManager.GetString("grdMain_cZIPCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update validation error.
        /// </summary>
        public static string grdMain_UpdValErrA {
            get {
                return ResourceManager.GetString("grdMain_UpdValErrA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update validation error when deleting row.
        /// </summary>
        public static string grdMain_UpdValErrB {
            get {
                return ResourceManager.GetString("grdMain_UpdValErrB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string grdName {
            get {
                return ResourceManager.GetString("grdName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data to export.
        /// </summary>
        public static string grdNoDataToExport {
            get {
                return ResourceManager.GetString("grdNoDataToExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Planned price.
        /// </summary>
        public static string grdPlannedPrice {
            get {
                return ResourceManager.GetString("grdPlannedPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Received items.
        /// </summary>
        public static string grdReceivedItems {
            get {
                return ResourceManager.GetString("grdReceivedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send items.
        /// </summary>
        public static string grdSendItems {
            get {
                return ResourceManager.GetString("grdSendItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string grdState {
            get {
                return ResourceManager.GetString("grdState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string grdSum {
            get {
                return ResourceManager.GetString("grdSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Count of items.
        /// </summary>
        public static string grdSummaryCount {
            get {
                return ResourceManager.GetString("grdSummaryCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string grdSummarySum {
            get {
                return ResourceManager.GetString("grdSummarySum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string grdTargetGroups_cValidFrom {
            get {
                return ResourceManager.GetString("grdTargetGroups_cValidFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string grdTargetGroups_cValidTo {
            get {
                return ResourceManager.GetString("grdTargetGroups_cValidTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string grdTargets_cName {
            get {
                return ResourceManager.GetString("grdTargets_cName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string grdTasks_colDescription {
            get {
                return ResourceManager.GetString("grdTasks_colDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Task Info.
        /// </summary>
        public static string grdTasks_cTaskInfo {
            get {
                return ResourceManager.GetString("grdTasks_cTaskInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string grdTasks_cTaskStatus {
            get {
                return ResourceManager.GetString("grdTasks_cTaskStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string grdType {
            get {
                return ResourceManager.GetString("grdType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value; value|groupname;groupname|....
        /// </summary>
        public static string grdValue {
            get {
                return ResourceManager.GetString("grdValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Day.
        /// </summary>
        public static string grdWpSchedule_cDay {
            get {
                return ResourceManager.GetString("grdWpSchedule_cDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string grdWpSchedule_cFrom1 {
            get {
                return ResourceManager.GetString("grdWpSchedule_cFrom1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string grdWpSchedule_cFrom2 {
            get {
                return ResourceManager.GetString("grdWpSchedule_cFrom2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary.
        /// </summary>
        public static string grdWpSchedule_cPrimary {
            get {
                return ResourceManager.GetString("grdWpSchedule_cPrimary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string grdWpSchedule_cTo1 {
            get {
                return ResourceManager.GetString("grdWpSchedule_cTo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string grdWpSchedule_cTo2 {
            get {
                return ResourceManager.GetString("grdWpSchedule_cTo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong values.
        /// </summary>
        public static string grdWrongValues {
            get {
                return ResourceManager.GetString("grdWrongValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show columns.
        /// </summary>
        public static string GridConfig_frmCaption {
            get {
                return ResourceManager.GetString("GridConfig_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show columns.
        /// </summary>
        public static string GridConfig_lblCaption {
            get {
                return ResourceManager.GetString("GridConfig_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Drop a column header here to group by that column.
        /// </summary>
        public static string GridGroupByBoxPrompt {
            get {
                return ResourceManager.GetString("GridGroupByBoxPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to can be modified.
        /// </summary>
        public static string gridModified {
            get {
                return ResourceManager.GetString("gridModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net.
        /// </summary>
        public static string GrossToNet {
            get {
                return ResourceManager.GetString("GrossToNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grouped by.
        /// </summary>
        public static string grouped_by {
            get {
                return ResourceManager.GetString("grouped_by", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity counter.
        /// </summary>
        public static string grpActivityCounter {
            get {
                return ResourceManager.GetString("grpActivityCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional information.
        /// </summary>
        public static string grpAddInfo {
            get {
                return ResourceManager.GetString("grpAddInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string grpAddress {
            get {
                return ResourceManager.GetString("grpAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Answer.
        /// </summary>
        public static string grpAnswer {
            get {
                return ResourceManager.GetString("grpAnswer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bank.
        /// </summary>
        public static string grpBank {
            get {
                return ResourceManager.GetString("grpBank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brands.
        /// </summary>
        public static string grpBoxBrands {
            get {
                return ResourceManager.GetString("grpBoxBrands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contract num.
        /// </summary>
        public static string grpBoxContract {
            get {
                return ResourceManager.GetString("grpBoxContract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by organization.
        /// </summary>
        public static string grpBoxInst {
            get {
                return ResourceManager.GetString("grpBoxInst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string grpBoxInstProf {
            get {
                return ResourceManager.GetString("grpBoxInstProf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string grpBoxInstProfile {
            get {
                return ResourceManager.GetString("grpBoxInstProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string grpBoxInstType {
            get {
                return ResourceManager.GetString("grpBoxInstType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string grpBoxPersProf {
            get {
                return ResourceManager.GetString("grpBoxPersProf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string grpBoxPersProfile {
            get {
                return ResourceManager.GetString("grpBoxPersProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string grpBoxPersType {
            get {
                return ResourceManager.GetString("grpBoxPersType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product.
        /// </summary>
        public static string grpBoxProduct {
            get {
                return ResourceManager.GetString("grpBoxProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rep..
        /// </summary>
        public static string grpBoxSign {
            get {
                return ResourceManager.GetString("grpBoxSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by location.
        /// </summary>
        public static string grpboxSrchGeo {
            get {
                return ResourceManager.GetString("grpboxSrchGeo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by name.
        /// </summary>
        public static string grpboxSrchNames {
            get {
                return ResourceManager.GetString("grpboxSrchNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string grpBoxTextState {
            get {
                return ResourceManager.GetString("grpBoxTextState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rep.
        /// </summary>
        public static string grpBoxUser {
            get {
                return ResourceManager.GetString("grpBoxUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visit note.
        /// </summary>
        public static string grpBoxVisitNote {
            get {
                return ResourceManager.GetString("grpBoxVisitNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weeks.
        /// </summary>
        public static string grpBoxWeeks {
            get {
                return ResourceManager.GetString("grpBoxWeeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brands.
        /// </summary>
        public static string grpBrands {
            get {
                return ResourceManager.GetString("grpBrands", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chain members.
        /// </summary>
        public static string grpChainMembers {
            get {
                return ResourceManager.GetString("grpChainMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chain provider.
        /// </summary>
        public static string grpChainProvider {
            get {
                return ResourceManager.GetString("grpChainProvider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string grpCity {
            get {
                return ResourceManager.GetString("grpCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        public static string grpComment {
            get {
                return ResourceManager.GetString("grpComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string grpComment_Close {
            get {
                return ResourceManager.GetString("grpComment_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string grpComment_Create {
            get {
                return ResourceManager.GetString("grpComment_Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create and close.
        /// </summary>
        public static string grpComment_CreateAndClose {
            get {
                return ResourceManager.GetString("grpComment_CreateAndClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string grpComment_Delete {
            get {
                return ResourceManager.GetString("grpComment_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Commission detail.
        /// </summary>
        public static string grpCommissionDetail {
            get {
                return ResourceManager.GetString("grpCommissionDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string grpConditions {
            get {
                return ResourceManager.GetString("grpConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact.
        /// </summary>
        public static string grpContact {
            get {
                return ResourceManager.GetString("grpContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact details.
        /// </summary>
        public static string grpContactDetails {
            get {
                return ResourceManager.GetString("grpContactDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact hours.
        /// </summary>
        public static string grpContactHours {
            get {
                return ResourceManager.GetString("grpContactHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost center.
        /// </summary>
        public static string grpCostCenter {
            get {
                return ResourceManager.GetString("grpCostCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom fields.
        /// </summary>
        public static string grpCustomFields {
            get {
                return ResourceManager.GetString("grpCustomFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details for selected day.
        /// </summary>
        public static string grpDayDetails {
            get {
                return ResourceManager.GetString("grpDayDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string grpDescription {
            get {
                return ResourceManager.GetString("grpDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string grpDetail {
            get {
                return ResourceManager.GetString("grpDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string grpDetails {
            get {
                return ResourceManager.GetString("grpDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Distributor num.
        /// </summary>
        public static string grpDistributorNumber {
            get {
                return ResourceManager.GetString("grpDistributorNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string grpExpenseStatus {
            get {
                return ResourceManager.GetString("grpExpenseStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string grpExpenseType {
            get {
                return ResourceManager.GetString("grpExpenseType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string grpFilter {
            get {
                return ResourceManager.GetString("grpFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find controls.
        /// </summary>
        public static string grpFindControls {
            get {
                return ResourceManager.GetString("grpFindControls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        public static string grpFrequency {
            get {
                return ResourceManager.GetString("grpFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service type.
        /// </summary>
        public static string grpFSMType {
            get {
                return ResourceManager.GetString("grpFSMType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geo location.
        /// </summary>
        public static string grpGeoLocation {
            get {
                return ResourceManager.GetString("grpGeoLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string grpInfo {
            get {
                return ResourceManager.GetString("grpInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization.
        /// </summary>
        public static string grpInstitution {
            get {
                return ResourceManager.GetString("grpInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization detail.
        /// </summary>
        public static string grpInstitutionDetail {
            get {
                return ResourceManager.GetString("grpInstitutionDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organizational units.
        /// </summary>
        public static string grpInstUnit {
            get {
                return ResourceManager.GetString("grpInstUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend.
        /// </summary>
        public static string grpLegend {
            get {
                return ResourceManager.GetString("grpLegend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string grpLocation {
            get {
                return ResourceManager.GetString("grpLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main.
        /// </summary>
        public static string grpMain {
            get {
                return ResourceManager.GetString("grpMain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conditions.
        /// </summary>
        public static string grpMainCOConditions {
            get {
                return ResourceManager.GetString("grpMainCOConditions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string grpMainColor {
            get {
                return ResourceManager.GetString("grpMainColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Targetted organizations.
        /// </summary>
        public static string grpMainTOList {
            get {
                return ResourceManager.GetString("grpMainTOList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messages.
        /// </summary>
        public static string grpMessages {
            get {
                return ResourceManager.GetString("grpMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string grpMessageValidityDate {
            get {
                return ResourceManager.GetString("grpMessageValidityDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date modified.
        /// </summary>
        public static string grpModified {
            get {
                return ResourceManager.GetString("grpModified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        public static string grpNote {
            get {
                return ResourceManager.GetString("grpNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        public static string grpNotes {
            get {
                return ResourceManager.GetString("grpNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operator note.
        /// </summary>
        public static string grpOperatorNote {
            get {
                return ResourceManager.GetString("grpOperatorNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order num.
        /// </summary>
        public static string grpOrderNumber {
            get {
                return ResourceManager.GetString("grpOrderNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string grpOther {
            get {
                return ResourceManager.GetString("grpOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Period.
        /// </summary>
        public static string grpPeriod {
            get {
                return ResourceManager.GetString("grpPeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Period type.
        /// </summary>
        public static string grpPeriodType {
            get {
                return ResourceManager.GetString("grpPeriodType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact person detail.
        /// </summary>
        public static string grpPersonDetail {
            get {
                return ResourceManager.GetString("grpPersonDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact person.
        /// </summary>
        public static string grpPersonName {
            get {
                return ResourceManager.GetString("grpPersonName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        public static string grpPersonNote {
            get {
                return ResourceManager.GetString("grpPersonNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string grpPersonOther {
            get {
                return ResourceManager.GetString("grpPersonOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Photo.
        /// </summary>
        public static string grpPhoto {
            get {
                return ResourceManager.GetString("grpPhoto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture.
        /// </summary>
        public static string grpPicture {
            get {
                return ResourceManager.GetString("grpPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan.
        /// </summary>
        public static string grpPlan {
            get {
                return ResourceManager.GetString("grpPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Planned note.
        /// </summary>
        public static string grpPlannedNote {
            get {
                return ResourceManager.GetString("grpPlannedNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details of previous evnt.
        /// </summary>
        public static string grpPrevEventDetails {
            get {
                return ResourceManager.GetString("grpPrevEventDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products.
        /// </summary>
        public static string grpProducts {
            get {
                return ResourceManager.GetString("grpProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product select.
        /// </summary>
        public static string grpProductSelect {
            get {
                return ResourceManager.GetString("grpProductSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ratings.
        /// </summary>
        public static string grpRatings {
            get {
                return ResourceManager.GetString("grpRatings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Region.
        /// </summary>
        public static string grpRegion {
            get {
                return ResourceManager.GetString("grpRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rep select.
        /// </summary>
        public static string grpRepSelect {
            get {
                return ResourceManager.GetString("grpRepSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Requested changes.
        /// </summary>
        public static string grpReqChanges {
            get {
                return ResourceManager.GetString("grpReqChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schedule.
        /// </summary>
        public static string grpSchedule {
            get {
                return ResourceManager.GetString("grpSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization select.
        /// </summary>
        public static string grpSelectInstitution {
            get {
                return ResourceManager.GetString("grpSelectInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selection.
        /// </summary>
        public static string grpSelection {
            get {
                return ResourceManager.GetString("grpSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person select.
        /// </summary>
        public static string grpSelectPerson {
            get {
                return ResourceManager.GetString("grpSelectPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Representative select.
        /// </summary>
        public static string grpSelectRepresentative {
            get {
                return ResourceManager.GetString("grpSelectRepresentative", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show targetted.
        /// </summary>
        public static string grpShowTargeted {
            get {
                return ResourceManager.GetString("grpShowTargeted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specialization.
        /// </summary>
        public static string grpSpecialization {
            get {
                return ResourceManager.GetString("grpSpecialization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contractor.
        /// </summary>
        public static string grpSupplier {
            get {
                return ResourceManager.GetString("grpSupplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target list.
        /// </summary>
        public static string grpTargetList {
            get {
                return ResourceManager.GetString("grpTargetList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Targets.
        /// </summary>
        public static string grpTargets {
            get {
                return ResourceManager.GetString("grpTargets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target selector.
        /// </summary>
        public static string grpTargetSelector {
            get {
                return ResourceManager.GetString("grpTargetSelector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template.
        /// </summary>
        public static string grpTemplate {
            get {
                return ResourceManager.GetString("grpTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time range.
        /// </summary>
        public static string grpTimeRange {
            get {
                return ResourceManager.GetString("grpTimeRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timestamp.
        /// </summary>
        public static string grpTimeStamp {
            get {
                return ResourceManager.GetString("grpTimeStamp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Institution type.
        /// </summary>
        public static string grpType {
            get {
                return ResourceManager.GetString("grpType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update type.
        /// </summary>
        public static string grpUpdateType {
            get {
                return ResourceManager.GetString("grpUpdateType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User Notes.
        /// </summary>
        public static string grpUserNotes {
            get {
                return ResourceManager.GetString("grpUserNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visible signature.
        /// </summary>
        public static string grpVisibleSignature {
            get {
                return ResourceManager.GetString("grpVisibleSignature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visit date.
        /// </summary>
        public static string grpVisitDate {
            get {
                return ResourceManager.GetString("grpVisitDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse counter.
        /// </summary>
        public static string grpWarehouseCounter {
            get {
                return ResourceManager.GetString("grpWarehouseCounter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action.
        /// </summary>
        public static string grpWHActions {
            get {
                return ResourceManager.GetString("grpWHActions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select what you&apos;d like to do:.
        /// </summary>
        public static string grpWhatDoYouWantToDo {
            get {
                return ResourceManager.GetString("grpWhatDoYouWantToDo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contractor.
        /// </summary>
        public static string grpWholesalers {
            get {
                return ResourceManager.GetString("grpWholesalers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search here....
        /// </summary>
        public static string hintSearch {
            get {
                return ResourceManager.GetString("hintSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile and functions.
        /// </summary>
        public static string HomePage_frmCaption {
            get {
                return ResourceManager.GetString("HomePage_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait, it will take a while before data is loaded..
        /// </summary>
        public static string HP_delay {
            get {
                return ResourceManager.GetString("HP_delay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while data is loading.
        /// </summary>
        public static string HP_mandatoryWindow {
            get {
                return ResourceManager.GetString("HP_mandatoryWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization visits.
        /// </summary>
        public static string html_ACTIVITIES_CNT_INSTVISIT {
            get {
                return ResourceManager.GetString("html_ACTIVITIES_CNT_INSTVISIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other visits.
        /// </summary>
        public static string html_ACTIVITIES_CNT_OTHER {
            get {
                return ResourceManager.GetString("html_ACTIVITIES_CNT_OTHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact person visits.
        /// </summary>
        public static string html_ACTIVITIES_CNT_PERSVISIT {
            get {
                return ResourceManager.GetString("html_ACTIVITIES_CNT_PERSVISIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total realizations.
        /// </summary>
        public static string html_FOOTER_TOTAL {
            get {
                return ResourceManager.GetString("html_FOOTER_TOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Budget.
        /// </summary>
        public static string html_HEADER_BUDGET {
            get {
                return ResourceManager.GetString("html_HEADER_BUDGET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Payment.
        /// </summary>
        public static string html_HEADER_CITACK {
            get {
                return ResourceManager.GetString("html_HEADER_CITACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visits.
        /// </summary>
        public static string html_HEADER_CLIENTS {
            get {
                return ResourceManager.GetString("html_HEADER_CLIENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Congress.
        /// </summary>
        public static string html_HEADER_CONGRESS {
            get {
                return ResourceManager.GetString("html_HEADER_CONGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Financial.
        /// </summary>
        public static string html_HEADER_FINANCE {
            get {
                return ResourceManager.GetString("html_HEADER_FINANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency.
        /// </summary>
        public static string html_HEADER_FREQUENCY {
            get {
                return ResourceManager.GetString("html_HEADER_FREQUENCY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        public static string html_HEADER_MONTH {
            get {
                return ResourceManager.GetString("html_HEADER_MONTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products without sales.
        /// </summary>
        public static string html_HEADER_OTHER {
            get {
                return ResourceManager.GetString("html_HEADER_OTHER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity po.
        /// </summary>
        public static string html_HEADER_PLAN {
            get {
                return ResourceManager.GetString("html_HEADER_PLAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product.
        /// </summary>
        public static string html_HEADER_PRODUCT_NAME {
            get {
                return ResourceManager.GetString("html_HEADER_PRODUCT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Realised quantity.
        /// </summary>
        public static string html_HEADER_REAL {
            get {
                return ResourceManager.GetString("html_HEADER_REAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remain.
        /// </summary>
        public static string html_HEADER_REMAIN {
            get {
                return ResourceManager.GetString("html_HEADER_REMAIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders.
        /// </summary>
        public static string html_HEADER_SALES {
            get {
                return ResourceManager.GetString("html_HEADER_SALES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seminars.
        /// </summary>
        public static string html_HEADER_SEMINARY {
            get {
                return ResourceManager.GetString("html_HEADER_SEMINARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Landscape.
        /// </summary>
        public static string html_HEADER_SPECIALITY_NAME {
            get {
                return ResourceManager.GetString("html_HEADER_SPECIALITY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Studies.
        /// </summary>
        public static string html_HEADER_STUDIES {
            get {
                return ResourceManager.GetString("html_HEADER_STUDIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total calls.
        /// </summary>
        public static string html_HEADER_TOTAL_CALL {
            get {
                return ResourceManager.GetString("html_HEADER_TOTAL_CALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total in region.
        /// </summary>
        public static string html_HEADER_TOTAL_IN_REGION {
            get {
                return ResourceManager.GetString("html_HEADER_TOTAL_IN_REGION", resourceCulture);
            }
        }
    }
}
