namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {
        
        public static string msgDelConfirmCaption {
            get {
                return ResourceManager.GetString("msgDelConfirmCaption", resourceCulture);
            }
        }
        
        public static string msgDelConfirmMulti {
            get {
                return ResourceManager.GetString("msgDelConfirmMulti", resourceCulture);
            }
        }
        
        public static string msgDelDayClosed {
            get {
                return ResourceManager.GetString("msgDelDayClosed", resourceCulture);
            }
        }
        
        public static string msgDeleteCfgConfirm {
            get {
                return ResourceManager.GetString("msgDeleteCfgConfirm", resourceCulture);
            }
        }
        
        public static string msgDelRowConfirm {
            get {
                return ResourceManager.GetString("msgDelRowConfirm", resourceCulture);
            }
        }
        
        public static string msgDelRowConfirmCaption {
            get {
                return ResourceManager.GetString("msgDelRowConfirmCaption", resourceCulture);
            }
        }
        
        public static string msgDescription {
            get {
                return ResourceManager.GetString("msgDescription", resourceCulture);
            }
        }
        
        public static string msgDiaryCompleted {
            get {
                return ResourceManager.GetString("msgDiaryCompleted", resourceCulture);
            }
        }
        
        public static string msgDigitallySignedBy {
            get {
                return ResourceManager.GetString("msgDigitallySignedBy", resourceCulture);
            }
        }
        
        public static string msgDoubleVisitContactReportDoesnotExistsSkippingCallReportGeneration {
            get {
                return ResourceManager.GetString("msgDoubleVisitContactReportDoesnotExistsSkippingCallReportGeneration", resourceCulture);
            }
        }
        
        public static string msgDoubleVisitErr {
            get {
                return ResourceManager.GetString("msgDoubleVisitErr", resourceCulture);
            }
        }
        
        public static string msgDownloadAvail {
            get {
                return ResourceManager.GetString("msgDownloadAvail", resourceCulture);
            }
        }
        
        public static string msgDuplicateProductBatch {
            get {
                return ResourceManager.GetString("msgDuplicateProductBatch", resourceCulture);
            }
        }
        
        public static string msgDuplicitConfigNames {
            get {
                return ResourceManager.GetString("msgDuplicitConfigNames", resourceCulture);
            }
        }
        
        public static string msgDynProfilesRefreshStarted {
            get {
                return ResourceManager.GetString("msgDynProfilesRefreshStarted", resourceCulture);
            }
        }
        
        public static string msgEDRemainingAmountForPeriod {
            get {
                return ResourceManager.GetString("msgEDRemainingAmountForPeriod", resourceCulture);
            }
        }
        
        public static string msgEnterDescr {
            get {
                return ResourceManager.GetString("msgEnterDescr", resourceCulture);
            }
        }
        
        public static string msgEnterProposedAmount {
            get {
                return ResourceManager.GetString("msgEnterProposedAmount", resourceCulture);
            }
        }
        
        public static string msgEnterReq {
            get {
                return ResourceManager.GetString("msgEnterReq", resourceCulture);
            }
        }
        
        public static string msgEnterVisitDates {
            get {
                return ResourceManager.GetString("msgEnterVisitDates", resourceCulture);
            }
        }
        
        public static string msgErrorOccured {
            get {
                return ResourceManager.GetString("msgErrorOccured", resourceCulture);
            }
        }
        
        public static string msgExcelOutOfRange {
            get {
                return ResourceManager.GetString("msgExcelOutOfRange", resourceCulture);
            }
        }
        
        public static string msgExcWidthIsNumber {
            get {
                return ResourceManager.GetString("msgExcWidthIsNumber", resourceCulture);
            }
        }
        
        public static string msgExportDirError {
            get {
                return ResourceManager.GetString("msgExportDirError", resourceCulture);
            }
        }
        
        public static string msgExportedTo0 {
            get {
                return ResourceManager.GetString("msgExportedTo0", resourceCulture);
            }
        }
        
        public static string msgExportFailed {
            get {
                return ResourceManager.GetString("msgExportFailed", resourceCulture);
            }
        }
        
        public static string msgExportFailedItems {
            get {
                return ResourceManager.GetString("msgExportFailedItems", resourceCulture);
            }
        }
        
        public static string msgExportPreview {
            get {
                return ResourceManager.GetString("msgExportPreview", resourceCulture);
            }
        }
        
        public static string msgExportTo {
            get {
                return ResourceManager.GetString("msgExportTo", resourceCulture);
            }
        }
        
        public static string msgFileCorr {
            get {
                return ResourceManager.GetString("msgFileCorr", resourceCulture);
            }
        }
        
        public static string msgFirstAlready {
            get {
                return ResourceManager.GetString("msgFirstAlready", resourceCulture);
            }
        }
        
        public static string msgFODGreatherThenDateFrom {
            get {
                return ResourceManager.GetString("msgFODGreatherThenDateFrom", resourceCulture);
            }
        }
        
        public static string msgForbiddenPassword {
            get {
                return ResourceManager.GetString("msgForbiddenPassword", resourceCulture);
            }
        }
        
        public static string msgG2NNotSupportedParentState {
            get {
                return ResourceManager.GetString("msgG2NNotSupportedParentState", resourceCulture);
            }
        }
        
        public static string msgG2NNotSupportedParentType {
            get {
                return ResourceManager.GetString("msgG2NNotSupportedParentType", resourceCulture);
            }
        }
        
        public static string msgGeoNotValid {
            get {
                return ResourceManager.GetString("msgGeoNotValid", resourceCulture);
            }
        }
        
        public static string msgHangUp {
            get {
                return ResourceManager.GetString("msgHangUp", resourceCulture);
            }
        }
        
        public static string msgHelpSysNotDetected {
            get {
                return ResourceManager.GetString("msgHelpSysNotDetected", resourceCulture);
            }
        }
        
        public static string msgHistoricalProfiles {
            get {
                return ResourceManager.GetString("msgHistoricalProfiles", resourceCulture);
            }
        }
        
        public static string msgIban {
            get {
                return ResourceManager.GetString("msgIban", resourceCulture);
            }
        }
        
        public static string msgImportContractFieldsNotAvailableBecauseThereAreNoEditableFields {
            get {
                return ResourceManager.GetString("msgImportContractFieldsNotAvailableBecauseThereAreNoEditableFields", resourceCulture);
            }
        }
        
        public static string msgImportContractFieldsSkippedAndNotEditable {
            get {
                return ResourceManager.GetString("msgImportContractFieldsSkippedAndNotEditable", resourceCulture);
            }
        }
        
        public static string msgImportContractFromExcelMandatoryColumns {
            get {
                return ResourceManager.GetString("msgImportContractFromExcelMandatoryColumns", resourceCulture);
            }
        }
        
        public static string msgInitializingApp {
            get {
                return ResourceManager.GetString("msgInitializingApp", resourceCulture);
            }
        }
        
        public static string msgInstallingWebView2 {
            get {
                return ResourceManager.GetString("msgInstallingWebView2", resourceCulture);
            }
        }
        
        public static string msgInternetConnectionRequired {
            get {
                return ResourceManager.GetString("msgInternetConnectionRequired", resourceCulture);
            }
        }
        
        public static string msgInvalidActivityTimeRange {
            get {
                return ResourceManager.GetString("msgInvalidActivityTimeRange", resourceCulture);
            }
        }
        
        public static string msgInvalidBirthNumber {
            get {
                return ResourceManager.GetString("msgInvalidBirthNumber", resourceCulture);
            }
        }
        
        public static string msgInvalidPasswordForCertificateFile {
            get {
                return ResourceManager.GetString("msgInvalidPasswordForCertificateFile", resourceCulture);
            }
        }
        
        public static string msgInvalidSelectedTargetGroup {
            get {
                return ResourceManager.GetString("msgInvalidSelectedTargetGroup", resourceCulture);
            }
        }
        
        public static string msgLinkedToCR {
            get {
                return ResourceManager.GetString("msgLinkedToCR", resourceCulture);
            }
        }
        
        public static string msgLoadingCache {
            get {
                return ResourceManager.GetString("msgLoadingCache", resourceCulture);
            }
        }
        
        public static string msgLoadingSystemSettings {
            get {
                return ResourceManager.GetString("msgLoadingSystemSettings", resourceCulture);
            }
        }
        
        public static string msgLongTime {
            get {
                return ResourceManager.GetString("msgLongTime", resourceCulture);
            }
        }
        
        public static string msgMaxCol {
            get {
                return ResourceManager.GetString("msgMaxCol", resourceCulture);
            }
        }
        
        public static string msgMaxContractAmountExceeded {
            get {
                return ResourceManager.GetString("msgMaxContractAmountExceeded", resourceCulture);
            }
        }
        
        public static string msgMaxForCoTypeExceeded {
            get {
                return ResourceManager.GetString("msgMaxForCoTypeExceeded", resourceCulture);
            }
        }
        
        public static string msgMessageTextCopiedToClipboard {
            get {
                return ResourceManager.GetString("msgMessageTextCopiedToClipboard", resourceCulture);
            }
        }
        
        public static string msgMigrateToGZipFinished {
            get {
                return ResourceManager.GetString("msgMigrateToGZipFinished", resourceCulture);
            }
        }
        
        public static string msgMigrateToGZipStarted {
            get {
                return ResourceManager.GetString("msgMigrateToGZipStarted", resourceCulture);
            }
        }
        
        public static string msgMinDateDropErr {
            get {
                return ResourceManager.GetString("msgMinDateDropErr", resourceCulture);
            }
        }
        
        public static string msgMissing {
            get {
                return ResourceManager.GetString("msgMissing", resourceCulture);
            }
        }
        
        public static string msgMoveActivity {
            get {
                return ResourceManager.GetString("msgMoveActivity", resourceCulture);
            }
        }
        
        public static string msgMoveFailed {
            get {
                return ResourceManager.GetString("msgMoveFailed", resourceCulture);
            }
        }
        
        public static string msgNegotiator {
            get {
                return ResourceManager.GetString("msgNegotiator", resourceCulture);
            }
        }
        
        public static string msgNewContractNotificationStart {
            get {
                return ResourceManager.GetString("msgNewContractNotificationStart", resourceCulture);
            }
        }
        
        public static string msgNewContractNotificationStateCount {
            get {
                return ResourceManager.GetString("msgNewContractNotificationStateCount", resourceCulture);
            }
        }
        
        public static string msgNewPasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("msgNewPasswordsDoNotMatch", resourceCulture);
            }
        }
        
        public static string msgNoConfig {
            get {
                return ResourceManager.GetString("msgNoConfig", resourceCulture);
            }
        }
        
        public static string msgNoContractSelected {
            get {
                return ResourceManager.GetString("msgNoContractSelected", resourceCulture);
            }
        }
        
        public static string msgNoContractsSelected {
            get {
                return ResourceManager.GetString("msgNoContractsSelected", resourceCulture);
            }
        }
        
        public static string msgNoCR {
            get {
                return ResourceManager.GetString("msgNoCR", resourceCulture);
            }
        }
        
        public static string msgNoData {
            get {
                return ResourceManager.GetString("msgNoData", resourceCulture);
            }
        }
        
        public static string msgNoDataFound {
            get {
                return ResourceManager.GetString("msgNoDataFound", resourceCulture);
            }
        }
        
        public static string msgNoFiles {
            get {
                return ResourceManager.GetString("msgNoFiles", resourceCulture);
            }
        }
        
        public static string msgNoLongerValidTargetGroup {
            get {
                return ResourceManager.GetString("msgNoLongerValidTargetGroup", resourceCulture);
            }
        }
        
        public static string msgNoPeriodsToOpen {
            get {
                return ResourceManager.GetString("msgNoPeriodsToOpen", resourceCulture);
            }
        }
        
        public static string msgNoPersonAndRepOnActivity {
            get {
                return ResourceManager.GetString("msgNoPersonAndRepOnActivity", resourceCulture);
            }
        }
        
        public static string msgNoProductsFound {
            get {
                return ResourceManager.GetString("msgNoProductsFound", resourceCulture);
            }
        }
        
        public static string msgNoProductsSelected {
            get {
                return ResourceManager.GetString("msgNoProductsSelected", resourceCulture);
            }
        }
        
        public static string msgNoRepSelected {
            get {
                return ResourceManager.GetString("msgNoRepSelected", resourceCulture);
            }
        }
        
        public static string msgNoRights {
            get {
                return ResourceManager.GetString("msgNoRights", resourceCulture);
            }
        }
        
        public static string msgNoRowsSelectedMaybeGrouping {
            get {
                return ResourceManager.GetString("msgNoRowsSelectedMaybeGrouping", resourceCulture);
            }
        }
        
        public static string msgNoSelectedData {
            get {
                return ResourceManager.GetString("msgNoSelectedData", resourceCulture);
            }
        }
        
        public static string msgNoSuchLogin {
            get {
                return ResourceManager.GetString("msgNoSuchLogin", resourceCulture);
            }
        }
        
        public static string msgNotAllRequiredFieldsFilled {
            get {
                return ResourceManager.GetString("msgNotAllRequiredFieldsFilled", resourceCulture);
            }
        }
        
        public static string msgNotSet {
            get {
                return ResourceManager.GetString("msgNotSet", resourceCulture);
            }
        }
        
        public static string msgNoValue {
            get {
                return ResourceManager.GetString("msgNoValue", resourceCulture);
            }
        }
        
        public static string msgNoYearInDB {
            get {
                return ResourceManager.GetString("msgNoYearInDB", resourceCulture);
            }
        }
        
        public static string msgNumberCharactersFrom {
            get {
                return ResourceManager.GetString("msgNumberCharactersFrom", resourceCulture);
            }
        }
        
        public static string msgOou {
            get {
                return ResourceManager.GetString("msgOou", resourceCulture);
            }
        }
        
        public static string msgOouAccessDenied {
            get {
                return ResourceManager.GetString("msgOouAccessDenied", resourceCulture);
            }
        }
        
        public static string msgOpenHomePage {
            get {
                return ResourceManager.GetString("msgOpenHomePage", resourceCulture);
            }
        }
        
        public static string msgOptions {
            get {
                return ResourceManager.GetString("msgOptions", resourceCulture);
            }
        }
        
        public static string msgOrdersRequiringAttention {
            get {
                return ResourceManager.GetString("msgOrdersRequiringAttention", resourceCulture);
            }
        }
        
        public static string msgOrgStructureSelectionChanged {
            get {
                return ResourceManager.GetString("msgOrgStructureSelectionChanged", resourceCulture);
            }
        }
        
        public static string msgParentIsMandatory {
            get {
                return ResourceManager.GetString("msgParentIsMandatory", resourceCulture);
            }
        }
        
        public static string msgPasswordChagedSuccessfully {
            get {
                return ResourceManager.GetString("msgPasswordChagedSuccessfully", resourceCulture);
            }
        }
        
        public static string msgPdaNotFound {
            get {
                return ResourceManager.GetString("msgPdaNotFound", resourceCulture);
            }
        }
        
        public static string msgPdfDocumentSigned {
            get {
                return ResourceManager.GetString("msgPdfDocumentSigned", resourceCulture);
            }
        }
        
        public static string msgPdfDocumentSigningfailed {
            get {
                return ResourceManager.GetString("msgPdfDocumentSigningfailed", resourceCulture);
            }
        }
        
        public static string msgPercentageDurationIsMandatory {
            get {
                return ResourceManager.GetString("msgPercentageDurationIsMandatory", resourceCulture);
            }
        }
        
        public static string msgPeriodCompletedPleaseSynchronize {
            get {
                return ResourceManager.GetString("msgPeriodCompletedPleaseSynchronize", resourceCulture);
            }
        }
        
        public static string msgPeriodsCreated {
            get {
                return ResourceManager.GetString("msgPeriodsCreated", resourceCulture);
            }
        }
        
        public static string msgPerson {
            get {
                return ResourceManager.GetString("msgPerson", resourceCulture);
            }
        }
        
        public static string msgPharmapaError {
            get {
                return ResourceManager.GetString("msgPharmapaError", resourceCulture);
            }
        }
        
        public static string msgPharmapaRequiredColumn {
            get {
                return ResourceManager.GetString("msgPharmapaRequiredColumn", resourceCulture);
            }
        }
        
        public static string msgPin {
            get {
                return ResourceManager.GetString("msgPin", resourceCulture);
            }
        }
        
        public static string msgPlanClosed {
            get {
                return ResourceManager.GetString("msgPlanClosed", resourceCulture);
            }
        }
        
        public static string msgPlanDetailFail {
            get {
                return ResourceManager.GetString("msgPlanDetailFail", resourceCulture);
            }
        }
        
        public static string msgPlanFault {
            get {
                return ResourceManager.GetString("msgPlanFault", resourceCulture);
            }
        }
        
        public static string msgPleaseSynchronize {
            get {
                return ResourceManager.GetString("msgPleaseSynchronize", resourceCulture);
            }
        }
        
        public static string msgPreparingUserLogin {
            get {
                return ResourceManager.GetString("msgPreparingUserLogin", resourceCulture);
            }
        }
        
        public static string msgPreviousDatacheckRun {
            get {
                return ResourceManager.GetString("msgPreviousDatacheckRun", resourceCulture);
            }
        }
        
        public static string msgProposedAmount {
            get {
                return ResourceManager.GetString("msgProposedAmount", resourceCulture);
            }
        }
        
        public static string msgProviderICO {
            get {
                return ResourceManager.GetString("msgProviderICO", resourceCulture);
            }
        }
        
        public static string msgReadOnly {
            get {
                return ResourceManager.GetString("msgReadOnly", resourceCulture);
            }
        }
        
        public static string MsgRecordNotFound {
            get {
                return ResourceManager.GetString("MsgRecordNotFound", resourceCulture);
            }
        }
        
        public static string msgRecoveryCompleted {
            get {
                return ResourceManager.GetString("msgRecoveryCompleted", resourceCulture);
            }
        }
        
        public static string msgRefreshConfirm {
            get {
                return ResourceManager.GetString("msgRefreshConfirm", resourceCulture);
            }
        }
        
        public static string msgRemoteExport {
            get {
                return ResourceManager.GetString("msgRemoteExport", resourceCulture);
            }
        }
        
        public static string msgRepAdd {
            get {
                return ResourceManager.GetString("msgRepAdd", resourceCulture);
            }
        }
        
        public static string msgRepGrouping {
            get {
                return ResourceManager.GetString("msgRepGrouping", resourceCulture);
            }
        }
        
        public static string msgRepNotInSameGeoUnit {
            get {
                return ResourceManager.GetString("msgRepNotInSameGeoUnit", resourceCulture);
            }
        }
        
        public static string msgReportNotFound {
            get {
                return ResourceManager.GetString("msgReportNotFound", resourceCulture);
            }
        }
        
        public static string msgReportParameterValidationFailed {
            get {
                return ResourceManager.GetString("msgReportParameterValidationFailed", resourceCulture);
            }
        }
        
        public static string msgRestart {
            get {
                return ResourceManager.GetString("msgRestart", resourceCulture);
            }
        }
        
        public static string msgSalesDataDBnotExists {
            get {
                return ResourceManager.GetString("msgSalesDataDBnotExists", resourceCulture);
            }
        }
        
        public static string msgSalesSearchPlanOptimized {
            get {
                return ResourceManager.GetString("msgSalesSearchPlanOptimized", resourceCulture);
            }
        }
        
        public static string msgSavedToDb {
            get {
                return ResourceManager.GetString("msgSavedToDb", resourceCulture);
            }
        }
        
        public static string msgSavedToDbNRequests {
            get {
                return ResourceManager.GetString("msgSavedToDbNRequests", resourceCulture);
            }
        }
        
        public static string msgSaveFailed {
            get {
                return ResourceManager.GetString("msgSaveFailed", resourceCulture);
            }
        }
        
        public static string msgSaveToDbFailed {
            get {
                return ResourceManager.GetString("msgSaveToDbFailed", resourceCulture);
            }
        }
        
        public static string msgSavingContactInfoFailed {
            get {
                return ResourceManager.GetString("msgSavingContactInfoFailed", resourceCulture);
            }
        }
        
        public static string msgSelectActivityType {
            get {
                return ResourceManager.GetString("msgSelectActivityType", resourceCulture);
            }
        }
        
        public static string msgSelectAnItemFromList {
            get {
                return ResourceManager.GetString("msgSelectAnItemFromList", resourceCulture);
            }
        }
        
        public static string msgSelectMoreUsers {
            get {
                return ResourceManager.GetString("msgSelectMoreUsers", resourceCulture);
            }
        }
        
        public static string msgSelectProfile {
            get {
                return ResourceManager.GetString("msgSelectProfile", resourceCulture);
            }
        }
        
        public static string msgSelInst {
            get {
                return ResourceManager.GetString("msgSelInst", resourceCulture);
            }
        }
        
        public static string msgSelInstFromList {
            get {
                return ResourceManager.GetString("msgSelInstFromList", resourceCulture);
            }
        }
        
        public static string msgSelInstInContact {
            get {
                return ResourceManager.GetString("msgSelInstInContact", resourceCulture);
            }
        }
        
        public static string msgSelInstUnit {
            get {
                return ResourceManager.GetString("msgSelInstUnit", resourceCulture);
            }
        }
        
        public static string msgSelPers {
            get {
                return ResourceManager.GetString("msgSelPers", resourceCulture);
            }
        }
        
        public static string msgSelPersAndRep {
            get {
                return ResourceManager.GetString("msgSelPersAndRep", resourceCulture);
            }
        }
        
        public static string msgSelPersFromList {
            get {
                return ResourceManager.GetString("msgSelPersFromList", resourceCulture);
            }
        }
        
        public static string msgSelPersInContact {
            get {
                return ResourceManager.GetString("msgSelPersInContact", resourceCulture);
            }
        }
        
        public static string msgSelPerson {
            get {
                return ResourceManager.GetString("msgSelPerson", resourceCulture);
            }
        }
        
        public static string msgSelRep {
            get {
                return ResourceManager.GetString("msgSelRep", resourceCulture);
            }
        }
        
        public static string msgSelRow {
            get {
                return ResourceManager.GetString("msgSelRow", resourceCulture);
            }
        }
        
        public static string msgServerOperationFailed {
            get {
                return ResourceManager.GetString("msgServerOperationFailed", resourceCulture);
            }
        }
        
        public static string msgShowHistory {
            get {
                return ResourceManager.GetString("msgShowHistory", resourceCulture);
            }
        }
        
        public static string msgShowMultiline {
            get {
                return ResourceManager.GetString("msgShowMultiline", resourceCulture);
            }
        }
        
        public static string msgShowPlan {
            get {
                return ResourceManager.GetString("msgShowPlan", resourceCulture);
            }
        }
        
        public static string msgShowPlanner {
            get {
                return ResourceManager.GetString("msgShowPlanner", resourceCulture);
            }
        }
        
        public static string msgSignatureDate {
            get {
                return ResourceManager.GetString("msgSignatureDate", resourceCulture);
            }
        }
        
        public static string msgSourceScheduleDayClosed {
            get {
                return ResourceManager.GetString("msgSourceScheduleDayClosed", resourceCulture);
            }
        }
        
        public static string msgSpecialistDeputy {
            get {
                return ResourceManager.GetString("msgSpecialistDeputy", resourceCulture);
            }
        }
        
        public static string msgStreet {
            get {
                return ResourceManager.GetString("msgStreet", resourceCulture);
            }
        }
        
        public static string msgSure {
            get {
                return ResourceManager.GetString("msgSure", resourceCulture);
            }
        }
        
        public static string msgSureDeleteAmount {
            get {
                return ResourceManager.GetString("msgSureDeleteAmount", resourceCulture);
            }
        }
        
        public static string msgSureDiscard {
            get {
                return ResourceManager.GetString("msgSureDiscard", resourceCulture);
            }
        }
        
        public static string msgSureOverwriteCustomFields {
            get {
                return ResourceManager.GetString("msgSureOverwriteCustomFields", resourceCulture);
            }
        }
        
        public static string msgSureSigned {
            get {
                return ResourceManager.GetString("msgSureSigned", resourceCulture);
            }
        }
        
        public static string msgSureToDeleteChainMembers {
            get {
                return ResourceManager.GetString("msgSureToDeleteChainMembers", resourceCulture);
            }
        }
        
        public static string msgSureToDeleteChainProviders {
            get {
                return ResourceManager.GetString("msgSureToDeleteChainProviders", resourceCulture);
            }
        }
        
        public static string msgSureToDeleteNewUpdateRequests {
            get {
                return ResourceManager.GetString("msgSureToDeleteNewUpdateRequests", resourceCulture);
            }
        }
        
        public static string msgSureToSaveNewUpdateRequests {
            get {
                return ResourceManager.GetString("msgSureToSaveNewUpdateRequests", resourceCulture);
            }
        }
        
        public static string msgSyncNotProvided {
            get {
                return ResourceManager.GetString("msgSyncNotProvided", resourceCulture);
            }
        }
        
        public static string msgThisValueIsMandatory {
            get {
                return ResourceManager.GetString("msgThisValueIsMandatory", resourceCulture);
            }
        }
        
        public static string msgTooMuchContracts {
            get {
                return ResourceManager.GetString("msgTooMuchContracts", resourceCulture);
            }
        }
        
        public static string msgTooMuchContractsForParent {
            get {
                return ResourceManager.GetString("msgTooMuchContractsForParent", resourceCulture);
            }
        }
        
        public static string msgToSmallerThanFrom {
            get {
                return ResourceManager.GetString("msgToSmallerThanFrom", resourceCulture);
            }
        }
        
        public static string msgTrackingDiaryCompleted {
            get {
                return ResourceManager.GetString("msgTrackingDiaryCompleted", resourceCulture);
            }
        }
        
        public static string msgUpdateRequestMandatoryFields {
            get {
                return ResourceManager.GetString("msgUpdateRequestMandatoryFields", resourceCulture);
            }
        }
        
        public static string msgUpdateRequestsSuccessfullyDeleted {
            get {
                return ResourceManager.GetString("msgUpdateRequestsSuccessfullyDeleted", resourceCulture);
            }
        }
        
        public static string msgUpdatingDatabase {
            get {
                return ResourceManager.GetString("msgUpdatingDatabase", resourceCulture);
            }
        }
        
        public static string msgUserNameOnHP {
            get {
                return ResourceManager.GetString("msgUserNameOnHP", resourceCulture);
            }
        }
        
        public static string msgUserNotFound {
            get {
                return ResourceManager.GetString("msgUserNotFound", resourceCulture);
            }
        }
        
        public static string msgValActType {
            get {
                return ResourceManager.GetString("msgValActType", resourceCulture);
            }
        }
        
        public static string msgValDateTo {
            get {
                return ResourceManager.GetString("msgValDateTo", resourceCulture);
            }
        }
        
        public static string msgValidation {
            get {
                return ResourceManager.GetString("msgValidation", resourceCulture);
            }
        }
        
        public static string msgValidationFailed {
            get {
                return ResourceManager.GetString("msgValidationFailed", resourceCulture);
            }
        }
        
        public static string msgValidationInfo {
            get {
                return ResourceManager.GetString("msgValidationInfo", resourceCulture);
            }
        }
        
        public static string msgValNoDate {
            get {
                return ResourceManager.GetString("msgValNoDate", resourceCulture);
            }
        }
        
        public static string msgVersionUpdateScriptFailed {
            get {
                return ResourceManager.GetString("msgVersionUpdateScriptFailed", resourceCulture);
            }
        }
        
        public static string msgWarningDVSummaryAssDoesntExist {
            get {
                return ResourceManager.GetString("msgWarningDVSummaryAssDoesntExist", resourceCulture);
            }
        }
        
        public static string msgWarningTestServer {
            get {
                return ResourceManager.GetString("msgWarningTestServer", resourceCulture);
            }
        }
        
        public static string msgWHTransferCloseDayWarning {
            get {
                return ResourceManager.GetString("msgWHTransferCloseDayWarning", resourceCulture);
            }
        }
        
        public static string msgWinClientLoginDisabled {
            get {
                return ResourceManager.GetString("msgWinClientLoginDisabled", resourceCulture);
            }
        }
        
        public static string msgWinClientLoginDisabledOnlineCheckFailed {
            get {
                return ResourceManager.GetString("msgWinClientLoginDisabledOnlineCheckFailed", resourceCulture);
            }
        }
        
        public static string msgWsExceptionChangePasswordEmpyResponse {
            get {
                return ResourceManager.GetString("msgWsExceptionChangePasswordEmpyResponse", resourceCulture);
            }
        }
        
        public static string msgWsExceptionIcoAndBirthNumberEmpty {
            get {
                return ResourceManager.GetString("msgWsExceptionIcoAndBirthNumberEmpty", resourceCulture);
            }
        }
        
        public static string msgWsExceptionLoginNameNotFoundOrDuplicate {
            get {
                return ResourceManager.GetString("msgWsExceptionLoginNameNotFoundOrDuplicate", resourceCulture);
            }
        }
        
        public static string msgWsExceptionLoginNameNotFoundOrDuplicateDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionLoginNameNotFoundOrDuplicateDescription", resourceCulture);
            }
        }
        
        public static string msgWsExceptionPasswordExistsInHistory {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExistsInHistory", resourceCulture);
            }
        }
        
        public static string msgWsExceptionPasswordExistsInHistoryDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExistsInHistoryDescription", resourceCulture);
            }
        }
        
        public static string msgWsExceptionPasswordExpired {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExpired", resourceCulture);
            }
        }
        
        public static string msgWsExceptionPasswordExpiredDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExpiredDescription", resourceCulture);
            }
        }
        
        public static string msgWsExceptionPasswordNotComplexEnough {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordNotComplexEnough", resourceCulture);
            }
        }
        
        public static string msgWsExceptionPasswordNotComplexEnoughDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordNotComplexEnoughDescription", resourceCulture);
            }
        }
        
        public static string msgWsExceptionSynchronizationNotAllowed {
            get {
                return ResourceManager.GetString("msgWsExceptionSynchronizationNotAllowed", resourceCulture);
            }
        }
        
        public static string msgWsExceptionSynchronizationNotAllowedDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionSynchronizationNotAllowedDescription", resourceCulture);
            }
        }
        
        public static string msgWsExceptionTooMuchLoginAttempts {
            get {
                return ResourceManager.GetString("msgWsExceptionTooMuchLoginAttempts", resourceCulture);
            }
        }
        
        public static string msgWsExceptionTooMuchLoginAttemptsDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionTooMuchLoginAttemptsDescription", resourceCulture);
            }
        }
        
        public static string msgWsExceptionUserNotAuthorized {
            get {
                return ResourceManager.GetString("msgWsExceptionUserNotAuthorized", resourceCulture);
            }
        }
        
        public static string msgWsExceptionUserNotAuthorizedChangePwd {
            get {
                return ResourceManager.GetString("msgWsExceptionUserNotAuthorizedChangePwd", resourceCulture);
            }
        }
        
        public static string msgWsExceptionUserNotAuthorizedReconnect {
            get {
                return ResourceManager.GetString("msgWsExceptionUserNotAuthorizedReconnect", resourceCulture);
            }
        }
        
        public static string msgYouHaveOpenDays {
            get {
                return ResourceManager.GetString("msgYouHaveOpenDays", resourceCulture);
            }
        }
        
        public static string msgYourPasswordMustContain {
            get {
                return ResourceManager.GetString("msgYourPasswordMustContain", resourceCulture);
            }
        }
        
        public static string msgZip {
            get {
                return ResourceManager.GetString("msgZip", resourceCulture);
            }
        }
        
        public static string NA {
            get {
                return ResourceManager.GetString("NA", resourceCulture);
            }
        }
        
        public static string naCloseDayCap {
            get {
                return ResourceManager.GetString("naCloseDayCap", resourceCulture);
            }
        }
        
        public static string naCloseDayCmd {
            get {
                return ResourceManager.GetString("naCloseDayCmd", resourceCulture);
            }
        }
        
        public static string naContRepCap {
            get {
                return ResourceManager.GetString("naContRepCap", resourceCulture);
            }
        }
        
        public static string naContRepCmd {
            get {
                return ResourceManager.GetString("naContRepCmd", resourceCulture);
            }
        }
        
        public static string naContRepFinishStates {
            get {
                return ResourceManager.GetString("naContRepFinishStates", resourceCulture);
            }
        }
    }
}
