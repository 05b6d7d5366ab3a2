namespace dalnetix.Client.Win.SharedStrings.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Strings {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("dalnetix.Client.Win.SharedStrings.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About_frmCaption {
            get {
                return ResourceManager.GetString("About_frmCaption", resourceCulture);
            }
        }
        
        public static string actCol1 {
            get {
                return ResourceManager.GetString("actCol1", resourceCulture);
            }
        }
        
        public static string actCol3 {
            get {
                return ResourceManager.GetString("actCol3", resourceCulture);
            }
        }
        
        public static string actCol4 {
            get {
                return ResourceManager.GetString("actCol4", resourceCulture);
            }
        }
        
        public static string Action_DELETE {
            get {
                return ResourceManager.GetString("Action_DELETE", resourceCulture);
            }
        }
        
        public static string Action_DELETEINST {
            get {
                return ResourceManager.GetString("Action_DELETEINST", resourceCulture);
            }
        }
        
        public static string Action_DELETEPERS {
            get {
                return ResourceManager.GetString("Action_DELETEPERS", resourceCulture);
            }
        }
        
        public static string Action_DELETEWPL {
            get {
                return ResourceManager.GetString("Action_DELETEWPL", resourceCulture);
            }
        }
        
        public static string Action_DUPLICITYINST {
            get {
                return ResourceManager.GetString("Action_DUPLICITYINST", resourceCulture);
            }
        }
        
        public static string Action_DUPLICITYPERS {
            get {
                return ResourceManager.GetString("Action_DUPLICITYPERS", resourceCulture);
            }
        }
        
        public static string Action_MISSINGSALES {
            get {
                return ResourceManager.GetString("Action_MISSINGSALES", resourceCulture);
            }
        }
        
        public static string Action_MODIFINSTPARAM {
            get {
                return ResourceManager.GetString("Action_MODIFINSTPARAM", resourceCulture);
            }
        }
        
        public static string Action_MODIFINSTUNIT {
            get {
                return ResourceManager.GetString("Action_MODIFINSTUNIT", resourceCulture);
            }
        }
        
        public static string Action_MODIFPERSADDWP {
            get {
                return ResourceManager.GetString("Action_MODIFPERSADDWP", resourceCulture);
            }
        }
        
        public static string Action_MODIFPERSPARAM {
            get {
                return ResourceManager.GetString("Action_MODIFPERSPARAM", resourceCulture);
            }
        }
        
        public static string Action_MODIFY {
            get {
                return ResourceManager.GetString("Action_MODIFY", resourceCulture);
            }
        }
        
        public static string Action_NEWCOSTCENTER {
            get {
                return ResourceManager.GetString("Action_NEWCOSTCENTER", resourceCulture);
            }
        }
        
        public static string Action_NEWINST {
            get {
                return ResourceManager.GetString("Action_NEWINST", resourceCulture);
            }
        }
        
        public static string Action_NEWINSTUNIT {
            get {
                return ResourceManager.GetString("Action_NEWINSTUNIT", resourceCulture);
            }
        }
        
        public static string Action_NEWPERS {
            get {
                return ResourceManager.GetString("Action_NEWPERS", resourceCulture);
            }
        }
        
        public static string Action_NEWPERSNEWINST {
            get {
                return ResourceManager.GetString("Action_NEWPERSNEWINST", resourceCulture);
            }
        }
        
        public static string Action_NEWUSER {
            get {
                return ResourceManager.GetString("Action_NEWUSER", resourceCulture);
            }
        }
        
        public static string Action_NEWWPL {
            get {
                return ResourceManager.GetString("Action_NEWWPL", resourceCulture);
            }
        }
        
        public static string activitiesExportedHeader {
            get {
                return ResourceManager.GetString("activitiesExportedHeader", resourceCulture);
            }
        }
        
        public static string activitiesExportedToOutlook {
            get {
                return ResourceManager.GetString("activitiesExportedToOutlook", resourceCulture);
            }
        }
        
        public static string Activity_ADMINISTRATION {
            get {
                return ResourceManager.GetString("Activity_ADMINISTRATION", resourceCulture);
            }
        }
        
        public static string Activity_CALLCENTERCONTACT {
            get {
                return ResourceManager.GetString("Activity_CALLCENTERCONTACT", resourceCulture);
            }
        }
        
        public static string Activity_CARSERVICE {
            get {
                return ResourceManager.GetString("Activity_CARSERVICE", resourceCulture);
            }
        }
        
        public static string Activity_CONGRESS {
            get {
                return ResourceManager.GetString("Activity_CONGRESS", resourceCulture);
            }
        }
        
        public static string Activity_DOUBLEVISIT {
            get {
                return ResourceManager.GetString("Activity_DOUBLEVISIT", resourceCulture);
            }
        }
        
        public static string Activity_EMPLOYEEOBSTRUCTION {
            get {
                return ResourceManager.GetString("Activity_EMPLOYEEOBSTRUCTION", resourceCulture);
            }
        }
        
        public static string Activity_FAMILY_SICK_DAY {
            get {
                return ResourceManager.GetString("Activity_FAMILY_SICK_DAY", resourceCulture);
            }
        }
        
        public static string Activity_ILLNESS {
            get {
                return ResourceManager.GetString("Activity_ILLNESS", resourceCulture);
            }
        }
        
        public static string Activity_lblCaption {
            get {
                return ResourceManager.GetString("Activity_lblCaption", resourceCulture);
            }
        }
        
        public static string Activity_MATERNITY_LEAVE {
            get {
                return ResourceManager.GetString("Activity_MATERNITY_LEAVE", resourceCulture);
            }
        }
        
        public static string Activity_MEETINGFY {
            get {
                return ResourceManager.GetString("Activity_MEETINGFY", resourceCulture);
            }
        }
        
        public static string Activity_MEETINGRE {
            get {
                return ResourceManager.GetString("Activity_MEETINGRE", resourceCulture);
            }
        }
        
        public static string Activity_OCR {
            get {
                return ResourceManager.GetString("Activity_OCR", resourceCulture);
            }
        }
        
        public static string Activity_OFFICE {
            get {
                return ResourceManager.GetString("Activity_OFFICE", resourceCulture);
            }
        }
        
        public static string Activity_OPERATION_ACCIDENT {
            get {
                return ResourceManager.GetString("Activity_OPERATION_ACCIDENT", resourceCulture);
            }
        }
        
        public static string Activity_OTHER {
            get {
                return ResourceManager.GetString("Activity_OTHER", resourceCulture);
            }
        }
        
        public static string Activity_OTHER_ABSENCE {
            get {
                return ResourceManager.GetString("Activity_OTHER_ABSENCE", resourceCulture);
            }
        }
        
        public static string Activity_PARAGRAF {
            get {
                return ResourceManager.GetString("Activity_PARAGRAF", resourceCulture);
            }
        }
        
        public static string Activity_ROADTIME {
            get {
                return ResourceManager.GetString("Activity_ROADTIME", resourceCulture);
            }
        }
        
        public static string Activity_SALESMARKETING {
            get {
                return ResourceManager.GetString("Activity_SALESMARKETING", resourceCulture);
            }
        }
        
        public static string Activity_SEMINARY {
            get {
                return ResourceManager.GetString("Activity_SEMINARY", resourceCulture);
            }
        }
        
        public static string Activity_SEMINARYSM {
            get {
                return ResourceManager.GetString("Activity_SEMINARYSM", resourceCulture);
            }
        }
        
        public static string Activity_SERVICEVISITINST {
            get {
                return ResourceManager.GetString("Activity_SERVICEVISITINST", resourceCulture);
            }
        }
        
        public static string Activity_SERVICEVISITPERSON {
            get {
                return ResourceManager.GetString("Activity_SERVICEVISITPERSON", resourceCulture);
            }
        }
        
        public static string Activity_SICKDAY {
            get {
                return ResourceManager.GetString("Activity_SICKDAY", resourceCulture);
            }
        }
        
        public static string Activity_TIMECOMPENS {
            get {
                return ResourceManager.GetString("Activity_TIMECOMPENS", resourceCulture);
            }
        }
        
        public static string Activity_TRAINING {
            get {
                return ResourceManager.GetString("Activity_TRAINING", resourceCulture);
            }
        }
        
        public static string Activity_VACATION {
            get {
                return ResourceManager.GetString("Activity_VACATION", resourceCulture);
            }
        }
        
        public static string Activity_VISITINST {
            get {
                return ResourceManager.GetString("Activity_VISITINST", resourceCulture);
            }
        }
        
        public static string Activity_VISITPERS {
            get {
                return ResourceManager.GetString("Activity_VISITPERS", resourceCulture);
            }
        }
        
        public static string ActivityReport_frmCaption {
            get {
                return ResourceManager.GetString("ActivityReport_frmCaption", resourceCulture);
            }
        }
        
        public static string ActivityStatesNotificationMessage {
            get {
                return ResourceManager.GetString("ActivityStatesNotificationMessage", resourceCulture);
            }
        }
        
        public static string ActivityStatesNotificationMessage_multi {
            get {
                return ResourceManager.GetString("ActivityStatesNotificationMessage_multi", resourceCulture);
            }
        }
        
        public static string AddInstOrSect {
            get {
                return ResourceManager.GetString("AddInstOrSect", resourceCulture);
            }
        }
        
        public static string AddNewPersonNewInstitution {
            get {
                return ResourceManager.GetString("AddNewPersonNewInstitution", resourceCulture);
            }
        }
        
        public static string AddPerson {
            get {
                return ResourceManager.GetString("AddPerson", resourceCulture);
            }
        }
        
        public static string AddressLine1 {
            get {
                return ResourceManager.GetString("AddressLine1", resourceCulture);
            }
        }
        
        public static string AddWorkplaceForPerson {
            get {
                return ResourceManager.GetString("AddWorkplaceForPerson", resourceCulture);
            }
        }
        
        public static string ALL {
            get {
                return ResourceManager.GetString("ALL", resourceCulture);
            }
        }
        
        public static string AllSearch {
            get {
                return ResourceManager.GetString("AllSearch", resourceCulture);
            }
        }
        
        public static string answNo {
            get {
                return ResourceManager.GetString("answNo", resourceCulture);
            }
        }
        
        public static string answYes {
            get {
                return ResourceManager.GetString("answYes", resourceCulture);
            }
        }
        
        public static string AppContainer_frmCaption {
            get {
                return ResourceManager.GetString("AppContainer_frmCaption", resourceCulture);
            }
        }
        
        public static string APPROVED_ACCOUNT {
            get {
                return ResourceManager.GetString("APPROVED_ACCOUNT", resourceCulture);
            }
        }
        
        public static string AreaMan {
            get {
                return ResourceManager.GetString("AreaMan", resourceCulture);
            }
        }
        
        public static string ASSISTANTVERIFIED_DISCARDED {
            get {
                return ResourceManager.GetString("ASSISTANTVERIFIED_DISCARDED", resourceCulture);
            }
        }
        
        public static string ASSISTANTVERIFIED_VERIFIED {
            get {
                return ResourceManager.GetString("ASSISTANTVERIFIED_VERIFIED", resourceCulture);
            }
        }
        
        public static string AtLeastOneColumn {
            get {
                return ResourceManager.GetString("AtLeastOneColumn", resourceCulture);
            }
        }
        
        public static string AttachmentNotYetSaved {
            get {
                return ResourceManager.GetString("AttachmentNotYetSaved", resourceCulture);
            }
        }
        
        public static string backupFound {
            get {
                return ResourceManager.GetString("backupFound", resourceCulture);
            }
        }
        
        public static string BarChart {
            get {
                return ResourceManager.GetString("BarChart", resourceCulture);
            }
        }
        
        public static string BarChart3D {
            get {
                return ResourceManager.GetString("BarChart3D", resourceCulture);
            }
        }
        
        public static string bgColorLevel0 {
            get {
                return ResourceManager.GetString("bgColorLevel0", resourceCulture);
            }
        }
        
        public static string bgColorLevel1 {
            get {
                return ResourceManager.GetString("bgColorLevel1", resourceCulture);
            }
        }
        
        public static string bgColorLevel2 {
            get {
                return ResourceManager.GetString("bgColorLevel2", resourceCulture);
            }
        }
        
        public static string boxLastContactDate {
            get {
                return ResourceManager.GetString("boxLastContactDate", resourceCulture);
            }
        }
        
        public static string boxPlanContactDate {
            get {
                return ResourceManager.GetString("boxPlanContactDate", resourceCulture);
            }
        }
        
        public static string brand_id {
            get {
                return ResourceManager.GetString("brand_id", resourceCulture);
            }
        }
        
        public static string btnActivity {
            get {
                return ResourceManager.GetString("btnActivity", resourceCulture);
            }
        }
        
        public static string btnAdd {
            get {
                return ResourceManager.GetString("btnAdd", resourceCulture);
            }
        }
        
        public static string btnAddCondition {
            get {
                return ResourceManager.GetString("btnAddCondition", resourceCulture);
            }
        }
        
        public static string btnAddInstToolTip {
            get {
                return ResourceManager.GetString("btnAddInstToolTip", resourceCulture);
            }
        }
        
        public static string btnAddItem {
            get {
                return ResourceManager.GetString("btnAddItem", resourceCulture);
            }
        }
        
        public static string btnAddNewComment {
            get {
                return ResourceManager.GetString("btnAddNewComment", resourceCulture);
            }
        }
        
        public static string btnAddPersToolTip {
            get {
                return ResourceManager.GetString("btnAddPersToolTip", resourceCulture);
            }
        }
        
        public static string btnAddRecommender {
            get {
                return ResourceManager.GetString("btnAddRecommender", resourceCulture);
            }
        }
        
        public static string btnAddSection {
            get {
                return ResourceManager.GetString("btnAddSection", resourceCulture);
            }
        }
        
        public static string btnBack {
            get {
                return ResourceManager.GetString("btnBack", resourceCulture);
            }
        }
        
        public static string btnBrowse {
            get {
                return ResourceManager.GetString("btnBrowse", resourceCulture);
            }
        }
        
        public static string btnBrowseInstitutions {
            get {
                return ResourceManager.GetString("btnBrowseInstitutions", resourceCulture);
            }
        }
        
        public static string btnBrowsePersons {
            get {
                return ResourceManager.GetString("btnBrowsePersons", resourceCulture);
            }
        }
        
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        public static string btnChangeStates {
            get {
                return ResourceManager.GetString("btnChangeStates", resourceCulture);
            }
        }
        
        public static string btnCheckData {
            get {
                return ResourceManager.GetString("btnCheckData", resourceCulture);
            }
        }
        
        public static string btnChooseTGOwners {
            get {
                return ResourceManager.GetString("btnChooseTGOwners", resourceCulture);
            }
        }
        
        public static string btnCLM {
            get {
                return ResourceManager.GetString("btnCLM", resourceCulture);
            }
        }
        
        public static string btnClose {
            get {
                return ResourceManager.GetString("btnClose", resourceCulture);
            }
        }
        
        public static string btnConfirmChanges {
            get {
                return ResourceManager.GetString("btnConfirmChanges", resourceCulture);
            }
        }
        
        public static string btnContinueAnyway {
            get {
                return ResourceManager.GetString("btnContinueAnyway", resourceCulture);
            }
        }
        
        public static string btnCopyAddress {
            get {
                return ResourceManager.GetString("btnCopyAddress", resourceCulture);
            }
        }
        
        public static string btnCreateNewInstitution {
            get {
                return ResourceManager.GetString("btnCreateNewInstitution", resourceCulture);
            }
        }
        
        public static string btnDeleteToolTip {
            get {
                return ResourceManager.GetString("btnDeleteToolTip", resourceCulture);
            }
        }
        
        public static string btnExport {
            get {
                return ResourceManager.GetString("btnExport", resourceCulture);
            }
        }
        
        public static string btnFilterPlannerOwners {
            get {
                return ResourceManager.GetString("btnFilterPlannerOwners", resourceCulture);
            }
        }
        
        public static string btnGenerate {
            get {
                return ResourceManager.GetString("btnGenerate", resourceCulture);
            }
        }
        
        public static string btnHideSection {
            get {
                return ResourceManager.GetString("btnHideSection", resourceCulture);
            }
        }
        
        public static string btnModifySection {
            get {
                return ResourceManager.GetString("btnModifySection", resourceCulture);
            }
        }
        
        public static string btnNew {
            get {
                return ResourceManager.GetString("btnNew", resourceCulture);
            }
        }
        
        public static string btnNext {
            get {
                return ResourceManager.GetString("btnNext", resourceCulture);
            }
        }
        
        public static string btnOK {
            get {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }
        
        public static string btnOKRead {
            get {
                return ResourceManager.GetString("btnOKRead", resourceCulture);
            }
        }
        
        public static string btnPickChainProvider {
            get {
                return ResourceManager.GetString("btnPickChainProvider", resourceCulture);
            }
        }
        
        public static string btnPickFile {
            get {
                return ResourceManager.GetString("btnPickFile", resourceCulture);
            }
        }
        
        public static string btnPickInstitution {
            get {
                return ResourceManager.GetString("btnPickInstitution", resourceCulture);
            }
        }
        
        public static string btnPreview {
            get {
                return ResourceManager.GetString("btnPreview", resourceCulture);
            }
        }
        
        public static string btnPrevious {
            get {
                return ResourceManager.GetString("btnPrevious", resourceCulture);
            }
        }
        
        public static string btnRead {
            get {
                return ResourceManager.GetString("btnRead", resourceCulture);
            }
        }
        
        public static string btnRefresh {
            get {
                return ResourceManager.GetString("btnRefresh", resourceCulture);
            }
        }
        
        public static string btnRefreshMultiStates {
            get {
                return ResourceManager.GetString("btnRefreshMultiStates", resourceCulture);
            }
        }
        
        public static string btnRemove {
            get {
                return ResourceManager.GetString("btnRemove", resourceCulture);
            }
        }
        
        public static string btnRemoveAllItems {
            get {
                return ResourceManager.GetString("btnRemoveAllItems", resourceCulture);
            }
        }
        
        public static string btnRemoveCondition {
            get {
                return ResourceManager.GetString("btnRemoveCondition", resourceCulture);
            }
        }
        
        public static string btnRemoveItem {
            get {
                return ResourceManager.GetString("btnRemoveItem", resourceCulture);
            }
        }
        
        public static string btnRemoveQuest {
            get {
                return ResourceManager.GetString("btnRemoveQuest", resourceCulture);
            }
        }
        
        public static string btnReqSearch {
            get {
                return ResourceManager.GetString("btnReqSearch", resourceCulture);
            }
        }
        
        public static string btnResetConditions {
            get {
                return ResourceManager.GetString("btnResetConditions", resourceCulture);
            }
        }
        
        public static string btnRun {
            get {
                return ResourceManager.GetString("btnRun", resourceCulture);
            }
        }
        
        public static string btnRunSearch {
            get {
                return ResourceManager.GetString("btnRunSearch", resourceCulture);
            }
        }
        
        public static string btnSave {
            get {
                return ResourceManager.GetString("btnSave", resourceCulture);
            }
        }
        
        public static string btnSaveAndSearch {
            get {
                return ResourceManager.GetString("btnSaveAndSearch", resourceCulture);
            }
        }
        
        public static string btnSaveNow {
            get {
                return ResourceManager.GetString("btnSaveNow", resourceCulture);
            }
        }
        
        public static string btnSaveUR {
            get {
                return ResourceManager.GetString("btnSaveUR", resourceCulture);
            }
        }
        
        public static string btnSearch {
            get {
                return ResourceManager.GetString("btnSearch", resourceCulture);
            }
        }
        
        public static string btnSearchTopClients {
            get {
                return ResourceManager.GetString("btnSearchTopClients", resourceCulture);
            }
        }
        
        public static string btnSelectInst {
            get {
                return ResourceManager.GetString("btnSelectInst", resourceCulture);
            }
        }
        
        public static string btnSend {
            get {
                return ResourceManager.GetString("btnSend", resourceCulture);
            }
        }
        
        public static string btnShowHistory {
            get {
                return ResourceManager.GetString("btnShowHistory", resourceCulture);
            }
        }
        
        public static string btnShowSection {
            get {
                return ResourceManager.GetString("btnShowSection", resourceCulture);
            }
        }
        
        public static string btnSubmit {
            get {
                return ResourceManager.GetString("btnSubmit", resourceCulture);
            }
        }
        
        public static string btnTransfer {
            get {
                return ResourceManager.GetString("btnTransfer", resourceCulture);
            }
        }
        
        public static string btnTryAgain {
            get {
                return ResourceManager.GetString("btnTryAgain", resourceCulture);
            }
        }
        
        public static string btnURAccept {
            get {
                return ResourceManager.GetString("btnURAccept", resourceCulture);
            }
        }
        
        public static string btnURReject {
            get {
                return ResourceManager.GetString("btnURReject", resourceCulture);
            }
        }
        
        public static string btnViewDetail {
            get {
                return ResourceManager.GetString("btnViewDetail", resourceCulture);
            }
        }
        
        public static string btnWarehouse {
            get {
                return ResourceManager.GetString("btnWarehouse", resourceCulture);
            }
        }
        
        public static string CannotLogAsNotSuperuser_frmCaption {
            get {
                return ResourceManager.GetString("CannotLogAsNotSuperuser_frmCaption", resourceCulture);
            }
        }
        
        public static string capChooseInstitutionToDisplayFromList {
            get {
                return ResourceManager.GetString("capChooseInstitutionToDisplayFromList", resourceCulture);
            }
        }
        
        public static string capChoosePersonToDisplayFromList {
            get {
                return ResourceManager.GetString("capChoosePersonToDisplayFromList", resourceCulture);
            }
        }
        
        public static string capChooseSupplierFromTargetsForThisProject {
            get {
                return ResourceManager.GetString("capChooseSupplierFromTargetsForThisProject", resourceCulture);
            }
        }
        
        public static string capConfirmation {
            get {
                return ResourceManager.GetString("capConfirmation", resourceCulture);
            }
        }
        
        public static string capError {
            get {
                return ResourceManager.GetString("capError", resourceCulture);
            }
        }
        
        public static string capInfo {
            get {
                return ResourceManager.GetString("capInfo", resourceCulture);
            }
        }
        
        public static string capMedia {
            get {
                return ResourceManager.GetString("capMedia", resourceCulture);
            }
        }
        
        public static string capMessageDetail {
            get {
                return ResourceManager.GetString("capMessageDetail", resourceCulture);
            }
        }
        
        public static string capMessages {
            get {
                return ResourceManager.GetString("capMessages", resourceCulture);
            }
        }
        
        public static string capNoteRequired {
            get {
                return ResourceManager.GetString("capNoteRequired", resourceCulture);
            }
        }
        
        public static string capQuestion {
            get {
                return ResourceManager.GetString("capQuestion", resourceCulture);
            }
        }
        
        public static string capRequiredValueMissing {
            get {
                return ResourceManager.GetString("capRequiredValueMissing", resourceCulture);
            }
        }
        
        public static string capSaveContractFieldsTo {
            get {
                return ResourceManager.GetString("capSaveContractFieldsTo", resourceCulture);
            }
        }
        
        public static string capSize {
            get {
                return ResourceManager.GetString("capSize", resourceCulture);
            }
        }
        
        public static string caption {
            get {
                return ResourceManager.GetString("caption", resourceCulture);
            }
        }
        
        public static string captionAccountLockedOut {
            get {
                return ResourceManager.GetString("captionAccountLockedOut", resourceCulture);
            }
        }
        
        public static string captionHistoricalProfile {
            get {
                return ResourceManager.GetString("captionHistoricalProfile", resourceCulture);
            }
        }
        
        public static string capWarning {
            get {
                return ResourceManager.GetString("capWarning", resourceCulture);
            }
        }
        
        public static string Card {
            get {
                return ResourceManager.GetString("Card", resourceCulture);
            }
        }
        
        public static string CarLicenceNo {
            get {
                return ResourceManager.GetString("CarLicenceNo", resourceCulture);
            }
        }
        
        public static string Cash {
            get {
                return ResourceManager.GetString("Cash", resourceCulture);
            }
        }
        
        public static string cbContractsOnly {
            get {
                return ResourceManager.GetString("cbContractsOnly", resourceCulture);
            }
        }
        
        public static string cbDontAskAgain {
            get {
                return ResourceManager.GetString("cbDontAskAgain", resourceCulture);
            }
        }
        
        public static string cbDontAskUntilRestart {
            get {
                return ResourceManager.GetString("cbDontAskUntilRestart", resourceCulture);
            }
        }
        
        public static string cbDrawDescriptionWithSubjectNameAndDate {
            get {
                return ResourceManager.GetString("cbDrawDescriptionWithSubjectNameAndDate", resourceCulture);
            }
        }
        
        public static string cbDrawSignatureImage {
            get {
                return ResourceManager.GetString("cbDrawSignatureImage", resourceCulture);
            }
        }
        
        public static string cbDrawSubjectName {
            get {
                return ResourceManager.GetString("cbDrawSubjectName", resourceCulture);
            }
        }
        
        public static string cbDrawVisibleSignature {
            get {
                return ResourceManager.GetString("cbDrawVisibleSignature", resourceCulture);
            }
        }
        
        public static string cboReportStats {
            get {
                return ResourceManager.GetString("cboReportStats", resourceCulture);
            }
        }
        
        public static string cbRememberCertificatePassword {
            get {
                return ResourceManager.GetString("cbRememberCertificatePassword", resourceCulture);
            }
        }
        
        public static string cbShowRep {
            get {
                return ResourceManager.GetString("cbShowRep", resourceCulture);
            }
        }
        
        public static string cbShowSalesDiscount {
            get {
                return ResourceManager.GetString("cbShowSalesDiscount", resourceCulture);
            }
        }
        
        public static string cbStockIn {
            get {
                return ResourceManager.GetString("cbStockIn", resourceCulture);
            }
        }
        
        public static string cbTargetOnly {
            get {
                return ResourceManager.GetString("cbTargetOnly", resourceCulture);
            }
        }
        
        public static string ceInstitution_Addr_SortName {
            get {
                return ResourceManager.GetString("ceInstitution_Addr_SortName", resourceCulture);
            }
        }
        
        public static string ceInstitution_Distr_Name {
            get {
                return ResourceManager.GetString("ceInstitution_Distr_Name", resourceCulture);
            }
        }
        
        public static string ceInstitution_Inst_Name {
            get {
                return ResourceManager.GetString("ceInstitution_Inst_Name", resourceCulture);
            }
        }
        
        public static string CellTotal {
            get {
                return ResourceManager.GetString("CellTotal", resourceCulture);
            }
        }
        
        public static string cePerson_Act_LastVisit {
            get {
                return ResourceManager.GetString("cePerson_Act_LastVisit", resourceCulture);
            }
        }
        
        public static string cePerson_Inst_Name {
            get {
                return ResourceManager.GetString("cePerson_Inst_Name", resourceCulture);
            }
        }
        
        public static string cePerson_Pers_SortName {
            get {
                return ResourceManager.GetString("cePerson_Pers_SortName", resourceCulture);
            }
        }
        
        public static string ceRep_cLine {
            get {
                return ResourceManager.GetString("ceRep_cLine", resourceCulture);
            }
        }
        
        public static string ceRep_cRepName {
            get {
                return ResourceManager.GetString("ceRep_cRepName", resourceCulture);
            }
        }
        
        public static string CertificateFilePath {
            get {
                return ResourceManager.GetString("CertificateFilePath", resourceCulture);
            }
        }
        
        public static string CertificateFiles {
            get {
                return ResourceManager.GetString("CertificateFiles", resourceCulture);
            }
        }
        
        public static string CertificateFileSource {
            get {
                return ResourceManager.GetString("CertificateFileSource", resourceCulture);
            }
        }
        
        public static string CF_MultiChange_OriginalValue {
            get {
                return ResourceManager.GetString("CF_MultiChange_OriginalValue", resourceCulture);
            }
        }
        
        public static string CF_MultiChange_UpdatedValue {
            get {
                return ResourceManager.GetString("CF_MultiChange_UpdatedValue", resourceCulture);
            }
        }
        
        public static string cfgDescrCaption {
            get {
                return ResourceManager.GetString("cfgDescrCaption", resourceCulture);
            }
        }
        
        public static string cfgIsDefault {
            get {
                return ResourceManager.GetString("cfgIsDefault", resourceCulture);
            }
        }
        
        public static string CFMultiChange_frmCaption {
            get {
                return ResourceManager.GetString("CFMultiChange_frmCaption", resourceCulture);
            }
        }
        
        public static string ChangeInstOrSect {
            get {
                return ResourceManager.GetString("ChangeInstOrSect", resourceCulture);
            }
        }
        
        public static string ChangePerson {
            get {
                return ResourceManager.GetString("ChangePerson", resourceCulture);
            }
        }
        
        public static string ChangeRequest_lblCaption {
            get {
                return ResourceManager.GetString("ChangeRequest_lblCaption", resourceCulture);
            }
        }
        
        public static string ChangeUserSortName {
            get {
                return ResourceManager.GetString("ChangeUserSortName", resourceCulture);
            }
        }
        
        public static string ChangingGeounitNotAllowed {
            get {
                return ResourceManager.GetString("ChangingGeounitNotAllowed", resourceCulture);
            }
        }
        
        public static string chbFixedHeader {
            get {
                return ResourceManager.GetString("chbFixedHeader", resourceCulture);
            }
        }
        
        public static string chbIncludePivotConfig {
            get {
                return ResourceManager.GetString("chbIncludePivotConfig", resourceCulture);
            }
        }
        
        public static string chboxShowAreasRelations {
            get {
                return ResourceManager.GetString("chboxShowAreasRelations", resourceCulture);
            }
        }
        
        public static string chbx_SelectAll {
            get {
                return ResourceManager.GetString("chbx_SelectAll", resourceCulture);
            }
        }
        
        public static string checkPAgreeBefore {
            get {
                return ResourceManager.GetString("checkPAgreeBefore", resourceCulture);
            }
        }
        
        public static string checkPAgreeNow {
            get {
                return ResourceManager.GetString("checkPAgreeNow", resourceCulture);
            }
        }
        
        public static string chIsProfiting {
            get {
                return ResourceManager.GetString("chIsProfiting", resourceCulture);
            }
        }
        
        public static string chk2 {
            get {
                return ResourceManager.GetString("chk2", resourceCulture);
            }
        }
        
        public static string chk3 {
            get {
                return ResourceManager.GetString("chk3", resourceCulture);
            }
        }
        
        public static string chkAddress {
            get {
                return ResourceManager.GetString("chkAddress", resourceCulture);
            }
        }
        
        public static string chkAllPersonsFromPeriod {
            get {
                return ResourceManager.GetString("chkAllPersonsFromPeriod", resourceCulture);
            }
        }
        
        public static string chkAllPersonWithExpense {
            get {
                return ResourceManager.GetString("chkAllPersonWithExpense", resourceCulture);
            }
        }
        
        public static string chkBrandsGrouping {
            get {
                return ResourceManager.GetString("chkBrandsGrouping", resourceCulture);
            }
        }
        
        public static string chkbShowAllProducts {
            get {
                return ResourceManager.GetString("chkbShowAllProducts", resourceCulture);
            }
        }
        
        public static string chkChainProviderOnly {
            get {
                return ResourceManager.GetString("chkChainProviderOnly", resourceCulture);
            }
        }
        
        public static string chkDayDetail {
            get {
                return ResourceManager.GetString("chkDayDetail", resourceCulture);
            }
        }
        
        public static string chkDeleteExistingActivities {
            get {
                return ResourceManager.GetString("chkDeleteExistingActivities", resourceCulture);
            }
        }
        
        public static string chkDetailInstitution {
            get {
                return ResourceManager.GetString("chkDetailInstitution", resourceCulture);
            }
        }
        
        public static string chkEditable {
            get {
                return ResourceManager.GetString("chkEditable", resourceCulture);
            }
        }
        
        public static string chkFilterByMessages {
            get {
                return ResourceManager.GetString("chkFilterByMessages", resourceCulture);
            }
        }
        
        public static string chkGroupByInstitution {
            get {
                return ResourceManager.GetString("chkGroupByInstitution", resourceCulture);
            }
        }
    }
}
