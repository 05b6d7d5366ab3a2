namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {
        
        public static string lblVATIN {
            get {
                return ResourceManager.GetString("lblVATIN", resourceCulture);
            }
        }
        
        public static string lblVerifyNewPassword {
            get {
                return ResourceManager.GetString("lblVerifyNewPassword", resourceCulture);
            }
        }
        
        public static string lblViewInfo {
            get {
                return ResourceManager.GetString("lblViewInfo", resourceCulture);
            }
        }
        
        public static string lblVisit {
            get {
                return ResourceManager.GetString("lblVisit", resourceCulture);
            }
        }
        
        public static string lblWarning {
            get {
                return ResourceManager.GetString("lblWarning", resourceCulture);
            }
        }
        
        public static string lblWarningCCHMS {
            get {
                return ResourceManager.GetString("lblWarningCCHMS", resourceCulture);
            }
        }
        
        public static string lblWe {
            get {
                return ResourceManager.GetString("lblWe", resourceCulture);
            }
        }
        
        public static string lblWeblinks {
            get {
                return ResourceManager.GetString("lblWeblinks", resourceCulture);
            }
        }
        
        public static string lblWhat0 {
            get {
                return ResourceManager.GetString("lblWhat0", resourceCulture);
            }
        }
        
        public static string lblWhat1 {
            get {
                return ResourceManager.GetString("lblWhat1", resourceCulture);
            }
        }
        
        public static string lblWhat2 {
            get {
                return ResourceManager.GetString("lblWhat2", resourceCulture);
            }
        }
        
        public static string lblWhat3 {
            get {
                return ResourceManager.GetString("lblWhat3", resourceCulture);
            }
        }
        
        public static string lblWorking {
            get {
                return ResourceManager.GetString("lblWorking", resourceCulture);
            }
        }
        
        public static string lblYear {
            get {
                return ResourceManager.GetString("lblYear", resourceCulture);
            }
        }
        
        public static string lblZip {
            get {
                return ResourceManager.GetString("lblZip", resourceCulture);
            }
        }
        
        public static string lblZIPCode {
            get {
                return ResourceManager.GetString("lblZIPCode", resourceCulture);
            }
        }
        
        public static string lbTOcloseDay {
            get {
                return ResourceManager.GetString("lbTOcloseDay", resourceCulture);
            }
        }
        
        public static string lbTransactionsCloseDay {
            get {
                return ResourceManager.GetString("lbTransactionsCloseDay", resourceCulture);
            }
        }
        
        public static string lbTransferedItems {
            get {
                return ResourceManager.GetString("lbTransferedItems", resourceCulture);
            }
        }
        
        public static string lbWarehosue {
            get {
                return ResourceManager.GetString("lbWarehosue", resourceCulture);
            }
        }
        
        public static string legend_ACCOUNT {
            get {
                return ResourceManager.GetString("legend_ACCOUNT", resourceCulture);
            }
        }
        
        public static string legend_APPROVED {
            get {
                return ResourceManager.GetString("legend_APPROVED", resourceCulture);
            }
        }
        
        public static string legend_CONCEPT {
            get {
                return ResourceManager.GetString("legend_CONCEPT", resourceCulture);
            }
        }
        
        public static string legend_DISCARDED {
            get {
                return ResourceManager.GetString("legend_DISCARDED", resourceCulture);
            }
        }
        
        public static string legend_PAID {
            get {
                return ResourceManager.GetString("legend_PAID", resourceCulture);
            }
        }
        
        public static string legend_RECEIVED {
            get {
                return ResourceManager.GetString("legend_RECEIVED", resourceCulture);
            }
        }
        
        public static string legend_SENT {
            get {
                return ResourceManager.GetString("legend_SENT", resourceCulture);
            }
        }
        
        public static string legend_TOBEAPPROVED {
            get {
                return ResourceManager.GetString("legend_TOBEAPPROVED", resourceCulture);
            }
        }
        
        public static string LineChart {
            get {
                return ResourceManager.GetString("LineChart", resourceCulture);
            }
        }
        
        public static string LinkCopiedToClipboard {
            get {
                return ResourceManager.GetString("LinkCopiedToClipboard", resourceCulture);
            }
        }
        
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        public static string llblTotalSK {
            get {
                return ResourceManager.GetString("llblTotalSK", resourceCulture);
            }
        }
        
        public static string loading {
            get {
                return ResourceManager.GetString("loading", resourceCulture);
            }
        }
        
        public static string Login_frmCaption {
            get {
                return ResourceManager.GetString("Login_frmCaption", resourceCulture);
            }
        }
        
        public static string lstPeriodType {
            get {
                return ResourceManager.GetString("lstPeriodType", resourceCulture);
            }
        }
        
        public static string lvwMain_colAnswer {
            get {
                return ResourceManager.GetString("lvwMain_colAnswer", resourceCulture);
            }
        }
        
        public static string lvwMain_colGroup {
            get {
                return ResourceManager.GetString("lvwMain_colGroup", resourceCulture);
            }
        }
        
        public static string lvwMain_colId {
            get {
                return ResourceManager.GetString("lvwMain_colId", resourceCulture);
            }
        }
        
        public static string lvwMain_colKey {
            get {
                return ResourceManager.GetString("lvwMain_colKey", resourceCulture);
            }
        }
        
        public static string lvwMain_colNo {
            get {
                return ResourceManager.GetString("lvwMain_colNo", resourceCulture);
            }
        }
        
        public static string lvwMain_colProfile {
            get {
                return ResourceManager.GetString("lvwMain_colProfile", resourceCulture);
            }
        }
        
        public static string lvwMain_colQuestion {
            get {
                return ResourceManager.GetString("lvwMain_colQuestion", resourceCulture);
            }
        }
        
        public static string lvwMain_colValue {
            get {
                return ResourceManager.GetString("lvwMain_colValue", resourceCulture);
            }
        }
        
        public static string mailkit_empty {
            get {
                return ResourceManager.GetString("mailkit_empty", resourceCulture);
            }
        }
        
        public static string mailkit_error {
            get {
                return ResourceManager.GetString("mailkit_error", resourceCulture);
            }
        }
        
        public static string mailkit_offline {
            get {
                return ResourceManager.GetString("mailkit_offline", resourceCulture);
            }
        }
        
        public static string MainURcaption {
            get {
                return ResourceManager.GetString("MainURcaption", resourceCulture);
            }
        }
        
        public static string map_HomeAddress {
            get {
                return ResourceManager.GetString("map_HomeAddress", resourceCulture);
            }
        }
        
        public static string MarkTopClients_frmCaption {
            get {
                return ResourceManager.GetString("MarkTopClients_frmCaption", resourceCulture);
            }
        }
        
        public static string MeasureFilterAddButtonText {
            get {
                return ResourceManager.GetString("MeasureFilterAddButtonText", resourceCulture);
            }
        }
        
        public static string MeasureFilterAllText {
            get {
                return ResourceManager.GetString("MeasureFilterAllText", resourceCulture);
            }
        }
        
        public static string MeasureFilterAnyText {
            get {
                return ResourceManager.GetString("MeasureFilterAnyText", resourceCulture);
            }
        }
        
        public static string MeasureFilterClearAllButtonText {
            get {
                return ResourceManager.GetString("MeasureFilterClearAllButtonText", resourceCulture);
            }
        }
        
        public static string MeasureFilterDropdownMatchingText {
            get {
                return ResourceManager.GetString("MeasureFilterDropdownMatchingText", resourceCulture);
            }
        }
        
        public static string MeasureFilterText {
            get {
                return ResourceManager.GetString("MeasureFilterText", resourceCulture);
            }
        }
        
        public static string MeasureGroupsDropDownInitialText {
            get {
                return ResourceManager.GetString("MeasureGroupsDropDownInitialText", resourceCulture);
            }
        }
        
        public static string MeasuresAreaBackgroundText {
            get {
                return ResourceManager.GetString("MeasuresAreaBackgroundText", resourceCulture);
            }
        }
        
        public static string mnu_Issues {
            get {
                return ResourceManager.GetString("mnu_Issues", resourceCulture);
            }
        }
        
        public static string mnuActivities {
            get {
                return ResourceManager.GetString("mnuActivities", resourceCulture);
            }
        }
        
        public static string mnuActivities_MultiEntry {
            get {
                return ResourceManager.GetString("mnuActivities_MultiEntry", resourceCulture);
            }
        }
        
        public static string mnuActivities_Planning {
            get {
                return ResourceManager.GetString("mnuActivities_Planning", resourceCulture);
            }
        }
        
        public static string mnuActivitiesSS {
            get {
                return ResourceManager.GetString("mnuActivitiesSS", resourceCulture);
            }
        }
        
        public static string mnuCatalogs {
            get {
                return ResourceManager.GetString("mnuCatalogs", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_Export {
            get {
                return ResourceManager.GetString("mnuCatalogs_Export", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_Import {
            get {
                return ResourceManager.GetString("mnuCatalogs_Import", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_Institutions {
            get {
                return ResourceManager.GetString("mnuCatalogs_Institutions", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_OrgStructure {
            get {
                return ResourceManager.GetString("mnuCatalogs_OrgStructure", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_Persons {
            get {
                return ResourceManager.GetString("mnuCatalogs_Persons", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_ProductPrice {
            get {
                return ResourceManager.GetString("mnuCatalogs_ProductPrice", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_Search {
            get {
                return ResourceManager.GetString("mnuCatalogs_Search", resourceCulture);
            }
        }
        
        public static string mnuCatalogs_TM {
            get {
                return ResourceManager.GetString("mnuCatalogs_TM", resourceCulture);
            }
        }
        
        public static string mnuCatalogsSS {
            get {
                return ResourceManager.GetString("mnuCatalogsSS", resourceCulture);
            }
        }
        
        public static string mnuEventManagement {
            get {
                return ResourceManager.GetString("mnuEventManagement", resourceCulture);
            }
        }
        
        public static string mnuFinance {
            get {
                return ResourceManager.GetString("mnuFinance", resourceCulture);
            }
        }
        
        public static string mnuFinance_Contracts {
            get {
                return ResourceManager.GetString("mnuFinance_Contracts", resourceCulture);
            }
        }
        
        public static string mnuFinance_ExpDiary {
            get {
                return ResourceManager.GetString("mnuFinance_ExpDiary", resourceCulture);
            }
        }
        
        public static string mnuHelp {
            get {
                return ResourceManager.GetString("mnuHelp", resourceCulture);
            }
        }
        
        public static string mnuHelp_About {
            get {
                return ResourceManager.GetString("mnuHelp_About", resourceCulture);
            }
        }
        
        public static string mnuHelp_HotLine {
            get {
                return ResourceManager.GetString("mnuHelp_HotLine", resourceCulture);
            }
        }
        
        public static string mnuHelp_Index {
            get {
                return ResourceManager.GetString("mnuHelp_Index", resourceCulture);
            }
        }
        
        public static string mnuHelpSS {
            get {
                return ResourceManager.GetString("mnuHelpSS", resourceCulture);
            }
        }
        
        public static string mnuHome {
            get {
                return ResourceManager.GetString("mnuHome", resourceCulture);
            }
        }
        
        public static string mnuHome_HomePage {
            get {
                return ResourceManager.GetString("mnuHome_HomePage", resourceCulture);
            }
        }
        
        public static string mnuHomeSS {
            get {
                return ResourceManager.GetString("mnuHomeSS", resourceCulture);
            }
        }
        
        public static string mnuLinks {
            get {
                return ResourceManager.GetString("mnuLinks", resourceCulture);
            }
        }
        
        public static string mnuPlanning {
            get {
                return ResourceManager.GetString("mnuPlanning", resourceCulture);
            }
        }
        
        public static string mnuReports {
            get {
                return ResourceManager.GetString("mnuReports", resourceCulture);
            }
        }
        
        public static string mnuReports_ExpenseDiary {
            get {
                return ResourceManager.GetString("mnuReports_ExpenseDiary", resourceCulture);
            }
        }
        
        public static string mnuReports_Manager {
            get {
                return ResourceManager.GetString("mnuReports_Manager", resourceCulture);
            }
        }
        
        public static string mnuReports_Planner {
            get {
                return ResourceManager.GetString("mnuReports_Planner", resourceCulture);
            }
        }
        
        public static string mnuReports_Rep1 {
            get {
                return ResourceManager.GetString("mnuReports_Rep1", resourceCulture);
            }
        }
        
        public static string mnuReports_SpecializationVisits {
            get {
                return ResourceManager.GetString("mnuReports_SpecializationVisits", resourceCulture);
            }
        }
        
        public static string mnuReports_TM_Report {
            get {
                return ResourceManager.GetString("mnuReports_TM_Report", resourceCulture);
            }
        }
        
        public static string mnuReports_Warehouse {
            get {
                return ResourceManager.GetString("mnuReports_Warehouse", resourceCulture);
            }
        }
        
        public static string mnuReportsSS {
            get {
                return ResourceManager.GetString("mnuReportsSS", resourceCulture);
            }
        }
        
        public static string mnuSalesData {
            get {
                return ResourceManager.GetString("mnuSalesData", resourceCulture);
            }
        }
        
        public static string mnuSalesData_Main {
            get {
                return ResourceManager.GetString("mnuSalesData_Main", resourceCulture);
            }
        }
        
        public static string mnuService {
            get {
                return ResourceManager.GetString("mnuService", resourceCulture);
            }
        }
        
        public static string mnuService_RefreshDynamicUserProfiles {
            get {
                return ResourceManager.GetString("mnuService_RefreshDynamicUserProfiles", resourceCulture);
            }
        }
        
        public static string mnuService_RefreshDynFields {
            get {
                return ResourceManager.GetString("mnuService_RefreshDynFields", resourceCulture);
            }
        }
        
        public static string mnuSync {
            get {
                return ResourceManager.GetString("mnuSync", resourceCulture);
            }
        }
        
        public static string mnuSync_Maintenance {
            get {
                return ResourceManager.GetString("mnuSync_Maintenance", resourceCulture);
            }
        }
        
        public static string mnuSync_PdaConfigure {
            get {
                return ResourceManager.GetString("mnuSync_PdaConfigure", resourceCulture);
            }
        }
        
        public static string mnuSync_PdaDataRun {
            get {
                return ResourceManager.GetString("mnuSync_PdaDataRun", resourceCulture);
            }
        }
        
        public static string mnuSync_PersonOnlineEdit {
            get {
                return ResourceManager.GetString("mnuSync_PersonOnlineEdit", resourceCulture);
            }
        }
        
        public static string mnuSync_RemoteSupport {
            get {
                return ResourceManager.GetString("mnuSync_RemoteSupport", resourceCulture);
            }
        }
        
        public static string mnuSync_ServerApp {
            get {
                return ResourceManager.GetString("mnuSync_ServerApp", resourceCulture);
            }
        }
        
        public static string mnuSync_ServerDataHist {
            get {
                return ResourceManager.GetString("mnuSync_ServerDataHist", resourceCulture);
            }
        }
        
        public static string mnuSync_ServerDataNew {
            get {
                return ResourceManager.GetString("mnuSync_ServerDataNew", resourceCulture);
            }
        }
        
        public static string mnuSync_ServerDataRun {
            get {
                return ResourceManager.GetString("mnuSync_ServerDataRun", resourceCulture);
            }
        }
        
        public static string mnuSync_UpdateRequests {
            get {
                return ResourceManager.GetString("mnuSync_UpdateRequests", resourceCulture);
            }
        }
        
        public static string mnuSyncSS {
            get {
                return ResourceManager.GetString("mnuSyncSS", resourceCulture);
            }
        }
        
        public static string mnuTools {
            get {
                return ResourceManager.GetString("mnuTools", resourceCulture);
            }
        }
        
        public static string mnuTools_About {
            get {
                return ResourceManager.GetString("mnuTools_About", resourceCulture);
            }
        }
        
        public static string mnuTools_Admin {
            get {
                return ResourceManager.GetString("mnuTools_Admin", resourceCulture);
            }
        }
        
        public static string mnuTools_ChangePassword {
            get {
                return ResourceManager.GetString("mnuTools_ChangePassword", resourceCulture);
            }
        }
        
        public static string mnuTools_Culture {
            get {
                return ResourceManager.GetString("mnuTools_Culture", resourceCulture);
            }
        }
        
        public static string mnuTools_ExternalTools {
            get {
                return ResourceManager.GetString("mnuTools_ExternalTools", resourceCulture);
            }
        }
        
        public static string mnuTools_ExternalTools_PharMapa {
            get {
                return ResourceManager.GetString("mnuTools_ExternalTools_PharMapa", resourceCulture);
            }
        }
        
        public static string mnuTools_Options {
            get {
                return ResourceManager.GetString("mnuTools_Options", resourceCulture);
            }
        }
        
        public static string mnuTools_Scheduled_Tasks {
            get {
                return ResourceManager.GetString("mnuTools_Scheduled_Tasks", resourceCulture);
            }
        }
        
        public static string mnuTools_Support {
            get {
                return ResourceManager.GetString("mnuTools_Support", resourceCulture);
            }
        }
        
        public static string mnuTools_UserProfile {
            get {
                return ResourceManager.GetString("mnuTools_UserProfile", resourceCulture);
            }
        }
        
        public static string mnuToolsSS {
            get {
                return ResourceManager.GetString("mnuToolsSS", resourceCulture);
            }
        }
        
        public static string mnuTransferOrders {
            get {
                return ResourceManager.GetString("mnuTransferOrders", resourceCulture);
            }
        }
        
        public static string mnuUpdateRequests {
            get {
                return ResourceManager.GetString("mnuUpdateRequests", resourceCulture);
            }
        }
        
        public static string mnuUpdateRequests_CostCenter {
            get {
                return ResourceManager.GetString("mnuUpdateRequests_CostCenter", resourceCulture);
            }
        }
        
        public static string mnuUpdateRequests_User {
            get {
                return ResourceManager.GetString("mnuUpdateRequests_User", resourceCulture);
            }
        }
        
        public static string mnuWarehouse {
            get {
                return ResourceManager.GetString("mnuWarehouse", resourceCulture);
            }
        }
        
        public static string mnuWarehouse_Main {
            get {
                return ResourceManager.GetString("mnuWarehouse_Main", resourceCulture);
            }
        }
        
        public static string month {
            get {
                return ResourceManager.GetString("month", resourceCulture);
            }
        }
        
        public static string MoreThanOneAttachment {
            get {
                return ResourceManager.GetString("MoreThanOneAttachment", resourceCulture);
            }
        }
        
        public static string msg_ActionCompleted {
            get {
                return ResourceManager.GetString("msg_ActionCompleted", resourceCulture);
            }
        }
        
        public static string MSG_AutoRestart {
            get {
                return ResourceManager.GetString("MSG_AutoRestart", resourceCulture);
            }
        }
        
        public static string MSG_AutoRestart_Header {
            get {
                return ResourceManager.GetString("MSG_AutoRestart_Header", resourceCulture);
            }
        }
        
        public static string MSG_AutoRestart_ok_only {
            get {
                return ResourceManager.GetString("MSG_AutoRestart_ok_only", resourceCulture);
            }
        }
        
        public static string msg_delete {
            get {
                return ResourceManager.GetString("msg_delete", resourceCulture);
            }
        }
        
        public static string msg_deleteGeneral {
            get {
                return ResourceManager.GetString("msg_deleteGeneral", resourceCulture);
            }
        }
        
        public static string msg_errRemoteProcessingCheckConnectivity {
            get {
                return ResourceManager.GetString("msg_errRemoteProcessingCheckConnectivity", resourceCulture);
            }
        }
        
        public static string msg_g2n_bulk_Action_were_made {
            get {
                return ResourceManager.GetString("msg_g2n_bulk_Action_were_made", resourceCulture);
            }
        }
        
        public static string msg_g2n_bulk_wrong_validity {
            get {
                return ResourceManager.GetString("msg_g2n_bulk_wrong_validity", resourceCulture);
            }
        }
        
        public static string msg_g2n_confirmation_email_send {
            get {
                return ResourceManager.GetString("msg_g2n_confirmation_email_send", resourceCulture);
            }
        }
        
        public static string msg_g2n_email_not_send {
            get {
                return ResourceManager.GetString("msg_g2n_email_not_send", resourceCulture);
            }
        }
        
        public static string msg_g2n_email_send {
            get {
                return ResourceManager.GetString("msg_g2n_email_send", resourceCulture);
            }
        }
        
        public static string msg_g2n_new_price_is_bigger {
            get {
                return ResourceManager.GetString("msg_g2n_new_price_is_bigger", resourceCulture);
            }
        }
        
        public static string msg_g2n_noOperation {
            get {
                return ResourceManager.GetString("msg_g2n_noOperation", resourceCulture);
            }
        }
        
        public static string msg_g2n_noProductSelected {
            get {
                return ResourceManager.GetString("msg_g2n_noProductSelected", resourceCulture);
            }
        }
        
        public static string msg_g2n_wrongDIC {
            get {
                return ResourceManager.GetString("msg_g2n_wrongDIC", resourceCulture);
            }
        }
        
        public static string MSG_NoRights {
            get {
                return ResourceManager.GetString("MSG_NoRights", resourceCulture);
            }
        }
        
        public static string MSG_NoRights_Clone {
            get {
                return ResourceManager.GetString("MSG_NoRights_Clone", resourceCulture);
            }
        }
        
        public static string msg_Overwrite {
            get {
                return ResourceManager.GetString("msg_Overwrite", resourceCulture);
            }
        }
        
        public static string msg_readonly {
            get {
                return ResourceManager.GetString("msg_readonly", resourceCulture);
            }
        }
        
        public static string msg_syncOnExitDisconnected {
            get {
                return ResourceManager.GetString("msg_syncOnExitDisconnected", resourceCulture);
            }
        }
        
        public static string MSG_Warning {
            get {
                return ResourceManager.GetString("MSG_Warning", resourceCulture);
            }
        }
        
        public static string msgActClosed {
            get {
                return ResourceManager.GetString("msgActClosed", resourceCulture);
            }
        }
        
        public static string msgActClosedCR {
            get {
                return ResourceManager.GetString("msgActClosedCR", resourceCulture);
            }
        }
        
        public static string msgActCreated {
            get {
                return ResourceManager.GetString("msgActCreated", resourceCulture);
            }
        }
        
        public static string msgActInFutureCR {
            get {
                return ResourceManager.GetString("msgActInFutureCR", resourceCulture);
            }
        }
        
        public static string msgActivitiesToClose {
            get {
                return ResourceManager.GetString("msgActivitiesToClose", resourceCulture);
            }
        }
        
        public static string msgActivityClosed {
            get {
                return ResourceManager.GetString("msgActivityClosed", resourceCulture);
            }
        }
        
        public static string MsgActivityReportIsRequired {
            get {
                return ResourceManager.GetString("MsgActivityReportIsRequired", resourceCulture);
            }
        }
        
        public static string msgAddTrgPers {
            get {
                return ResourceManager.GetString("msgAddTrgPers", resourceCulture);
            }
        }
        
        public static string msgAddTrgs {
            get {
                return ResourceManager.GetString("msgAddTrgs", resourceCulture);
            }
        }
        
        public static string msgAmount {
            get {
                return ResourceManager.GetString("msgAmount", resourceCulture);
            }
        }
        
        public static string msgAmountErr {
            get {
                return ResourceManager.GetString("msgAmountErr", resourceCulture);
            }
        }
        
        public static string msgAnswerReq {
            get {
                return ResourceManager.GetString("msgAnswerReq", resourceCulture);
            }
        }
        
        public static string msgBadFormatOfImportValue {
            get {
                return ResourceManager.GetString("msgBadFormatOfImportValue", resourceCulture);
            }
        }
        
        public static string msgBank {
            get {
                return ResourceManager.GetString("msgBank", resourceCulture);
            }
        }
        
        public static string MSGBOX_Warning {
            get {
                return ResourceManager.GetString("MSGBOX_Warning", resourceCulture);
            }
        }
        
        public static string msgCacheRefrErr {
            get {
                return ResourceManager.GetString("msgCacheRefrErr", resourceCulture);
            }
        }
        
        public static string msgCacheRefrOk {
            get {
                return ResourceManager.GetString("msgCacheRefrOk", resourceCulture);
            }
        }
        
        public static string msgCancChang {
            get {
                return ResourceManager.GetString("msgCancChang", resourceCulture);
            }
        }
        
        public static string msgCannotAddChainProvider {
            get {
                return ResourceManager.GetString("msgCannotAddChainProvider", resourceCulture);
            }
        }
        
        public static string msgCannotChangeChartType {
            get {
                return ResourceManager.GetString("msgCannotChangeChartType", resourceCulture);
            }
        }
        
        public static string msgCannotCloseDays {
            get {
                return ResourceManager.GetString("msgCannotCloseDays", resourceCulture);
            }
        }
        
        public static string msgCannotMakeActionClosedDay {
            get {
                return ResourceManager.GetString("msgCannotMakeActionClosedDay", resourceCulture);
            }
        }
        
        public static string msgCannotRetrieveRequiredCharacterGroups {
            get {
                return ResourceManager.GetString("msgCannotRetrieveRequiredCharacterGroups", resourceCulture);
            }
        }
        
        public static string msgCanotCloseDays {
            get {
                return ResourceManager.GetString("msgCanotCloseDays", resourceCulture);
            }
        }
        
        public static string msgCantCloseClosedOrNotCompleted {
            get {
                return ResourceManager.GetString("msgCantCloseClosedOrNotCompleted", resourceCulture);
            }
        }
        
        public static string msgCantCloseFirstDay {
            get {
                return ResourceManager.GetString("msgCantCloseFirstDay", resourceCulture);
            }
        }
        
        public static string msgCantCreateActivityTargetDeactivated {
            get {
                return ResourceManager.GetString("msgCantCreateActivityTargetDeactivated", resourceCulture);
            }
        }
        
        public static string msgCantPlanAct {
            get {
                return ResourceManager.GetString("msgCantPlanAct", resourceCulture);
            }
        }
        
        public static string msgCantRemoveLastCfg {
            get {
                return ResourceManager.GetString("msgCantRemoveLastCfg", resourceCulture);
            }
        }
        
        public static string msgCantSelectMoreUsers {
            get {
                return ResourceManager.GetString("msgCantSelectMoreUsers", resourceCulture);
            }
        }
        
        public static string msgCantShowCR {
            get {
                return ResourceManager.GetString("msgCantShowCR", resourceCulture);
            }
        }
        
        public static string msgCarRequireService {
            get {
                return ResourceManager.GetString("msgCarRequireService", resourceCulture);
            }
        }
        
        public static string msgChangeActivityType {
            get {
                return ResourceManager.GetString("msgChangeActivityType", resourceCulture);
            }
        }
        
        public static string msgChangeActivityTypeCR {
            get {
                return ResourceManager.GetString("msgChangeActivityTypeCR", resourceCulture);
            }
        }
        
        public static string msgChangeCulture {
            get {
                return ResourceManager.GetString("msgChangeCulture", resourceCulture);
            }
        }
        
        public static string msgChangelogPDFHasBeenSigned {
            get {
                return ResourceManager.GetString("msgChangelogPDFHasBeenSigned", resourceCulture);
            }
        }
        
        public static string msgChangesLost {
            get {
                return ResourceManager.GetString("msgChangesLost", resourceCulture);
            }
        }
        
        public static string msgCheckingFiles {
            get {
                return ResourceManager.GetString("msgCheckingFiles", resourceCulture);
            }
        }
        
        public static string msgChooseASupplierFromTheListOfTargetsFromDatabase {
            get {
                return ResourceManager.GetString("msgChooseASupplierFromTheListOfTargetsFromDatabase", resourceCulture);
            }
        }
        
        public static string msgChooseInstitution {
            get {
                return ResourceManager.GetString("msgChooseInstitution", resourceCulture);
            }
        }
        
        public static string msgCid {
            get {
                return ResourceManager.GetString("msgCid", resourceCulture);
            }
        }
        
        public static string msgCity {
            get {
                return ResourceManager.GetString("msgCity", resourceCulture);
            }
        }
        
        public static string msgConfigurationChangedPleaseRestart {
            get {
                return ResourceManager.GetString("msgConfigurationChangedPleaseRestart", resourceCulture);
            }
        }
        
        public static string msgConfigurationChangedRestartRequired {
            get {
                return ResourceManager.GetString("msgConfigurationChangedRestartRequired", resourceCulture);
            }
        }
        
        public static string msgConfirmActDel {
            get {
                return ResourceManager.GetString("msgConfirmActDel", resourceCulture);
            }
        }
        
        public static string msgConfirmation {
            get {
                return ResourceManager.GetString("msgConfirmation", resourceCulture);
            }
        }
        
        public static string msgConfirmClearAll {
            get {
                return ResourceManager.GetString("msgConfirmClearAll", resourceCulture);
            }
        }
        
        public static string msgConfirmClearProfiles {
            get {
                return ResourceManager.GetString("msgConfirmClearProfiles", resourceCulture);
            }
        }
        
        public static string msgConfirmClose {
            get {
                return ResourceManager.GetString("msgConfirmClose", resourceCulture);
            }
        }
        
        public static string msgConfirmContractFieldsOverwriting {
            get {
                return ResourceManager.GetString("msgConfirmContractFieldsOverwriting", resourceCulture);
            }
        }
        
        public static string msgConfirmDelete {
            get {
                return ResourceManager.GetString("msgConfirmDelete", resourceCulture);
            }
        }
        
        public static string msgConfirmDeleteActivities {
            get {
                return ResourceManager.GetString("msgConfirmDeleteActivities", resourceCulture);
            }
        }
        
        public static string msgConfirmSave {
            get {
                return ResourceManager.GetString("msgConfirmSave", resourceCulture);
            }
        }
        
        public static string msgConnectingToSQLServer {
            get {
                return ResourceManager.GetString("msgConnectingToSQLServer", resourceCulture);
            }
        }
        
        public static string msgContactInfoSaveSuccessfully {
            get {
                return ResourceManager.GetString("msgContactInfoSaveSuccessfully", resourceCulture);
            }
        }
        
        public static string msgContractFieldsImported {
            get {
                return ResourceManager.GetString("msgContractFieldsImported", resourceCulture);
            }
        }
        
        public static string msgCostCenter {
            get {
                return ResourceManager.GetString("msgCostCenter", resourceCulture);
            }
        }
        
        public static string msgCouldNotImportValue {
            get {
                return ResourceManager.GetString("msgCouldNotImportValue", resourceCulture);
            }
        }
        
        public static string msgCurrentDataCheckRun {
            get {
                return ResourceManager.GetString("msgCurrentDataCheckRun", resourceCulture);
            }
        }
        
        public static string msgCustomerGeoNotDetermined {
            get {
                return ResourceManager.GetString("msgCustomerGeoNotDetermined", resourceCulture);
            }
        }
        
        public static string msgCustomizingUserExperience {
            get {
                return ResourceManager.GetString("msgCustomizingUserExperience", resourceCulture);
            }
        }
        
        public static string msgCyclePlanModified {
            get {
                return ResourceManager.GetString("msgCyclePlanModified", resourceCulture);
            }
        }
        
        public static string msgCyclePlanModifiedPartialy {
            get {
                return ResourceManager.GetString("msgCyclePlanModifiedPartialy", resourceCulture);
            }
        }
        
        public static string msgCyclePlanNotGenerated {
            get {
                return ResourceManager.GetString("msgCyclePlanNotGenerated", resourceCulture);
            }
        }
        
        public static string msgDataCheckNotRunYet {
            get {
                return ResourceManager.GetString("msgDataCheckNotRunYet", resourceCulture);
            }
        }
        
        public static string msgDateFromNoEqualsFOD {
            get {
                return ResourceManager.GetString("msgDateFromNoEqualsFOD", resourceCulture);
            }
        }
        
        public static string msgDateFromVsFOD {
            get {
                return ResourceManager.GetString("msgDateFromVsFOD", resourceCulture);
            }
        }
        
        public static string msgDateToGreatherThenToday {
            get {
                return ResourceManager.GetString("msgDateToGreatherThenToday", resourceCulture);
            }
        }
        
        public static string msgDayClosed {
            get {
                return ResourceManager.GetString("msgDayClosed", resourceCulture);
            }
        }
        
        public static string msgDelActClosed {
            get {
                return ResourceManager.GetString("msgDelActClosed", resourceCulture);
            }
        }
        
        public static string msgDelConfirm {
            get {
                return ResourceManager.GetString("msgDelConfirm", resourceCulture);
            }
        }
    }
}
