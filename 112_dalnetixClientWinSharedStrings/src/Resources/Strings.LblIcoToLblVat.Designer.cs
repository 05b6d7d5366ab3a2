namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {
        public static string lblICOSearch {
            get {
                return Strings.ResourceManager.GetString("lblICOSearch", resourceCulture);
            }
        }
        public static string lblIDNO2Label {
            get {
                return Strings.ResourceManager.GetString("lblIDNO2Label", resourceCulture);
            }
        }
        public static string lblImportantInformation {
            get {
                return Strings.ResourceManager.GetString("lblImportantInformation", resourceCulture);
            }
        }
        public static string lblIncomes {
            get {
                return Strings.ResourceManager.GetString("lblIncomes", resourceCulture);
            }
        }
        public static string lblInfo {
            get {
                return Strings.ResourceManager.GetString("lblInfo", resourceCulture);
            }
        }
        public static string lblInfo1 {
            get {
                return Strings.ResourceManager.GetString("lblInfo1", resourceCulture);
            }
        }
        public static string lblInfo2 {
            get {
                return Strings.ResourceManager.GetString("lblInfo2", resourceCulture);
            }
        }
        public static string lblInst {
            get {
                return Strings.ResourceManager.GetString("lblInst", resourceCulture);
            }
        }
        public static string lblInstitutionCard {
            get {
                return Strings.ResourceManager.GetString("lblInstitutionCard", resourceCulture);
            }
        }
        public static string lblInstitutionSearch {
            get {
                return Strings.ResourceManager.GetString("lblInstitutionSearch", resourceCulture);
            }
        }
        public static string lblInstitutionUnitCard {
            get {
                return Strings.ResourceManager.GetString("lblInstitutionUnitCard", resourceCulture);
            }
        }
        public static string lblInstName {
            get {
                return Strings.ResourceManager.GetString("lblInstName", resourceCulture);
            }
        }
        public static string lblInstType {
            get {
                return Strings.ResourceManager.GetString("lblInstType", resourceCulture);
            }
        }
        public static string lblInstVisCap {
            get {
                return Strings.ResourceManager.GetString("lblInstVisCap", resourceCulture);
            }
        }
        public static string lblInvNo {
            get {
                return Strings.ResourceManager.GetString("lblInvNo", resourceCulture);
            }
        }
        public static string lblIsCritical {
            get {
                return Strings.ResourceManager.GetString("lblIsCritical", resourceCulture);
            }
        }
        public static string lblIssueChangedState {
            get {
                return Strings.ResourceManager.GetString("lblIssueChangedState", resourceCulture);
            }
        }
        public static string lblIssueChannelNullText {
            get {
                return Strings.ResourceManager.GetString("lblIssueChannelNullText", resourceCulture);
            }
        }
        public static string lblIssueDepositNumber {
            get {
                return Strings.ResourceManager.GetString("lblIssueDepositNumber", resourceCulture);
            }
        }
        public static string lblIssueDueDate {
            get {
                return Strings.ResourceManager.GetString("lblIssueDueDate", resourceCulture);
            }
        }
        public static string lblIssueExternalLink {
            get {
                return Strings.ResourceManager.GetString("lblIssueExternalLink", resourceCulture);
            }
        }
        public static string lblIssueInvoiceNumber {
            get {
                return Strings.ResourceManager.GetString("lblIssueInvoiceNumber", resourceCulture);
            }
        }
        public static string lblIssueNumber {
            get {
                return Strings.ResourceManager.GetString("lblIssueNumber", resourceCulture);
            }
        }
        public static string lblIssuePriorityNullText {
            get {
                return Strings.ResourceManager.GetString("lblIssuePriorityNullText", resourceCulture);
            }
        }
        public static string lblIssueState {
            get {
                return Strings.ResourceManager.GetString("lblIssueState", resourceCulture);
            }
        }
        public static string lblIssueTOrderNullText {
            get {
                return Strings.ResourceManager.GetString("lblIssueTOrderNullText", resourceCulture);
            }
        }
        public static string lblIssueType {
            get {
                return Strings.ResourceManager.GetString("lblIssueType", resourceCulture);
            }
        }
        public static string lblIssueTypeNullText {
            get {
                return Strings.ResourceManager.GetString("lblIssueTypeNullText", resourceCulture);
            }
        }
        public static string lblItemNo {
            get {
                return Strings.ResourceManager.GetString("lblItemNo", resourceCulture);
            }
        }
        public static string lblKilometers {
            get {
                return Strings.ResourceManager.GetString("lblKilometers", resourceCulture);
            }
        }
        public static string lblLastDay {
            get {
                return Strings.ResourceManager.GetString("lblLastDay", resourceCulture);
            }
        }
        public static string lblLastINCRPackageDateGenerated {
            get {
                return Strings.ResourceManager.GetString("lblLastINCRPackageDateGenerated", resourceCulture);
            }
        }
        public static string lblLastName {
            get {
                return Strings.ResourceManager.GetString("lblLastName", resourceCulture);
            }
        }
        public static string lblLegend {
            get {
                return Strings.ResourceManager.GetString("lblLegend", resourceCulture);
            }
        }
        public static string lblLimitsCap {
            get {
                return Strings.ResourceManager.GetString("lblLimitsCap", resourceCulture);
            }
        }
        public static string lblLine1 {
            get {
                return Strings.ResourceManager.GetString("lblLine1", resourceCulture);
            }
        }
        public static string lblLine2 {
            get {
                return Strings.ResourceManager.GetString("lblLine2", resourceCulture);
            }
        }
        public static string lblLine3 {
            get {
                return Strings.ResourceManager.GetString("lblLine3", resourceCulture);
            }
        }
        public static string lblLName {
            get {
                return Strings.ResourceManager.GetString("lblLName", resourceCulture);
            }
        }
        public static string lblLoginName {
            get {
                return Strings.ResourceManager.GetString("lblLoginName", resourceCulture);
            }
        }
        public static string lblMailAddress {
            get {
                return Strings.ResourceManager.GetString("lblMailAddress", resourceCulture);
            }
        }
        public static string lblManufacturer {
            get {
                return Strings.ResourceManager.GetString("lblManufacturer", resourceCulture);
            }
        }
        public static string lblMaxRows {
            get {
                return Strings.ResourceManager.GetString("lblMaxRows", resourceCulture);
            }
        }
        public static string lblMessageResultRep {
            get {
                return Strings.ResourceManager.GetString("lblMessageResultRep", resourceCulture);
            }
        }
        public static string lblMiddleName {
            get {
                return Strings.ResourceManager.GetString("lblMiddleName", resourceCulture);
            }
        }
        public static string lblMo {
            get {
                return Strings.ResourceManager.GetString("lblMo", resourceCulture);
            }
        }
        public static string lblModified {
            get {
                return Strings.ResourceManager.GetString("lblModified", resourceCulture);
            }
        }
        public static string lblMotivation {
            get {
                return Strings.ResourceManager.GetString("lblMotivation", resourceCulture);
            }
        }
        public static string lblMSDAmount {
            get {
                return Strings.ResourceManager.GetString("lblMSDAmount", resourceCulture);
            }
        }
        public static string lblMSDDate {
            get {
                return Strings.ResourceManager.GetString("lblMSDDate", resourceCulture);
            }
        }
        public static string lblMSDDistributor {
            get {
                return Strings.ResourceManager.GetString("lblMSDDistributor", resourceCulture);
            }
        }
        public static string lblMSDProducts {
            get {
                return Strings.ResourceManager.GetString("lblMSDProducts", resourceCulture);
            }
        }
        public static string lblMultiStates {
            get {
                return Strings.ResourceManager.GetString("lblMultiStates", resourceCulture);
            }
        }
        public static string lblName {
            get {
                return Strings.ResourceManager.GetString("lblName", resourceCulture);
            }
        }
        public static string lblNavigateTo {
            get {
                return Strings.ResourceManager.GetString("lblNavigateTo", resourceCulture);
            }
        }
        public static string lblNetAmount {
            get {
                return Strings.ResourceManager.GetString("lblNetAmount", resourceCulture);
            }
        }
        public static string lblNew {
            get {
                return Strings.ResourceManager.GetString("lblNew", resourceCulture);
            }
        }
        public static string lblNewEntry {
            get {
                return Strings.ResourceManager.GetString("lblNewEntry", resourceCulture);
            }
        }
        public static string lblNewPassword {
            get {
                return Strings.ResourceManager.GetString("lblNewPassword", resourceCulture);
            }
        }
        public static string lblNewValues {
            get {
                return Strings.ResourceManager.GetString("lblNewValues", resourceCulture);
            }
        }
        public static string lblNextAction {
            get {
                return Strings.ResourceManager.GetString("lblNextAction", resourceCulture);
            }
        }
        public static string lblNoDay {
            get {
                return Strings.ResourceManager.GetString("lblNoDay", resourceCulture);
            }
        }
        public static string lblNoMailAddress {
            get {
                return Strings.ResourceManager.GetString("lblNoMailAddress", resourceCulture);
            }
        }
        public static string lblNone {
            get {
                return Strings.ResourceManager.GetString("lblNone", resourceCulture);
            }
        }
        public static string lblNoNotes {
            get {
                return Strings.ResourceManager.GetString("lblNoNotes", resourceCulture);
            }
        }
        public static string lblNoOfProfiles {
            get {
                return Strings.ResourceManager.GetString("lblNoOfProfiles", resourceCulture);
            }
        }
        public static string lblNoOfRecs {
            get {
                return Strings.ResourceManager.GetString("lblNoOfRecs", resourceCulture);
            }
        }
        public static string lblNote {
            get {
                return Strings.ResourceManager.GetString("lblNote", resourceCulture);
            }
        }
        public static string lblNote2 {
            get {
                return Strings.ResourceManager.GetString("lblNote2", resourceCulture);
            }
        }
        public static string lblNoteNone {
            get {
                return Strings.ResourceManager.GetString("lblNoteNone", resourceCulture);
            }
        }
        public static string lblNotifyText {
            get {
                return Strings.ResourceManager.GetString("lblNotifyText", resourceCulture);
            }
        }
        public static string lblNotSelected {
            get {
                return Strings.ResourceManager.GetString("lblNotSelected", resourceCulture);
            }
        }
        public static string lblOk {
            get {
                return Strings.ResourceManager.GetString("lblOk", resourceCulture);
            }
        }
        public static string lblOkCCHMS {
            get {
                return Strings.ResourceManager.GetString("lblOkCCHMS", resourceCulture);
            }
        }
        public static string lblOldPassword {
            get {
                return Strings.ResourceManager.GetString("lblOldPassword", resourceCulture);
            }
        }
        public static string lblOpenBal {
            get {
                return Strings.ResourceManager.GetString("lblOpenBal", resourceCulture);
            }
        }
        public static string lblOrgAnalysis {
            get {
                return Strings.ResourceManager.GetString("lblOrgAnalysis", resourceCulture);
            }
        }
        public static string lblOrigDate {
            get {
                return Strings.ResourceManager.GetString("lblOrigDate", resourceCulture);
            }
        }
        public static string lblOriginal {
            get {
                return Strings.ResourceManager.GetString("lblOriginal", resourceCulture);
            }
        }
        public static string lblOtherActCap {
            get {
                return Strings.ResourceManager.GetString("lblOtherActCap", resourceCulture);
            }
        }
        public static string lblOverview {
            get {
                return Strings.ResourceManager.GetString("lblOverview", resourceCulture);
            }
        }
        public static string lblPage {
            get {
                return Strings.ResourceManager.GetString("lblPage", resourceCulture);
            }
        }
        public static string lblPaid {
            get {
                return Strings.ResourceManager.GetString("lblPaid", resourceCulture);
            }
        }
        public static string lblParam {
            get {
                return Strings.ResourceManager.GetString("lblParam", resourceCulture);
            }
        }
        public static string lblParentContract {
            get {
                return Strings.ResourceManager.GetString("lblParentContract", resourceCulture);
            }
        }
        public static string lblParentDistrictLabel {
            get {
                return Strings.ResourceManager.GetString("lblParentDistrictLabel", resourceCulture);
            }
        }
        public static string lblParentTO {
            get {
                return Strings.ResourceManager.GetString("lblParentTO", resourceCulture);
            }
        }
        public static string lblPassword {
            get {
                return Strings.ResourceManager.GetString("lblPassword", resourceCulture);
            }
        }
        public static string lblPayDate {
            get {
                return Strings.ResourceManager.GetString("lblPayDate", resourceCulture);
            }
        }
        public static string lblPaymentType {
            get {
                return Strings.ResourceManager.GetString("lblPaymentType", resourceCulture);
            }
        }
        public static string lblPersonCard {
            get {
                return Strings.ResourceManager.GetString("lblPersonCard", resourceCulture);
            }
        }
        public static string lblPersonType {
            get {
                return Strings.ResourceManager.GetString("lblPersonType", resourceCulture);
            }
        }
        public static string lblPersVisCap {
            get {
                return Strings.ResourceManager.GetString("lblPersVisCap", resourceCulture);
            }
        }
        public static string lblPharmacist {
            get {
                return Strings.ResourceManager.GetString("lblPharmacist", resourceCulture);
            }
        }
        public static string lblPharmacistEmail {
            get {
                return Strings.ResourceManager.GetString("lblPharmacistEmail", resourceCulture);
            }
        }
        public static string lblPhoneCell {
            get {
                return Strings.ResourceManager.GetString("lblPhoneCell", resourceCulture);
            }
        }
        public static string lblPhoneHome {
            get {
                return Strings.ResourceManager.GetString("lblPhoneHome", resourceCulture);
            }
        }
        public static string lblPhonePager {
            get {
                return Strings.ResourceManager.GetString("lblPhonePager", resourceCulture);
            }
        }
        public static string lblPhoneWork1 {
            get {
                return Strings.ResourceManager.GetString("lblPhoneWork1", resourceCulture);
            }
        }
        public static string lblPhoneWork2 {
            get {
                return Strings.ResourceManager.GetString("lblPhoneWork2", resourceCulture);
            }
        }
        public static string lblPickActType {
            get {
                return Strings.ResourceManager.GetString("lblPickActType", resourceCulture);
            }
        }
        public static string lblPin {
            get {
                return Strings.ResourceManager.GetString("lblPin", resourceCulture);
            }
        }
        public static string lblPlanAct {
            get {
                return Strings.ResourceManager.GetString("lblPlanAct", resourceCulture);
            }
        }
        public static string lblPlanner {
            get {
                return Strings.ResourceManager.GetString("lblPlanner", resourceCulture);
            }
        }
        public static string lblPoliticalyExposed {
            get {
                return Strings.ResourceManager.GetString("lblPoliticalyExposed", resourceCulture);
            }
        }
        public static string lblPosition {
            get {
                return Strings.ResourceManager.GetString("lblPosition", resourceCulture);
            }
        }
        public static string lblPredecessor {
            get {
                return Strings.ResourceManager.GetString("lblPredecessor", resourceCulture);
            }
        }
        public static string lblPrevent1 {
            get {
                return Strings.ResourceManager.GetString("lblPrevent1", resourceCulture);
            }
        }
        public static string lblPrevent2 {
            get {
                return Strings.ResourceManager.GetString("lblPrevent2", resourceCulture);
            }
        }
        public static string lblPreventHeader {
            get {
                return Strings.ResourceManager.GetString("lblPreventHeader", resourceCulture);
            }
        }
        public static string lblPreview {
            get {
                return Strings.ResourceManager.GetString("lblPreview", resourceCulture);
            }
        }
        public static string lblPreviewResults {
            get {
                return Strings.ResourceManager.GetString("lblPreviewResults", resourceCulture);
            }
        }
        public static string lblPrimary {
            get {
                return Strings.ResourceManager.GetString("lblPrimary", resourceCulture);
            }
        }
        public static string lblPrintName {
            get {
                return Strings.ResourceManager.GetString("lblPrintName", resourceCulture);
            }
        }
        public static string lblPriority {
            get {
                return Strings.ResourceManager.GetString("lblPriority", resourceCulture);
            }
        }
        public static string lblProblemEnc {
            get {
                return Strings.ResourceManager.GetString("lblProblemEnc", resourceCulture);
            }
        }
        public static string lblProblemNotification {
            get {
                return Strings.ResourceManager.GetString("lblProblemNotification", resourceCulture);
            }
        }
        public static string lblProdsInBrands {
            get {
                return Strings.ResourceManager.GetString("lblProdsInBrands", resourceCulture);
            }
        }
        public static string lblProduct {
            get {
                return Strings.ResourceManager.GetString("lblProduct", resourceCulture);
            }
        }
        public static string lblProductGroup {
            get {
                return Strings.ResourceManager.GetString("lblProductGroup", resourceCulture);
            }
        }
        public static string lblProfile {
            get {
                return Strings.ResourceManager.GetString("lblProfile", resourceCulture);
            }
        }
        public static string lblProfileName {
            get {
                return Strings.ResourceManager.GetString("lblProfileName", resourceCulture);
            }
        }
        public static string lblProfileValue {
            get {
                return Strings.ResourceManager.GetString("lblProfileValue", resourceCulture);
            }
        }
        public static string lblProgressDetail {
            get {
                return Strings.ResourceManager.GetString("lblProgressDetail", resourceCulture);
            }
        }
        public static string lblProposedAmount {
            get {
                return Strings.ResourceManager.GetString("lblProposedAmount", resourceCulture);
            }
        }
        public static string lblProviderAddress {
            get {
                return Strings.ResourceManager.GetString("lblProviderAddress", resourceCulture);
            }
        }
        public static string lblProviderICO {
            get {
                return Strings.ResourceManager.GetString("lblProviderICO", resourceCulture);
            }
        }
        public static string lblProviderName {
            get {
                return Strings.ResourceManager.GetString("lblProviderName", resourceCulture);
            }
        }
        public static string lblPwd {
            get {
                return Strings.ResourceManager.GetString("lblPwd", resourceCulture);
            }
        }
        public static string lblQuickAccessItems {
            get {
                return Strings.ResourceManager.GetString("lblQuickAccessItems", resourceCulture);
            }
        }
        public static string lblQuickBrand {
            get {
                return Strings.ResourceManager.GetString("lblQuickBrand", resourceCulture);
            }
        }
        public static string lblRangeFrom {
            get {
                return Strings.ResourceManager.GetString("lblRangeFrom", resourceCulture);
            }
        }
        public static string lblRangeTo {
            get {
                return Strings.ResourceManager.GetString("lblRangeTo", resourceCulture);
            }
        }
        public static string lblReadyCCHMS {
            get {
                return Strings.ResourceManager.GetString("lblReadyCCHMS", resourceCulture);
            }
        }
        public static string lblRealm {
            get {
                return Strings.ResourceManager.GetString("lblRealm", resourceCulture);
            }
        }
        public static string lblReconnect {
            get {
                return Strings.ResourceManager.GetString("lblReconnect", resourceCulture);
            }
        }
        public static string lblRegistered {
            get {
                return Strings.ResourceManager.GetString("lblRegistered", resourceCulture);
            }
        }
        public static string lblRelContrNum {
            get {
                return Strings.ResourceManager.GetString("lblRelContrNum", resourceCulture);
            }
        }
        public static string lblRemoveFromTargetGroup {
            get {
                return Strings.ResourceManager.GetString("lblRemoveFromTargetGroup", resourceCulture);
            }
        }
        public static string lblRep {
            get {
                return Strings.ResourceManager.GetString("lblRep", resourceCulture);
            }
        }
        public static string lblRep1 {
            get {
                return Strings.ResourceManager.GetString("lblRep1", resourceCulture);
            }
        }
        public static string lblReport {
            get {
                return Strings.ResourceManager.GetString("lblReport", resourceCulture);
            }
        }
        public static string lblRepToCap {
            get {
                return Strings.ResourceManager.GetString("lblRepToCap", resourceCulture);
            }
        }
        public static string lblReqDateFrom {
            get {
                return Strings.ResourceManager.GetString("lblReqDateFrom", resourceCulture);
            }
        }
        public static string lblRequestDate {
            get {
                return Strings.ResourceManager.GetString("lblRequestDate", resourceCulture);
            }
        }
        public static string lblRequestReason {
            get {
                return Strings.ResourceManager.GetString("lblRequestReason", resourceCulture);
            }
        }
        public static string lblRequestsStates {
            get {
                return Strings.ResourceManager.GetString("lblRequestsStates", resourceCulture);
            }
        }
        public static string lblRerunApplication {
            get {
                return Strings.ResourceManager.GetString("lblRerunApplication", resourceCulture);
            }
        }
        public static string lblResolution {
            get {
                return Strings.ResourceManager.GetString("lblResolution", resourceCulture);
            }
        }
        public static string lblResolutionDate {
            get {
                return Strings.ResourceManager.GetString("lblResolutionDate", resourceCulture);
            }
        }
        public static string lblResultNoteResultDoesNotExist {
            get {
                return Strings.ResourceManager.GetString("lblResultNoteResultDoesNotExist", resourceCulture);
            }
        }
        public static string lblResultNoteResultExists {
            get {
                return Strings.ResourceManager.GetString("lblResultNoteResultExists", resourceCulture);
            }
        }
        public static string lblSAPNumber {
            get {
                return Strings.ResourceManager.GetString("lblSAPNumber", resourceCulture);
            }
        }
        public static string lblScheduledTasks {
            get {
                return Strings.ResourceManager.GetString("lblScheduledTasks", resourceCulture);
            }
        }
        public static string lblSearchedProduct {
            get {
                return Strings.ResourceManager.GetString("lblSearchedProduct", resourceCulture);
            }
        }
        public static string lblSecondDistributor {
            get {
                return Strings.ResourceManager.GetString("lblSecondDistributor", resourceCulture);
            }
        }
        public static string lblSecondDistributorCode {
            get {
                return Strings.ResourceManager.GetString("lblSecondDistributorCode", resourceCulture);
            }
        }
        public static string lblSection {
            get {
                return Strings.ResourceManager.GetString("lblSection", resourceCulture);
            }
        }
        public static string lblSection2 {
            get {
                return Strings.ResourceManager.GetString("lblSection2", resourceCulture);
            }
        }
        public static string lblSectionType {
            get {
                return Strings.ResourceManager.GetString("lblSectionType", resourceCulture);
            }
        }
        public static string lblSelectActionType {
            get {
                return Strings.ResourceManager.GetString("lblSelectActionType", resourceCulture);
            }
        }
        public static string lblSelectActivityType {
            get {
                return Strings.ResourceManager.GetString("lblSelectActivityType", resourceCulture);
            }
        }
        public static string lblSelectCertificate {
            get {
                return Strings.ResourceManager.GetString("lblSelectCertificate", resourceCulture);
            }
        }
        public static string lblSelectCF {
            get {
                return Strings.ResourceManager.GetString("lblSelectCF", resourceCulture);
            }
        }
        public static string lblSelectDate {
            get {
                return Strings.ResourceManager.GetString("lblSelectDate", resourceCulture);
            }
        }
        public static string lblSelectDistributor {
            get {
                return Strings.ResourceManager.GetString("lblSelectDistributor", resourceCulture);
            }
        }
        public static string lblSelectPeriod {
            get {
                return Strings.ResourceManager.GetString("lblSelectPeriod", resourceCulture);
            }
        }
        public static string lblSelectTemplate {
            get {
                return Strings.ResourceManager.GetString("lblSelectTemplate", resourceCulture);
            }
        }
        public static string lblSelectWarehouse {
            get {
                return Strings.ResourceManager.GetString("lblSelectWarehouse", resourceCulture);
            }
        }
        public static string lblSeminars {
            get {
                return Strings.ResourceManager.GetString("lblSeminars", resourceCulture);
            }
        }
        public static string lblSequenceLength {
            get {
                return Strings.ResourceManager.GetString("lblSequenceLength", resourceCulture);
            }
        }
        public static string lblServerAddress {
            get {
                return Strings.ResourceManager.GetString("lblServerAddress", resourceCulture);
            }
        }
        public static string lblServerState {
            get {
                return Strings.ResourceManager.GetString("lblServerState", resourceCulture);
            }
        }
        public static string lblSettings {
            get {
                return Strings.ResourceManager.GetString("lblSettings", resourceCulture);
            }
        }
        public static string lblSgnDate {
            get {
                return Strings.ResourceManager.GetString("lblSgnDate", resourceCulture);
            }
        }
        public static string lblShippingDate {
            get {
                return Strings.ResourceManager.GetString("lblShippingDate", resourceCulture);
            }
        }
        public static string lblShowDetail {
            get {
                return Strings.ResourceManager.GetString("lblShowDetail", resourceCulture);
            }
        }
        public static string lblShowLog {
            get {
                return Strings.ResourceManager.GetString("lblShowLog", resourceCulture);
            }
        }
        public static string lblSortName {
            get {
                return Strings.ResourceManager.GetString("lblSortName", resourceCulture);
            }
        }
        public static string lblSpcSymb {
            get {
                return Strings.ResourceManager.GetString("lblSpcSymb", resourceCulture);
            }
        }
        public static string lblSpecialization1 {
            get {
                return Strings.ResourceManager.GetString("lblSpecialization1", resourceCulture);
            }
        }
        public static string lblSpecialization2 {
            get {
                return Strings.ResourceManager.GetString("lblSpecialization2", resourceCulture);
            }
        }
        public static string lblSpecialization3 {
            get {
                return Strings.ResourceManager.GetString("lblSpecialization3", resourceCulture);
            }
        }
        public static string lblSQLConnectionHeader {
            get {
                return Strings.ResourceManager.GetString("lblSQLConnectionHeader", resourceCulture);
            }
        }
        public static string lblSQLErrorWhatHeader {
            get {
                return Strings.ResourceManager.GetString("lblSQLErrorWhatHeader", resourceCulture);
            }
        }
        public static string lblState {
            get {
                return Strings.ResourceManager.GetString("lblState", resourceCulture);
            }
        }
        public static string lblState1 {
            get {
                return Strings.ResourceManager.GetString("lblState1", resourceCulture);
            }
        }
        public static string lblStateValue {
            get {
                return Strings.ResourceManager.GetString("lblStateValue", resourceCulture);
            }
        }
        public static string lblStatistics {
            get {
                return Strings.ResourceManager.GetString("lblStatistics", resourceCulture);
            }
        }
        public static string lblStatus {
            get {
                return Strings.ResourceManager.GetString("lblStatus", resourceCulture);
            }
        }
        public static string lblStep1 {
            get {
                return Strings.ResourceManager.GetString("lblStep1", resourceCulture);
            }
        }
        public static string lblStep2 {
            get {
                return Strings.ResourceManager.GetString("lblStep2", resourceCulture);
            }
        }
        public static string lblStepCounter {
            get {
                return Strings.ResourceManager.GetString("lblStepCounter", resourceCulture);
            }
        }
        public static string lblStockInfoDate {
            get {
                return Strings.ResourceManager.GetString("lblStockInfoDate", resourceCulture);
            }
        }
        public static string lblStockInfoNotAvailable {
            get {
                return Strings.ResourceManager.GetString("lblStockInfoNotAvailable", resourceCulture);
            }
        }
        public static string lblStreet {
            get {
                return Strings.ResourceManager.GetString("lblStreet", resourceCulture);
            }
        }
        public static string lblSuppCont {
            get {
                return Strings.ResourceManager.GetString("lblSuppCont", resourceCulture);
            }
        }
        public static string lblSupplier {
            get {
                return Strings.ResourceManager.GetString("lblSupplier", resourceCulture);
            }
        }
        public static string lblSupplierED {
            get {
                return Strings.ResourceManager.GetString("lblSupplierED", resourceCulture);
            }
        }
        public static string lblSupplierNegotiator {
            get {
                return Strings.ResourceManager.GetString("lblSupplierNegotiator", resourceCulture);
            }
        }
        public static string lblSupplierNo {
            get {
                return Strings.ResourceManager.GetString("lblSupplierNo", resourceCulture);
            }
        }
        public static string lblSupplierSpecialistDeputy {
            get {
                return Strings.ResourceManager.GetString("lblSupplierSpecialistDeputy", resourceCulture);
            }
        }
        public static string lblSystem {
            get {
                return Strings.ResourceManager.GetString("lblSystem", resourceCulture);
            }
        }
        public static string lblSystemInformation {
            get {
                return Strings.ResourceManager.GetString("lblSystemInformation", resourceCulture);
            }
        }
        public static string lblSystemVersion {
            get {
                return Strings.ResourceManager.GetString("lblSystemVersion", resourceCulture);
            }
        }
        public static string lblTachometerInfo {
            get {
                return Strings.ResourceManager.GetString("lblTachometerInfo", resourceCulture);
            }
        }
        public static string lblTargetGroup {
            get {
                return Strings.ResourceManager.GetString("lblTargetGroup", resourceCulture);
            }
        }
        public static string lblTargets {
            get {
                return Strings.ResourceManager.GetString("lblTargets", resourceCulture);
            }
        }
        public static string lblTaskName {
            get {
                return Strings.ResourceManager.GetString("lblTaskName", resourceCulture);
            }
        }
        public static string lblTemplateHeader {
            get {
                return Strings.ResourceManager.GetString("lblTemplateHeader", resourceCulture);
            }
        }
        public static string lblText {
            get {
                return Strings.ResourceManager.GetString("lblText", resourceCulture);
            }
        }
        public static string lblTGOwners {
            get {
                return Strings.ResourceManager.GetString("lblTGOwners", resourceCulture);
            }
        }
        public static string lblTh {
            get {
                return Strings.ResourceManager.GetString("lblTh", resourceCulture);
            }
        }
        public static string lblThisContract {
            get {
                return Strings.ResourceManager.GetString("lblThisContract", resourceCulture);
            }
        }
        public static string lblTimeEnd {
            get {
                return Strings.ResourceManager.GetString("lblTimeEnd", resourceCulture);
            }
        }
        public static string lblTimestampServerPassword {
            get {
                return Strings.ResourceManager.GetString("lblTimestampServerPassword", resourceCulture);
            }
        }
        public static string lblTimestampServerTimeout {
            get {
                return Strings.ResourceManager.GetString("lblTimestampServerTimeout", resourceCulture);
            }
        }
        public static string lblTimestampServerUrl {
            get {
                return Strings.ResourceManager.GetString("lblTimestampServerUrl", resourceCulture);
            }
        }
        public static string lblTimestampServerUserName {
            get {
                return Strings.ResourceManager.GetString("lblTimestampServerUserName", resourceCulture);
            }
        }
        public static string lblTimeStart {
            get {
                return Strings.ResourceManager.GetString("lblTimeStart", resourceCulture);
            }
        }
        public static string lblTitle {
            get {
                return Strings.ResourceManager.GetString("lblTitle", resourceCulture);
            }
        }
        public static string lblTitleAfter {
            get {
                return Strings.ResourceManager.GetString("lblTitleAfter", resourceCulture);
            }
        }
        public static string lblTitleBefore {
            get {
                return Strings.ResourceManager.GetString("lblTitleBefore", resourceCulture);
            }
        }
        public static string lblTo {
            get {
                return Strings.ResourceManager.GetString("lblTo", resourceCulture);
            }
        }
        public static string lblTOcap {
            get {
                return Strings.ResourceManager.GetString("lblTOcap", resourceCulture);
            }
        }
        public static string lblTOChannelType {
            get {
                return Strings.ResourceManager.GetString("lblTOChannelType", resourceCulture);
            }
        }
        public static string lblTodayActivities {
            get {
                return Strings.ResourceManager.GetString("lblTodayActivities", resourceCulture);
            }
        }
        public static string lblTONumber {
            get {
                return Strings.ResourceManager.GetString("lblTONumber", resourceCulture);
            }
        }
        public static string lblTOOwner {
            get {
                return Strings.ResourceManager.GetString("lblTOOwner", resourceCulture);
            }
        }
        public static string lblTOrderNumber {
            get {
                return Strings.ResourceManager.GetString("lblTOrderNumber", resourceCulture);
            }
        }
        public static string lblTOState {
            get {
                return Strings.ResourceManager.GetString("lblTOState", resourceCulture);
            }
        }
        public static string lblTotal {
            get {
                return Strings.ResourceManager.GetString("lblTotal", resourceCulture);
            }
        }
        public static string lblTotalChanges {
            get {
                return Strings.ResourceManager.GetString("lblTotalChanges", resourceCulture);
            }
        }
        public static string lblTotalProposed {
            get {
                return Strings.ResourceManager.GetString("lblTotalProposed", resourceCulture);
            }
        }
        public static string lblTotals {
            get {
                return Strings.ResourceManager.GetString("lblTotals", resourceCulture);
            }
        }
        public static string lblTransferDate {
            get {
                return Strings.ResourceManager.GetString("lblTransferDate", resourceCulture);
            }
        }
        public static string lblTransferOrders {
            get {
                return Strings.ResourceManager.GetString("lblTransferOrders", resourceCulture);
            }
        }
        public static string lblTu {
            get {
                return Strings.ResourceManager.GetString("lblTu", resourceCulture);
            }
        }
        public static string lblType {
            get {
                return Strings.ResourceManager.GetString("lblType", resourceCulture);
            }
        }
        public static string lblTypeInstitutionName {
            get {
                return Strings.ResourceManager.GetString("lblTypeInstitutionName", resourceCulture);
            }
        }
        public static string lblUnitOfInst {
            get {
                return Strings.ResourceManager.GetString("lblUnitOfInst", resourceCulture);
            }
        }
        public static string lblUPheader {
            get {
                return Strings.ResourceManager.GetString("lblUPheader", resourceCulture);
            }
        }
        public static string lblURTypeHeader {
            get {
                return Strings.ResourceManager.GetString("lblURTypeHeader", resourceCulture);
            }
        }
        public static string lblUserCard {
            get {
                return Strings.ResourceManager.GetString("lblUserCard", resourceCulture);
            }
        }
        public static string lblUserName {
            get {
                return Strings.ResourceManager.GetString("lblUserName", resourceCulture);
            }
        }
        public static string lblUserNameFilter {
            get {
                return Strings.ResourceManager.GetString("lblUserNameFilter", resourceCulture);
            }
        }
        public static string lblValue {
            get {
                return Strings.ResourceManager.GetString("lblValue", resourceCulture);
            }
        }
        public static string lblVarSymb {
            get {
                return Strings.ResourceManager.GetString("lblVarSymb", resourceCulture);
            }
        }
        public static string lblVAT {
            get {
                return Strings.ResourceManager.GetString("lblVAT", resourceCulture);
            }
        }
        public static string lblVatAmount {
            get {
                return Strings.ResourceManager.GetString("lblVatAmount", resourceCulture);
            }
        }
    }
}
