namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {

        public static string chkGroupByInstitutions {
            get {
                return ResourceManager.GetString("chkGroupByInstitutions", resourceCulture);
            }
        }

        public static string chkGroupByWarehouse {
            get {
                return ResourceManager.GetString("chkGroupByWarehouse", resourceCulture);
            }
        }

        public static string chkIncludeContract {
            get {
                return ResourceManager.GetString("chkIncludeContract", resourceCulture);
            }
        }

        public static string chkIncludeExpDiary {
            get {
                return ResourceManager.GetString("chkIncludeExpDiary", resourceCulture);
            }
        }

        public static string chkIncludeInactiveAddresses {
            get {
                return ResourceManager.GetString("chkIncludeInactiveAddresses", resourceCulture);
            }
        }

        public static string chkInfoMessages {
            get {
                return ResourceManager.GetString("chkInfoMessages", resourceCulture);
            }
        }

        public static string chkLegend {
            get {
                return ResourceManager.GetString("chkLegend", resourceCulture);
            }
        }

        public static string chkMergeReplacedPharmacies {
            get {
                return ResourceManager.GetString("chkMergeReplacedPharmacies", resourceCulture);
            }
        }

        public static string chkNegativeSales {
            get {
                return ResourceManager.GetString("chkNegativeSales", resourceCulture);
            }
        }

        public static string chkNoEmptyRows {
            get {
                return ResourceManager.GetString("chkNoEmptyRows", resourceCulture);
            }
        }

        public static string chkOnlyActiveTemplates {
            get {
                return ResourceManager.GetString("chkOnlyActiveTemplates", resourceCulture);
            }
        }

        public static string chkPaidVisa {
            get {
                return ResourceManager.GetString("chkPaidVisa", resourceCulture);
            }
        }

        public static string chkPlan {
            get {
                return ResourceManager.GetString("chkPlan", resourceCulture);
            }
        }

        public static string chkPlannerOwner {
            get {
                return ResourceManager.GetString("chkPlannerOwner", resourceCulture);
            }
        }

        public static string chkProcessVacation {
            get {
                return ResourceManager.GetString("chkProcessVacation", resourceCulture);
            }
        }

        public static string chkPromo {
            get {
                return ResourceManager.GetString("chkPromo", resourceCulture);
            }
        }

        public static string chkReadMessages {
            get {
                return ResourceManager.GetString("chkReadMessages", resourceCulture);
            }
        }

        public static string chkSearch {
            get {
                return ResourceManager.GetString("chkSearch", resourceCulture);
            }
        }

        public static string chkShowAllPeriods {
            get {
                return ResourceManager.GetString("chkShowAllPeriods", resourceCulture);
            }
        }

        public static string chkShowAlsoInactive {
            get {
                return ResourceManager.GetString("chkShowAlsoInactive", resourceCulture);
            }
        }

        public static string chkShowFreq {
            get {
                return ResourceManager.GetString("chkShowFreq", resourceCulture);
            }
        }

        public static string chkShowFullScreen {
            get {
                return ResourceManager.GetString("chkShowFullScreen", resourceCulture);
            }
        }

        public static string chkShowInactiveOrgUnits {
            get {
                return ResourceManager.GetString("chkShowInactiveOrgUnits", resourceCulture);
            }
        }

        public static string chkShowInactiveUsers {
            get {
                return ResourceManager.GetString("chkShowInactiveUsers", resourceCulture);
            }
        }

        public static string chkShowInstitutionWithoutSales {
            get {
                return ResourceManager.GetString("chkShowInstitutionWithoutSales", resourceCulture);
            }
        }

        public static string chkShowLastMessage {
            get {
                return ResourceManager.GetString("chkShowLastMessage", resourceCulture);
            }
        }

        public static string chkShowLastVisit {
            get {
                return ResourceManager.GetString("chkShowLastVisit", resourceCulture);
            }
        }

        public static string chkShowNote {
            get {
                return ResourceManager.GetString("chkShowNote", resourceCulture);
            }
        }

        public static string chkShowOnlyTargeted {
            get {
                return ResourceManager.GetString("chkShowOnlyTargeted", resourceCulture);
            }
        }

        public static string chkShowTargetGroup {
            get {
                return ResourceManager.GetString("chkShowTargetGroup", resourceCulture);
            }
        }

        public static string chkShowVisitors {
            get {
                return ResourceManager.GetString("chkShowVisitors", resourceCulture);
            }
        }

        public static string chkSystemGenerated {
            get {
                return ResourceManager.GetString("chkSystemGenerated", resourceCulture);
            }
        }

        public static string chkUnreadMessages {
            get {
                return ResourceManager.GetString("chkUnreadMessages", resourceCulture);
            }
        }

        public static string chkUseGross {
            get {
                return ResourceManager.GetString("chkUseGross", resourceCulture);
            }
        }

        public static string chkUseWarehouse {
            get {
                return ResourceManager.GetString("chkUseWarehouse", resourceCulture);
            }
        }

        public static string chkWithButtonsMessages {
            get {
                return ResourceManager.GetString("chkWithButtonsMessages", resourceCulture);
            }
        }

        public static string chkWithValues {
            get {
                return ResourceManager.GetString("chkWithValues", resourceCulture);
            }
        }

        public static string choose {
            get {
                return ResourceManager.GetString("choose", resourceCulture);
            }
        }

        public static string chooseArea {
            get {
                return ResourceManager.GetString("chooseArea", resourceCulture);
            }
        }

        public static string chooseReport {
            get {
                return ResourceManager.GetString("chooseReport", resourceCulture);
            }
        }

        public static string ChooseTargetGroup_frmCaption {
            get {
                return ResourceManager.GetString("ChooseTargetGroup_frmCaption", resourceCulture);
            }
        }

        public static string clACCEPTOR_3100 {
            get {
                return ResourceManager.GetString("clACCEPTOR_3100", resourceCulture);
            }
        }

        public static string clACCOUNTBANK_3100 {
            get {
                return ResourceManager.GetString("clACCOUNTBANK_3100", resourceCulture);
            }
        }

        public static string clACCOUNTIBAN_3100 {
            get {
                return ResourceManager.GetString("clACCOUNTIBAN_3100", resourceCulture);
            }
        }

        public static string clACCOUNTKONST_3100 {
            get {
                return ResourceManager.GetString("clACCOUNTKONST_3100", resourceCulture);
            }
        }

        public static string clACCOUNTSPEC_3100 {
            get {
                return ResourceManager.GetString("clACCOUNTSPEC_3100", resourceCulture);
            }
        }

        public static string clACCOUNTVAR_3100 {
            get {
                return ResourceManager.GetString("clACCOUNTVAR_3100", resourceCulture);
            }
        }

        public static string clAMOUNT_3140 {
            get {
                return ResourceManager.GetString("clAMOUNT_3140", resourceCulture);
            }
        }

        public static string clAMOUNTDESC_3100 {
            get {
                return ResourceManager.GetString("clAMOUNTDESC_3100", resourceCulture);
            }
        }

        public static string clblBudgetAmount {
            get {
                return ResourceManager.GetString("clblBudgetAmount", resourceCulture);
            }
        }

        public static string clblBudgetRemainingAmount {
            get {
                return ResourceManager.GetString("clblBudgetRemainingAmount", resourceCulture);
            }
        }

        public static string clCOMMISSIONBASE_3140 {
            get {
                return ResourceManager.GetString("clCOMMISSIONBASE_3140", resourceCulture);
            }
        }

        public static string clCONTRACT_ATTACHMENT {
            get {
                return ResourceManager.GetString("clCONTRACT_ATTACHMENT", resourceCulture);
            }
        }

        public static string clCONTRNUM_3100 {
            get {
                return ResourceManager.GetString("clCONTRNUM_3100", resourceCulture);
            }
        }

        public static string clCOUNTRY_3100 {
            get {
                return ResourceManager.GetString("clCOUNTRY_3100", resourceCulture);
            }
        }

        public static string clCURRENCY_3105 {
            get {
                return ResourceManager.GetString("clCURRENCY_3105", resourceCulture);
            }
        }

        public static string clCURRENCY_3140 {
            get {
                return ResourceManager.GetString("clCURRENCY_3140", resourceCulture);
            }
        }

        public static string clDATE_3140 {
            get {
                return ResourceManager.GetString("clDATE_3140", resourceCulture);
            }
        }

        public static string clDUEDATE_3100 {
            get {
                return ResourceManager.GetString("clDUEDATE_3100", resourceCulture);
            }
        }

        public static string clICO_3100 {
            get {
                return ResourceManager.GetString("clICO_3100", resourceCulture);
            }
        }

        public static string clID_0010_PERSON {
            get {
                return ResourceManager.GetString("clID_0010_PERSON", resourceCulture);
            }
        }

        public static string clID_0011_ADDRESS {
            get {
                return ResourceManager.GetString("clID_0011_ADDRESS", resourceCulture);
            }
        }

        public static string clID_0023_AMOUNTFOR {
            get {
                return ResourceManager.GetString("clID_0023_AMOUNTFOR", resourceCulture);
            }
        }

        public static string clID_0023_COATTACH {
            get {
                return ResourceManager.GetString("clID_0023_COATTACH", resourceCulture);
            }
        }

        public static string clID_0023_COMMISSIONTYPE {
            get {
                return ResourceManager.GetString("clID_0023_COMMISSIONTYPE", resourceCulture);
            }
        }

        public static string clID_0023_COSTATETYPE {
            get {
                return ResourceManager.GetString("clID_0023_COSTATETYPE", resourceCulture);
            }
        }

        public static string clID_0023_COTYPE {
            get {
                return ResourceManager.GetString("clID_0023_COTYPE", resourceCulture);
            }
        }

        public static string clID_0090_OWNER {
            get {
                return ResourceManager.GetString("clID_0090_OWNER", resourceCulture);
            }
        }

        public static string clID_0700_COSTCENTER {
            get {
                return ResourceManager.GetString("clID_0700_COSTCENTER", resourceCulture);
            }
        }

        public static string clID_3100_PARENT {
            get {
                return ResourceManager.GetString("clID_3100_PARENT", resourceCulture);
            }
        }

        public static string clID_3100_PROFITING {
            get {
                return ResourceManager.GetString("clID_3100_PROFITING", resourceCulture);
            }
        }

        public static string clID_3100_SOURCE {
            get {
                return ResourceManager.GetString("clID_3100_SOURCE", resourceCulture);
            }
        }

        public static string clID_3107_COTEMP {
            get {
                return ResourceManager.GetString("clID_3107_COTEMP", resourceCulture);
            }
        }

        public static string clID_3200_ACCOUNT {
            get {
                return ResourceManager.GetString("clID_3200_ACCOUNT", resourceCulture);
            }
        }

        public static string ClientInfo_C_FreeSpace {
            get {
                return ResourceManager.GetString("ClientInfo_C_FreeSpace", resourceCulture);
            }
        }

        public static string ClientInfo_ClientId {
            get {
                return ResourceManager.GetString("ClientInfo_ClientId", resourceCulture);
            }
        }

        public static string ClientInfo_D_FreeSpace {
            get {
                return ResourceManager.GetString("ClientInfo_D_FreeSpace", resourceCulture);
            }
        }

        public static string ClientInfo_DatabaseVersion {
            get {
                return ResourceManager.GetString("ClientInfo_DatabaseVersion", resourceCulture);
            }
        }

        public static string ClientInfo_DataTeritory {
            get {
                return ResourceManager.GetString("ClientInfo_DataTeritory", resourceCulture);
            }
        }

        public static string ClientInfo_FrameworkVersions {
            get {
                return ResourceManager.GetString("ClientInfo_FrameworkVersions", resourceCulture);
            }
        }

        public static string ClientInfo_Is64BitOperatingSystem {
            get {
                return ResourceManager.GetString("ClientInfo_Is64BitOperatingSystem", resourceCulture);
            }
        }

        public static string ClientInfo_Is64BitProcess {
            get {
                return ResourceManager.GetString("ClientInfo_Is64BitProcess", resourceCulture);
            }
        }

        public static string ClientInfo_IsImperonating {
            get {
                return ResourceManager.GetString("ClientInfo_IsImperonating", resourceCulture);
            }
        }

        public static string ClientInfo_MainDbCreateDate {
            get {
                return ResourceManager.GetString("ClientInfo_MainDbCreateDate", resourceCulture);
            }
        }

        public static string ClientInfo_MainDbRestoreDate {
            get {
                return ResourceManager.GetString("ClientInfo_MainDbRestoreDate", resourceCulture);
            }
        }

        public static string ClientInfo_PrimaryDatabaseUsedSpaceInMB {
            get {
                return ResourceManager.GetString("ClientInfo_PrimaryDatabaseUsedSpaceInMB", resourceCulture);
            }
        }

        public static string ClientInfo_RAMsize {
            get {
                return ResourceManager.GetString("ClientInfo_RAMsize", resourceCulture);
            }
        }

        public static string ClientInfo_SalesDbCreateDate {
            get {
                return ResourceManager.GetString("ClientInfo_SalesDbCreateDate", resourceCulture);
            }
        }

        public static string ClientInfo_SalesDbDataFileSize {
            get {
                return ResourceManager.GetString("ClientInfo_SalesDbDataFileSize", resourceCulture);
            }
        }

        public static string ClientInfo_SalesDbLogFileSize {
            get {
                return ResourceManager.GetString("ClientInfo_SalesDbLogFileSize", resourceCulture);
            }
        }

        public static string ClientInfo_SalesDbRestoreDate {
            get {
                return ResourceManager.GetString("ClientInfo_SalesDbRestoreDate", resourceCulture);
            }
        }

        public static string ClientInfo_SalesDbVersion {
            get {
                return ResourceManager.GetString("ClientInfo_SalesDbVersion", resourceCulture);
            }
        }

        public static string ClientInfo_SqlServerVersion {
            get {
                return ResourceManager.GetString("ClientInfo_SqlServerVersion", resourceCulture);
            }
        }

        public static string ClientInfo_SynchroURL {
            get {
                return ResourceManager.GetString("ClientInfo_SynchroURL", resourceCulture);
            }
        }

        public static string ClientInfo_UserDbLogSize {
            get {
                return ResourceManager.GetString("ClientInfo_UserDbLogSize", resourceCulture);
            }
        }

        public static string ClientInfo_UserDbSize {
            get {
                return ResourceManager.GetString("ClientInfo_UserDbSize", resourceCulture);
            }
        }

        public static string ClientInfo_WinClientVersion {
            get {
                return ResourceManager.GetString("ClientInfo_WinClientVersion", resourceCulture);
            }
        }

        public static string ClientInfo_WindowsVersion {
            get {
                return ResourceManager.GetString("ClientInfo_WindowsVersion", resourceCulture);
            }
        }

        public static string ClmPresentationFRM_frmCaption {
            get {
                return ResourceManager.GetString("ClmPresentationFRM_frmCaption", resourceCulture);
            }
        }

        public static string clNEGOTIATOR_3100 {
            get {
                return ResourceManager.GetString("clNEGOTIATOR_3100", resourceCulture);
            }
        }

        public static string clNO_3105 {
            get {
                return ResourceManager.GetString("clNO_3105", resourceCulture);
            }
        }

        public static string clNOTE_3140 {
            get {
                return ResourceManager.GetString("clNOTE_3140", resourceCulture);
            }
        }

        public static string CloseDay_frmCaption {
            get {
                return ResourceManager.GetString("CloseDay_frmCaption", resourceCulture);
            }
        }

        public static string closeDay_loggedTime {
            get {
                return ResourceManager.GetString("closeDay_loggedTime", resourceCulture);
            }
        }

        public static string closeDay_multi {
            get {
                return ResourceManager.GetString("closeDay_multi", resourceCulture);
            }
        }

        public static string CloseDays_frmCaption {
            get {
                return ResourceManager.GetString("CloseDays_frmCaption", resourceCulture);
            }
        }

        public static string clPDAGREE_3100 {
            get {
                return ResourceManager.GetString("clPDAGREE_3100", resourceCulture);
            }
        }

        public static string clPDAGREEDATE_3100 {
            get {
                return ResourceManager.GetString("clPDAGREEDATE_3100", resourceCulture);
            }
        }

        public static string clPROPOSEDAMOUNT_3105 {
            get {
                return ResourceManager.GetString("clPROPOSEDAMOUNT_3105", resourceCulture);
            }
        }

        public static string clRC_3100 {
            get {
                return ResourceManager.GetString("clRC_3100", resourceCulture);
            }
        }

        public static string clRELATEDCONTRNUM_3100 {
            get {
                return ResourceManager.GetString("clRELATEDCONTRNUM_3100", resourceCulture);
            }
        }

        public static string clSIGNATURE_DATE_3100 {
            get {
                return ResourceManager.GetString("clSIGNATURE_DATE_3100", resourceCulture);
            }
        }

        public static string clSPECIALISTDEPUTY_3100 {
            get {
                return ResourceManager.GetString("clSPECIALISTDEPUTY_3100", resourceCulture);
            }
        }

        public static string clSYSTEMCALCULATED_3140 {
            get {
                return ResourceManager.GetString("clSYSTEMCALCULATED_3140", resourceCulture);
            }
        }

        public static string clZIP_3100 {
            get {
                return ResourceManager.GetString("clZIP_3100", resourceCulture);
            }
        }

        public static string cmbActionType_CloseDays {
            get {
                return ResourceManager.GetString("cmbActionType_CloseDays", resourceCulture);
            }
        }

        public static string cmbActionType_CreateActivities {
            get {
                return ResourceManager.GetString("cmbActionType_CreateActivities", resourceCulture);
            }
        }

        public static string cmbActionType_CreateActivityCloseDays {
            get {
                return ResourceManager.GetString("cmbActionType_CreateActivityCloseDays", resourceCulture);
            }
        }

        public static string cmbActionType_DeleteActivities {
            get {
                return ResourceManager.GetString("cmbActionType_DeleteActivities", resourceCulture);
            }
        }

        public static string cmbActivityType_CloseDays {
            get {
                return ResourceManager.GetString("cmbActivityType_CloseDays", resourceCulture);
            }
        }

        public static string cmbActivityType_CreateActivities {
            get {
                return ResourceManager.GetString("cmbActivityType_CreateActivities", resourceCulture);
            }
        }

        public static string cmbActivityType_CreateActivityCloseDays {
            get {
                return ResourceManager.GetString("cmbActivityType_CreateActivityCloseDays", resourceCulture);
            }
        }

        public static string cmbActivityType_DeleteActivities {
            get {
                return ResourceManager.GetString("cmbActivityType_DeleteActivities", resourceCulture);
            }
        }

        public static string cmbInstitution_Addr_SortName {
            get {
                return ResourceManager.GetString("cmbInstitution_Addr_SortName", resourceCulture);
            }
        }

        public static string cmbInstitution_Distr_Name {
            get {
                return ResourceManager.GetString("cmbInstitution_Distr_Name", resourceCulture);
            }
        }

        public static string cmbInstitution_Inst_Name {
            get {
                return ResourceManager.GetString("cmbInstitution_Inst_Name", resourceCulture);
            }
        }

        public static string cmbInstitution_PromptText {
            get {
                return ResourceManager.GetString("cmbInstitution_PromptText", resourceCulture);
            }
        }

        public static string cmbInstitution_Searching {
            get {
                return ResourceManager.GetString("cmbInstitution_Searching", resourceCulture);
            }
        }

        public static string cmbPerson_Act_LastVisit {
            get {
                return ResourceManager.GetString("cmbPerson_Act_LastVisit", resourceCulture);
            }
        }

        public static string cmbPerson_Inst_Name {
            get {
                return ResourceManager.GetString("cmbPerson_Inst_Name", resourceCulture);
            }
        }

        public static string cmbPerson_Pers_SortName {
            get {
                return ResourceManager.GetString("cmbPerson_Pers_SortName", resourceCulture);
            }
        }

        public static string cmbPerson_Spec1_Name {
            get {
                return ResourceManager.GetString("cmbPerson_Spec1_Name", resourceCulture);
            }
        }

        public static string cmbRepresentative_LINE {
            get {
                return ResourceManager.GetString("cmbRepresentative_LINE", resourceCulture);
            }
        }

        public static string cmdAdd {
            get {
                return ResourceManager.GetString("cmdAdd", resourceCulture);
            }
        }

        public static string cmdAddOtherActivity {
            get {
                return ResourceManager.GetString("cmdAddOtherActivity", resourceCulture);
            }
        }

        public static string cmdApply {
            get {
                return ResourceManager.GetString("cmdApply", resourceCulture);
            }
        }

        public static string cmdBasicReset {
            get {
                return ResourceManager.GetString("cmdBasicReset", resourceCulture);
            }
        }

        public static string cmdCancel {
            get {
                return ResourceManager.GetString("cmdCancel", resourceCulture);
            }
        }

        public static string cmdChange {
            get {
                return ResourceManager.GetString("cmdChange", resourceCulture);
            }
        }

        public static string cmdChooseNextPerson {
            get {
                return ResourceManager.GetString("cmdChooseNextPerson", resourceCulture);
            }
        }

        public static string cmdChooseTargetGroup {
            get {
                return ResourceManager.GetString("cmdChooseTargetGroup", resourceCulture);
            }
        }

        public static string cmdClearAll {
            get {
                return ResourceManager.GetString("cmdClearAll", resourceCulture);
            }
        }

        public static string cmdClearAllWeeks {
            get {
                return ResourceManager.GetString("cmdClearAllWeeks", resourceCulture);
            }
        }

        public static string cmdClose {
            get {
                return ResourceManager.GetString("cmdClose", resourceCulture);
            }
        }

        public static string cmdCloseDay {
            get {
                return ResourceManager.GetString("cmdCloseDay", resourceCulture);
            }
        }

        public static string cmdCloseDays {
            get {
                return ResourceManager.GetString("cmdCloseDays", resourceCulture);
            }
        }

        public static string cmdCloseDiary {
            get {
                return ResourceManager.GetString("cmdCloseDiary", resourceCulture);
            }
        }

        public static string cmdComplete {
            get {
                return ResourceManager.GetString("cmdComplete", resourceCulture);
            }
        }

        public static string cmdConfig {
            get {
                return ResourceManager.GetString("cmdConfig", resourceCulture);
            }
        }

        public static string cmdCreate {
            get {
                return ResourceManager.GetString("cmdCreate", resourceCulture);
            }
        }

        public static string cmdDbOwner {
            get {
                return ResourceManager.GetString("cmdDbOwner", resourceCulture);
            }
        }

        public static string cmdDelete {
            get {
                return ResourceManager.GetString("cmdDelete", resourceCulture);
            }
        }

        public static string cmdDoctor {
            get {
                return ResourceManager.GetString("cmdDoctor", resourceCulture);
            }
        }

        public static string cmdDontCloseDays {
            get {
                return ResourceManager.GetString("cmdDontCloseDays", resourceCulture);
            }
        }

        public static string cmdFilterDefaults {
            get {
                return ResourceManager.GetString("cmdFilterDefaults", resourceCulture);
            }
        }

        public static string cmdFinish {
            get {
                return ResourceManager.GetString("cmdFinish", resourceCulture);
            }
        }

        public static string cmdInstitution {
            get {
                return ResourceManager.GetString("cmdInstitution", resourceCulture);
            }
        }

        public static string cmdLoggedUser {
            get {
                return ResourceManager.GetString("cmdLoggedUser", resourceCulture);
            }
        }

        public static string cmdLogin {
            get {
                return ResourceManager.GetString("cmdLogin", resourceCulture);
            }
        }

        public static string cmdLoginAs {
            get {
                return ResourceManager.GetString("cmdLoginAs", resourceCulture);
            }
        }

        public static string cmdNext {
            get {
                return ResourceManager.GetString("cmdNext", resourceCulture);
            }
        }

        public static string cmdNextAction {
            get {
                return ResourceManager.GetString("cmdNextAction", resourceCulture);
            }
        }

        public static string cmdNo {
            get {
                return ResourceManager.GetString("cmdNo", resourceCulture);
            }
        }

        public static string cmdNoLater {
            get {
                return ResourceManager.GetString("cmdNoLater", resourceCulture);
            }
        }

        public static string cmdNotoAll {
            get {
                return ResourceManager.GetString("cmdNotoAll", resourceCulture);
            }
        }

        public static string cmdOk {
            get {
                return ResourceManager.GetString("cmdOk", resourceCulture);
            }
        }

        public static string cmdOpenDiary {
            get {
                return ResourceManager.GetString("cmdOpenDiary", resourceCulture);
            }
        }

        public static string cmdPerson {
            get {
                return ResourceManager.GetString("cmdPerson", resourceCulture);
            }
        }

        public static string cmdPharmacy {
            get {
                return ResourceManager.GetString("cmdPharmacy", resourceCulture);
            }
        }

        public static string cmdPrevious {
            get {
                return ResourceManager.GetString("cmdPrevious", resourceCulture);
            }
        }

        public static string cmdPrint {
            get {
                return ResourceManager.GetString("cmdPrint", resourceCulture);
            }
        }

        public static string cmdPrintSettings {
            get {
                return ResourceManager.GetString("cmdPrintSettings", resourceCulture);
            }
        }

        public static string cmdProdsReset {
            get {
                return ResourceManager.GetString("cmdProdsReset", resourceCulture);
            }
        }

        public static string cmdRefreshPersonsCache {
            get {
                return ResourceManager.GetString("cmdRefreshPersonsCache", resourceCulture);
            }
        }

        public static string cmdRemove {
            get {
                return ResourceManager.GetString("cmdRemove", resourceCulture);
            }
        }

        public static string cmdReset {
            get {
                return ResourceManager.GetString("cmdReset", resourceCulture);
            }
        }

        public static string cmdResetAll {
            get {
                return ResourceManager.GetString("cmdResetAll", resourceCulture);
            }
        }

        public static string cmdReviewDiary {
            get {
                return ResourceManager.GetString("cmdReviewDiary", resourceCulture);
            }
        }

        public static string cmdRun {
            get {
                return ResourceManager.GetString("cmdRun", resourceCulture);
            }
        }

        public static string cmdRunExport {
            get {
                return ResourceManager.GetString("cmdRunExport", resourceCulture);
            }
        }

        public static string cmdRunSearch {
            get {
                return ResourceManager.GetString("cmdRunSearch", resourceCulture);
            }
        }

        public static string cmdSave {
            get {
                return ResourceManager.GetString("cmdSave", resourceCulture);
            }
        }

        public static string cmdSaveClose {
            get {
                return ResourceManager.GetString("cmdSaveClose", resourceCulture);
            }
        }

        public static string cmdSelectAll {
            get {
                return ResourceManager.GetString("cmdSelectAll", resourceCulture);
            }
        }

        public static string cmdSendNotification {
            get {
                return ResourceManager.GetString("cmdSendNotification", resourceCulture);
            }
        }

        public static string cmdShowReport {
            get {
                return ResourceManager.GetString("cmdShowReport", resourceCulture);
            }
        }

        public static string cmdStorno {
            get {
                return ResourceManager.GetString("cmdStorno", resourceCulture);
            }
        }

        public static string cmdSubmit {
            get {
                return ResourceManager.GetString("cmdSubmit", resourceCulture);
            }
        }

        public static string cmdSwitch {
            get {
                return ResourceManager.GetString("cmdSwitch", resourceCulture);
            }
        }

        public static string cmdTopClients {
            get {
                return ResourceManager.GetString("cmdTopClients", resourceCulture);
            }
        }

        public static string cmdYes {
            get {
                return ResourceManager.GetString("cmdYes", resourceCulture);
            }
        }

        public static string cmdYestoAll {
            get {
                return ResourceManager.GetString("cmdYestoAll", resourceCulture);
            }
        }

        public static string CO_CFDateIsBiggerThanShouldBe {
            get {
                return ResourceManager.GetString("CO_CFDateIsBiggerThanShouldBe", resourceCulture);
            }
        }

        public static string CO_CFDateIsOutOfBorders {
            get {
                return ResourceManager.GetString("CO_CFDateIsOutOfBorders", resourceCulture);
            }
        }

        public static string CO_CFOlderThanSignature {
            get {
                return ResourceManager.GetString("CO_CFOlderThanSignature", resourceCulture);
            }
        }

        public static string CO_CONFIRM_DELETE {
            get {
                return ResourceManager.GetString("CO_CONFIRM_DELETE", resourceCulture);
            }
        }

        public static string CO_EXIT_BEFORE_SAVED {
            get {
                return ResourceManager.GetString("CO_EXIT_BEFORE_SAVED", resourceCulture);
            }
        }

        public static string Co_MultiChange_CantChange {
            get {
                return ResourceManager.GetString("Co_MultiChange_CantChange", resourceCulture);
            }
        }

        public static string Co_MultiChange_Changed {
            get {
                return ResourceManager.GetString("Co_MultiChange_Changed", resourceCulture);
            }
        }

        public static string Co_MultiChange_Info {
            get {
                return ResourceManager.GetString("Co_MultiChange_Info", resourceCulture);
            }
        }

        public static string Co_MultiChange_NotAllowed {
            get {
                return ResourceManager.GetString("Co_MultiChange_NotAllowed", resourceCulture);
            }
        }

        public static string Co_MultiChange_NotChanged {
            get {
                return ResourceManager.GetString("Co_MultiChange_NotChanged", resourceCulture);
            }
        }

        public static string Co_MultiChange_StateTo {
            get {
                return ResourceManager.GetString("Co_MultiChange_StateTo", resourceCulture);
            }
        }

        public static string Co_MultiChange_Status {
            get {
                return ResourceManager.GetString("Co_MultiChange_Status", resourceCulture);
            }
        }

        public static string CO_RC_Missing_with_format {
            get {
                return ResourceManager.GetString("CO_RC_Missing_with_format", resourceCulture);
            }
        }

        public static string CO_SignDateNotSuppliedBeforePrint {
            get {
                return ResourceManager.GetString("CO_SignDateNotSuppliedBeforePrint", resourceCulture);
            }
        }

        public static string CO_SumOnCFIsBiggerOrEqualThanCoAmount {
            get {
                return ResourceManager.GetString("CO_SumOnCFIsBiggerOrEqualThanCoAmount", resourceCulture);
            }
        }

        public static string CO_SumOnCFIsBiggerThanCoAmount {
            get {
                return ResourceManager.GetString("CO_SumOnCFIsBiggerThanCoAmount", resourceCulture);
            }
        }

        public static string CO_SumOnCFIsLoweOrEqualThanCoAmount {
            get {
                return ResourceManager.GetString("CO_SumOnCFIsLoweOrEqualThanCoAmount", resourceCulture);
            }
        }

        public static string CO_SumOnCFIsLowerThanCoAmount {
            get {
                return ResourceManager.GetString("CO_SumOnCFIsLowerThanCoAmount", resourceCulture);
            }
        }

        public static string CO_SumOnCFIsNotEqualCoAmount {
            get {
                return ResourceManager.GetString("CO_SumOnCFIsNotEqualCoAmount", resourceCulture);
            }
        }

        public static string CoFieldHistory_frmCaption {
            get {
                return ResourceManager.GetString("CoFieldHistory_frmCaption", resourceCulture);
            }
        }

        public static string col_Cycle {
            get {
                return ResourceManager.GetString("col_Cycle", resourceCulture);
            }
        }

        public static string col_ItemName {
            get {
                return ResourceManager.GetString("col_ItemName", resourceCulture);
            }
        }

        public static string col_UNIT_NAME {
            get {
                return ResourceManager.GetString("col_UNIT_NAME", resourceCulture);
            }
        }

        public static string colCALC_RECOMMENDATION_DIRECTION {
            get {
                return ResourceManager.GetString("colCALC_RECOMMENDATION_DIRECTION", resourceCulture);
            }
        }

        public static string colCertificateFriendlyName {
            get {
                return ResourceManager.GetString("colCertificateFriendlyName", resourceCulture);
            }
        }

        public static string colCertificateIssuer {
            get {
                return ResourceManager.GetString("colCertificateIssuer", resourceCulture);
            }
        }
    }
}
