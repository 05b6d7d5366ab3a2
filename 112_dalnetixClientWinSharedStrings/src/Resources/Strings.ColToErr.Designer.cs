namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {
        
        public static string colCertificateNotAfter {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colCertificateNotAfter", resourceCulture);
            }
        }
        
        public static string colCertificateNotBefore {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colCertificateNotBefore", resourceCulture);
            }
        }
        
        public static string colCertificateSubject {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colCertificateSubject", resourceCulture);
            }
        }
        
        public static string colCertificateUsageTexts {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colCertificateUsageTexts", resourceCulture);
            }
        }
        
        public static string colCHANGE_USER {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colCHANGE_USER", resourceCulture);
            }
        }
        
        public static string colChangeDate {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colChangeDate", resourceCulture);
            }
        }
        
        public static string colChangeType {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colChangeType", resourceCulture);
            }
        }
        
        public static string colChangeUser {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colChangeUser", resourceCulture);
            }
        }
        
        public static string colColumnName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colColumnName", resourceCulture);
            }
        }
        
        public static string colCurrentValue {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colCurrentValue", resourceCulture);
            }
        }
        
        public static string colDELTA {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colDELTA", resourceCulture);
            }
        }
        
        public static string colDescription {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colDescription", resourceCulture);
            }
        }
        
        public static string colDistrInstCode_Idno1 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colDistrInstCode_Idno1", resourceCulture);
            }
        }
        
        public static string colESTIMATE {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colESTIMATE", resourceCulture);
            }
        }
        
        public static string colFileName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colFileName", resourceCulture);
            }
        }
        
        public static string colFileSize {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colFileSize", resourceCulture);
            }
        }
        
        public static string colFREQUENCY {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colFREQUENCY", resourceCulture);
            }
        }
        
        public static string colLastResultButton {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colLastResultButton", resourceCulture);
            }
        }
        
        public static string colLastResultDate {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colLastResultDate", resourceCulture);
            }
        }
        
        public static string colLastResultUser {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colLastResultUser", resourceCulture);
            }
        }
        
        public static string colLASTVISIT {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colLASTVISIT", resourceCulture);
            }
        }
        
        public static string colMessageDescription {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colMessageDescription", resourceCulture);
            }
        }
        
        public static string colMessageTitle {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colMessageTitle", resourceCulture);
            }
        }
        
        public static string colOrgUnit {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colOrgUnit", resourceCulture);
            }
        }
        
        public static string colOriginalValue {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colOriginalValue", resourceCulture);
            }
        }
        
        public static string colPercetage {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colPercetage", resourceCulture);
            }
        }
        
        public static string colProdGroup {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colProdGroup", resourceCulture);
            }
        }
        
        public static string colPROFILE_LABEL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colPROFILE_LABEL", resourceCulture);
            }
        }
        
        public static string colPROFILE_VALUE {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colPROFILE_VALUE", resourceCulture);
            }
        }
        
        public static string colSINCE_LAST_VISIT {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colSINCE_LAST_VISIT", resourceCulture);
            }
        }
        
        public static string ColumnChart {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ColumnChart", resourceCulture);
            }
        }
        
        public static string ColumnChart3D {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ColumnChart3D", resourceCulture);
            }
        }

        public static string ColumnsAreaBackgroundText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ColumnsAreaBackgroundText", resourceCulture);
            }
        }
        
        public static string colUserName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colUserName", resourceCulture);
            }
        }
        
        public static string colVALID_FROM {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colVALID_FROM", resourceCulture);
            }
        }
        
        public static string colVALID_TO {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colVALID_TO", resourceCulture);
            }
        }
        
        public static string colValue {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colValue", resourceCulture);
            }
        }
        
        public static string colValueIsRecommendee {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colValueIsRecommendee", resourceCulture);
            }
        }
        
        public static string colValueIsRecommender {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("colValueIsRecommender", resourceCulture);
            }
        }
        
        public static string CommonGuiServices_dcContractNo {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CommonGuiServices_dcContractNo", resourceCulture);
            }
        }
        
        public static string CommonGuiServices_dcOwner {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CommonGuiServices_dcOwner", resourceCulture);
            }
        }
        
        public static string CommunicationError_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CommunicationError_frmCaption", resourceCulture);
            }
        }
        
        public static string CompanyName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        public static string CONCEPT_DISCARDED {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONCEPT_DISCARDED", resourceCulture);
            }
        }
        
        public static string CONCEPT_SENT {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONCEPT_SENT", resourceCulture);
            }
        }
        
        public static string CONFIRM_ATTACHMENT_OVERWRITE {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONFIRM_ATTACHMENT_OVERWRITE", resourceCulture);
            }
        }
        
        public static string ConfirmImpersonation_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ConfirmImpersonation_frmCaption", resourceCulture);
            }
        }
        
        public static string confirmSave {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("confirmSave", resourceCulture);
            }
        }
        
        public static string confirmSaveContactHours {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("confirmSaveContactHours", resourceCulture);
            }
        }
        
        public static string contr_deleteEntries_body {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("contr_deleteEntries_body", resourceCulture);
            }
        }
        
        public static string contr_deleteEntries_header {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("contr_deleteEntries_header", resourceCulture);
            }
        }
        
        public static string ContracChangeMultiStatesFRM {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ContracChangeMultiStatesFRM", resourceCulture);
            }
        }
        
        public static string Contract_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("Contract_frmCaption", resourceCulture);
            }
        }
        
        public static string ContractCommissionDetail_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ContractCommissionDetail_frmCaption", resourceCulture);
            }
        }
        
        public static string ContractList_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ContractList_frmCaption", resourceCulture);
            }
        }
        
        public static string CONTRACTS_ACCOUNT_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_ACCOUNT_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_ALL_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_ALL_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_APPROVED_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_APPROVED_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_CONCEPT_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_CONCEPT_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_DISCARDED_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_DISCARDED_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_NO_PAID_AREA_30DAYS_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_NO_PAID_AREA_30DAYS_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_NO_PAID_MY_30DAYS_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_NO_PAID_MY_30DAYS_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_PAID_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_PAID_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_RECEIVED_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_RECEIVED_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_SENT_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_SENT_LBL", resourceCulture);
            }
        }
        
        public static string CONTRACTS_TOBEAPPROVED_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CONTRACTS_TOBEAPPROVED_LBL", resourceCulture);
            }
        }
        
        public static string count_plan {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("count_plan", resourceCulture);
            }
        }
        
        public static string count_plan_perc {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("count_plan_perc", resourceCulture);
            }
        }
        
        public static string count_plan_perc_estimate {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("count_plan_perc_estimate", resourceCulture);
            }
        }
        
        public static string count_total {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("count_total", resourceCulture);
            }
        }
        
        public static string CreateActivityCloseDays {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CreateActivityCloseDays", resourceCulture);
            }
        }
        
        public static string CreateDiaries_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CreateDiaries_frmCaption", resourceCulture);
            }
        }
        
        public static string CreditCardNo {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CreditCardNo", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_ContactReportAmend {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_ContactReportAmend", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_ContactReportEdit {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_ContactReportEdit", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_ContactReportNA {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_ContactReportNA", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_ContactReportNew {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_ContactReportNew", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_ContactReportView {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_ContactReportView", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_Delete {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_Delete", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_Edit {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_Edit", resourceCulture);
            }
        }
        
        public static string ctxmnuMain_New {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ctxmnuMain_New", resourceCulture);
            }
        }
        
        public static string CubesDropDownInitialText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("CubesDropDownInitialText", resourceCulture);
            }
        }
        
        public static string data_Brand {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_Brand", resourceCulture);
            }
        }
        
        public static string data_CloseBalance {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_CloseBalance", resourceCulture);
            }
        }
        
        public static string data_CostCenter {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_CostCenter", resourceCulture);
            }
        }
        
        public static string data_Expenses {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_Expenses", resourceCulture);
            }
        }
        
        public static string data_ExpensesOutOfBalance {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_ExpensesOutOfBalance", resourceCulture);
            }
        }
        
        public static string data_Incomes {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_Incomes", resourceCulture);
            }
        }
        
        public static string data_IncomesOutOfBalance {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_IncomesOutOfBalance", resourceCulture);
            }
        }
        
        public static string data_OpenBalance {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_OpenBalance", resourceCulture);
            }
        }
        
        public static string data_Total {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("data_Total", resourceCulture);
            }
        }
        
        public static string DatabasesDropDownInitialText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DatabasesDropDownInitialText", resourceCulture);
            }
        }
        
        public static string DataCheckScheduleType_AfterSDsync {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckScheduleType_AfterSDsync", resourceCulture);
            }
        }
        
        public static string DataCheckScheduleType_AfterSync {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckScheduleType_AfterSync", resourceCulture);
            }
        }
        
        public static string DataCheckScheduleType_OnDemand {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckScheduleType_OnDemand", resourceCulture);
            }
        }
        
        public static string DataCheckStatus_Confirmed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckStatus_Confirmed", resourceCulture);
            }
        }
        
        public static string DataCheckStatus_ConfirmedFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckStatus_ConfirmedFailed", resourceCulture);
            }
        }
        
        public static string DataCheckStatus_Running {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckStatus_Running", resourceCulture);
            }
        }
        
        public static string DataCheckStatus_Unknown {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataCheckStatus_Unknown", resourceCulture);
            }
        }
        
        public static string DataDeploymentConfirmation_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DataDeploymentConfirmation_frmCaption", resourceCulture);
            }
        }
        
        public static string dataIsSpareCarFalse {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dataIsSpareCarFalse", resourceCulture);
            }
        }
        
        public static string dataIsSpareCarTrue {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dataIsSpareCarTrue", resourceCulture);
            }
        }
        
        public static string date {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("date", resourceCulture);
            }
        }
        
        public static string DateClose {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DateClose", resourceCulture);
            }
        }
        
        public static string DateEnd {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DateEnd", resourceCulture);
            }
        }
        
        public static string DateModified {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DateModified", resourceCulture);
            }
        }
        
        public static string DateStart {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DateStart", resourceCulture);
            }
        }
        
        public static string DateWarn {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DateWarn", resourceCulture);
            }
        }
        
        public static string day_in_brackets {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("day_in_brackets", resourceCulture);
            }
        }
        
        public static string dayFr {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dayFr", resourceCulture);
            }
        }
        
        public static string dayMo {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dayMo", resourceCulture);
            }
        }
        
        public static string DayOfTheWeek {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DayOfTheWeek", resourceCulture);
            }
        }
        
        public static string daySa {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("daySa", resourceCulture);
            }
        }
        
        public static string DaysFromLastVisit {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DaysFromLastVisit", resourceCulture);
            }
        }
        
        public static string daySu {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("daySu", resourceCulture);
            }
        }
        
        public static string dayTh {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dayTh", resourceCulture);
            }
        }
        
        public static string dayTu {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dayTu", resourceCulture);
            }
        }
        
        public static string dayWe {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dayWe", resourceCulture);
            }
        }
        
        public static string dcAccntNo {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcAccntNo", resourceCulture);
            }
        }
        
        public static string dcAmount1 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcAmount1", resourceCulture);
            }
        }
        
        public static string dcAmount2 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcAmount2", resourceCulture);
            }
        }
        
        public static string dcAmount3 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcAmount3", resourceCulture);
            }
        }
        
        public static string dcBankCode {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcBankCode", resourceCulture);
            }
        }
        
        public static string dcCID {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcCID", resourceCulture);
            }
        }
        
        public static string dcContractNo {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcContractNo", resourceCulture);
            }
        }
        
        public static string dcCostCenter1 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcCostCenter1", resourceCulture);
            }
        }
        
        public static string dcCostCenter2 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcCostCenter2", resourceCulture);
            }
        }
        
        public static string dcCostCenter3 {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcCostCenter3", resourceCulture);
            }
        }
        
        public static string dcDate {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcDate", resourceCulture);
            }
        }
        
        public static string dcFirstName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcFirstName", resourceCulture);
            }
        }
        
        public static string dcLastName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcLastName", resourceCulture);
            }
        }
        
        public static string dcNameCode {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcNameCode", resourceCulture);
            }
        }
        
        public static string dcOwner {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcOwner", resourceCulture);
            }
        }
        
        public static string dcPaid {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcPaid", resourceCulture);
            }
        }
        
        public static string dcPIN {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcPIN", resourceCulture);
            }
        }
        
        public static string dcSpecSymb {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcSpecSymb", resourceCulture);
            }
        }
        
        public static string dcTotal {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcTotal", resourceCulture);
            }
        }
        
        public static string dcType {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcType", resourceCulture);
            }
        }
        
        public static string dcZIP {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("dcZIP", resourceCulture);
            }
        }
        
        public static string DefaultAppointmentSubject {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DefaultAppointmentSubject", resourceCulture);
            }
        }
        
        public static string DefaultConfig {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DefaultConfig", resourceCulture);
            }
        }
        
        public static string DefaultSystemConfig {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DefaultSystemConfig", resourceCulture);
            }
        }
        
        public static string DeferredUpdateLayoutCheckBoxLabel {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DeferredUpdateLayoutCheckBoxLabel", resourceCulture);
            }
        }
        
        public static string DeleteBatchPrompt {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DeleteBatchPrompt", resourceCulture);
            }
        }
        
        public static string deleteFilter {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("deleteFilter", resourceCulture);
            }
        }
        
        public static string DeleteTransactionPrompt {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DeleteTransactionPrompt", resourceCulture);
            }
        }
        
        public static string DeleteValueConfirmationQuestion {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DeleteValueConfirmationQuestion", resourceCulture);
            }
        }
        
        public static string Detail {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("Detail", resourceCulture);
            }
        }
        
        public static string diaryStatus_COMPLETED {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("diaryStatus_COMPLETED", resourceCulture);
            }
        }
        
        public static string diaryStatus_OPEN {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("diaryStatus_OPEN", resourceCulture);
            }
        }
        
        public static string diaryStatus_REVIEWED {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("diaryStatus_REVIEWED", resourceCulture);
            }
        }
        
        public static string DigisignWebView2FRM_caption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DigisignWebView2FRM_caption", resourceCulture);
            }
        }
        
        public static string DimensionsAreaBackgroundText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DimensionsAreaBackgroundText", resourceCulture);
            }
        }
        
        public static string DisplayName {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DisplayName", resourceCulture);
            }
        }
        
        public static string DownloadingNewVersionProgress {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DownloadingNewVersionProgress", resourceCulture);
            }
        }
        
        public static string DoYouWantContinue {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DoYouWantContinue", resourceCulture);
            }
        }
        
        public static string DrawDescriptionWithSubjectNameAndDate {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DrawDescriptionWithSubjectNameAndDate", resourceCulture);
            }
        }
        
        public static string DynamicFields_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("DynamicFields_frmCaption", resourceCulture);
            }
        }
        
        public static string ED_BALANCE_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_BALANCE_LBL", resourceCulture);
            }
        }
        
        public static string ED_CLOSE_DATE_CURRENT_PERIOD_PLURAL_2_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_CLOSE_DATE_CURRENT_PERIOD_PLURAL_2_LBL", resourceCulture);
            }
        }
        
        public static string ED_CLOSE_DATE_CURRENT_PERIOD_PLURAL_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_CLOSE_DATE_CURRENT_PERIOD_PLURAL_LBL", resourceCulture);
            }
        }
        
        public static string ED_CLOSE_DATE_CURRENT_PERIOD_SINGULAR_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_CLOSE_DATE_CURRENT_PERIOD_SINGULAR_LBL", resourceCulture);
            }
        }
        
        public static string ED_ENTRIES_ADD_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_ENTRIES_ADD_LBL", resourceCulture);
            }
        }
        
        public static string ED_ENTRIES_ALL_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_ENTRIES_ALL_LBL", resourceCulture);
            }
        }
        
        public static string ED_ENTRIES_DEL_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_ENTRIES_DEL_LBL", resourceCulture);
            }
        }
        
        public static string ED_ENTRIES_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_ENTRIES_LBL", resourceCulture);
            }
        }
        
        public static string ED_ENTRIES_MOD_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_ENTRIES_MOD_LBL", resourceCulture);
            }
        }
        
        public static string ED_ENTRIES_OK_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_ENTRIES_OK_LBL", resourceCulture);
            }
        }
        
        public static string ED_LASTREV_PERIOD_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_LASTREV_PERIOD_LBL", resourceCulture);
            }
        }
        
        public static string ED_LBL {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_LBL", resourceCulture);
            }
        }
        
        public static string ED_NoOpenDiaryForDate {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_NoOpenDiaryForDate", resourceCulture);
            }
        }
        
        public static string ED_Track_ThereAlreadyIs {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ED_Track_ThereAlreadyIs", resourceCulture);
            }
        }
        
        public static string EditMulti_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EditMulti_frmCaption", resourceCulture);
            }
        }
        
        public static string EditMulti_lblCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EditMulti_lblCaption", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string emailEnterDescr {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("emailEnterDescr", resourceCulture);
            }
        }
        
        public static string EmptyBrackets {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EmptyBrackets", resourceCulture);
            }
        }
        
        public static string EmptyColumnsAreaText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EmptyColumnsAreaText", resourceCulture);
            }
        }
        
        public static string EmptyFiltersAreaText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EmptyFiltersAreaText", resourceCulture);
            }
        }
        
        public static string EmptyMeasuresAreaText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EmptyMeasuresAreaText", resourceCulture);
            }
        }
        
        public static string EmptyRowsAreaText {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EmptyRowsAreaText", resourceCulture);
            }
        }
        
        public static string EnterCertificatePassword {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("EnterCertificatePassword", resourceCulture);
            }
        }
        
        public static string entity_counter_ACT {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_ACT", resourceCulture);
            }
        }
        
        public static string entity_counter_CO {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_CO", resourceCulture);
            }
        }
        
        public static string entity_counter_ED {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_ED", resourceCulture);
            }
        }
        
        public static string entity_counter_ISS {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_ISS", resourceCulture);
            }
        }
        
        public static string entity_counter_TO {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_TO", resourceCulture);
            }
        }
        
        public static string entity_counter_tooltip_ACT {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_tooltip_ACT", resourceCulture);
            }
        }
        
        public static string entity_counter_tooltip_CO {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_tooltip_CO", resourceCulture);
            }
        }
        
        public static string entity_counter_tooltip_ED {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_tooltip_ED", resourceCulture);
            }
        }
        
        public static string entity_counter_tooltip_ISS {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_tooltip_ISS", resourceCulture);
            }
        }
        
        public static string entity_counter_tooltip_TO {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_tooltip_TO", resourceCulture);
            }
        }
        
        public static string entity_counter_tooltip_WH {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_tooltip_WH", resourceCulture);
            }
        }
        
        public static string entity_counter_WH {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("entity_counter_WH", resourceCulture);
            }
        }
        
        public static string Entry_frmCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("Entry_frmCaption", resourceCulture);
            }
        }
        
        public static string Entry_lblCaption {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("Entry_lblCaption", resourceCulture);
            }
        }
        
        public static string equation {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("equation", resourceCulture);
            }
        }
        
        public static string ErrAgentIdInvalid {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrAgentIdInvalid", resourceCulture);
            }
        }
        
        public static string ErrAgentNotFoundForContract {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrAgentNotFoundForContract", resourceCulture);
            }
        }
        
        public static string ErrConfigurationMustBeProvidedForTheShiftStateAction {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrConfigurationMustBeProvidedForTheShiftStateAction", resourceCulture);
            }
        }
        
        public static string ErrCopyValuesFromParentContractFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrCopyValuesFromParentContractFailed", resourceCulture);
            }
        }
        
        public static string ErrCopyValuesToNewTypeAndChangeTypeFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrCopyValuesToNewTypeAndChangeTypeFailed", resourceCulture);
            }
        }
        
        public static string ErrCountryRequired {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrCountryRequired", resourceCulture);
            }
        }
        
        public static string errDigisignFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errDigisignFailed", resourceCulture);
            }
        }
        
        public static string errChangeOwnerFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errChangeOwnerFailed", resourceCulture);
            }
        }
        
        public static string capChangeOwnerRequired {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("capChangeOwnerRequired", resourceCulture);
            }
        }
        
        public static string ErrEmailTemplateNameMustBeProvidedForTheShiftStateAction {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrEmailTemplateNameMustBeProvidedForTheShiftStateAction", resourceCulture);
            }
        }
        
        public static string errG2NInstitutionNotFound {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errG2NInstitutionNotFound", resourceCulture);
            }
        }
        
        public static string errG2NTemplateNotAvailable {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errG2NTemplateNotAvailable", resourceCulture);
            }
        }
        
        public static string ErrInvalidEmail {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrInvalidEmail", resourceCulture);
            }
        }
        
        public static string ErrLoginRequired {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrLoginRequired", resourceCulture);
            }
        }
        
        public static string ErrMailAddressIncomplete {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("ErrMailAddressIncomplete", resourceCulture);
            }
        }
        
        public static string errmsgDelFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errmsgDelFailed", resourceCulture);
            }
        }
        
        public static string errMsgParenContractNotAvailableSupplierNotAmongTargetsFromDatabase {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errMsgParenContractNotAvailableSupplierNotAmongTargetsFromDatabase", resourceCulture);
            }
        }
        
        public static string errMsgParentContractNotAvailableTargetsFromDatabaseNotSet {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errMsgParentContractNotAvailableTargetsFromDatabaseNotSet", resourceCulture);
            }
        }
        
        public static string errmsgReadOnly {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errmsgReadOnly", resourceCulture);
            }
        }
        
        public static string errmsgSaveFailed {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errmsgSaveFailed", resourceCulture);
            }
        }
        
        public static string errMultipleContactFieldShouldBeNonEmpty {
            get {
                return global::dalnetix.Client.Win.SharedStrings.Resources.Strings.ResourceManager.GetString("errMultipleContactFieldShouldBeNonEmpty", resourceCulture);
            }
        }
    }
}
