namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {

        public static string html_HEADER_UR_ACCEPTED {
            get {
                return ResourceManager.GetString("html_HEADER_UR_ACCEPTED", resourceCulture);
            }
        }

        public static string html_HEADER_UR_INST {
            get {
                return ResourceManager.GetString("html_HEADER_UR_INST", resourceCulture);
            }
        }

        public static string html_HEADER_UR_NEW {
            get {
                return ResourceManager.GetString("html_HEADER_UR_NEW", resourceCulture);
            }
        }

        public static string html_HEADER_UR_PERSON {
            get {
                return ResourceManager.GetString("html_HEADER_UR_PERSON", resourceCulture);
            }
        }

        public static string html_HEADER_UR_REJECTED {
            get {
                return ResourceManager.GetString("html_HEADER_UR_REJECTED", resourceCulture);
            }
        }

        public static string html_HEADER_UR_SUBMITTED {
            get {
                return ResourceManager.GetString("html_HEADER_UR_SUBMITTED", resourceCulture);
            }
        }

        public static string html_HEADER_UR_TOTAL {
            get {
                return ResourceManager.GetString("html_HEADER_UR_TOTAL", resourceCulture);
            }
        }

        public static string html_HEADER_VISITINST {
            get {
                return ResourceManager.GetString("html_HEADER_VISITINST", resourceCulture);
            }
        }

        public static string html_HEADER_VISITPERS {
            get {
                return ResourceManager.GetString("html_HEADER_VISITPERS", resourceCulture);
            }
        }

        public static string html_NO_ACTIVITIES {
            get {
                return ResourceManager.GetString("html_NO_ACTIVITIES", resourceCulture);
            }
        }

        public static string html_SPECCOV_ACTUAL {
            get {
                return ResourceManager.GetString("html_SPECCOV_ACTUAL", resourceCulture);
            }
        }

        public static string html_SPECCOV_CLIENTS {
            get {
                return ResourceManager.GetString("html_SPECCOV_CLIENTS", resourceCulture);
            }
        }

        public static string html_SPECCOV_FREQ {
            get {
                return ResourceManager.GetString("html_SPECCOV_FREQ", resourceCulture);
            }
        }

        public static string html_SPECCOV_PLAN {
            get {
                return ResourceManager.GetString("html_SPECCOV_PLAN", resourceCulture);
            }
        }

        public static string html_SPECCOV_SPEC {
            get {
                return ResourceManager.GetString("html_SPECCOV_SPEC", resourceCulture);
            }
        }

        public static string html_SPECCOV_TOTCALL {
            get {
                return ResourceManager.GetString("html_SPECCOV_TOTCALL", resourceCulture);
            }
        }

        public static string html_SPECCOV_TOTINREG {
            get {
                return ResourceManager.GetString("html_SPECCOV_TOTINREG", resourceCulture);
            }
        }

        public static string html_TITLE_LISTFOR {
            get {
                return ResourceManager.GetString("html_TITLE_LISTFOR", resourceCulture);
            }
        }

        public static string html_TODAY_ACTIVITIES_HEADER {
            get {
                return ResourceManager.GetString("html_TODAY_ACTIVITIES_HEADER", resourceCulture);
            }
        }

        public static string html_UPDREQ_TITLE {
            get {
                return ResourceManager.GetString("html_UPDREQ_TITLE", resourceCulture);
            }
        }

        public static string ImageFiles {
            get {
                return ResourceManager.GetString("ImageFiles", resourceCulture);
            }
        }

        public static string ImportFailed {
            get {
                return ResourceManager.GetString("ImportFailed", resourceCulture);
            }
        }

        public static string ImportItems {
            get {
                return ResourceManager.GetString("ImportItems", resourceCulture);
            }
        }

        public static string ImportSucceeded {
            get {
                return ResourceManager.GetString("ImportSucceeded", resourceCulture);
            }
        }

        public static string IncomeAmount {
            get {
                return ResourceManager.GetString("IncomeAmount", resourceCulture);
            }
        }

        public static string INSTITUTION_COUNT {
            get {
                return ResourceManager.GetString("INSTITUTION_COUNT", resourceCulture);
            }
        }

        public static string institution_id {
            get {
                return ResourceManager.GetString("institution_id", resourceCulture);
            }
        }

        public static string institution_name {
            get {
                return ResourceManager.GetString("institution_name", resourceCulture);
            }
        }

        public static string InstitutionChangeRequest_frmCaption {
            get {
                return ResourceManager.GetString("InstitutionChangeRequest_frmCaption", resourceCulture);
            }
        }

        public static string InstitutionFullSearchTooltip {
            get {
                return ResourceManager.GetString("InstitutionFullSearchTooltip", resourceCulture);
            }
        }

        public static string InstitutionSearch_frmCaption {
            get {
                return ResourceManager.GetString("InstitutionSearch_frmCaption", resourceCulture);
            }
        }

        public static string InstUnit_added {
            get {
                return ResourceManager.GetString("InstUnit_added", resourceCulture);
            }
        }

        public static string InstUnit_YouHaveAdded {
            get {
                return ResourceManager.GetString("InstUnit_YouHaveAdded", resourceCulture);
            }
        }

        public static string InstUnitName {
            get {
                return ResourceManager.GetString("InstUnitName", resourceCulture);
            }
        }

        public static string InvalidIndexiesCount {
            get {
                return ResourceManager.GetString("InvalidIndexiesCount", resourceCulture);
            }
        }

        public static string InvalidUserNameOrPassword_frmCaption {
            get {
                return ResourceManager.GetString("InvalidUserNameOrPassword_frmCaption", resourceCulture);
            }
        }

        public static string Involved {
            get {
                return ResourceManager.GetString("Involved", resourceCulture);
            }
        }

        public static string Issue_CreatedDate {
            get {
                return ResourceManager.GetString("Issue_CreatedDate", resourceCulture);
            }
        }

        public static string IssueDetail {
            get {
                return ResourceManager.GetString("IssueDetail", resourceCulture);
            }
        }

        public static string Issues {
            get {
                return ResourceManager.GetString("Issues", resourceCulture);
            }
        }

        public static string Issues_AssignedTo {
            get {
                return ResourceManager.GetString("Issues_AssignedTo", resourceCulture);
            }
        }

        public static string Issues_States {
            get {
                return ResourceManager.GetString("Issues_States", resourceCulture);
            }
        }

        public static string Issues_Types {
            get {
                return ResourceManager.GetString("Issues_Types", resourceCulture);
            }
        }

        public static string itemAmount {
            get {
                return ResourceManager.GetString("itemAmount", resourceCulture);
            }
        }

        public static string itemAmountGrossPri {
            get {
                return ResourceManager.GetString("itemAmountGrossPri", resourceCulture);
            }
        }

        public static string itemAmountGrossSec {
            get {
                return ResourceManager.GetString("itemAmountGrossSec", resourceCulture);
            }
        }

        public static string itemAmountNetPri {
            get {
                return ResourceManager.GetString("itemAmountNetPri", resourceCulture);
            }
        }

        public static string itemAmountNetSec {
            get {
                return ResourceManager.GetString("itemAmountNetSec", resourceCulture);
            }
        }

        public static string itemAmountPri {
            get {
                return ResourceManager.GetString("itemAmountPri", resourceCulture);
            }
        }

        public static string itemAmountPriSec {
            get {
                return ResourceManager.GetString("itemAmountPriSec", resourceCulture);
            }
        }

        public static string itemCC {
            get {
                return ResourceManager.GetString("itemCC", resourceCulture);
            }
        }

        public static string itemNoFilter {
            get {
                return ResourceManager.GetString("itemNoFilter", resourceCulture);
            }
        }

        public static string itemStatusLocalized {
            get {
                return ResourceManager.GetString("itemStatusLocalized", resourceCulture);
            }
        }

        public static string itemTargetName {
            get {
                return ResourceManager.GetString("itemTargetName", resourceCulture);
            }
        }

        public static string itemTargetNo {
            get {
                return ResourceManager.GetString("itemTargetNo", resourceCulture);
            }
        }

        public static string itemType {
            get {
                return ResourceManager.GetString("itemType", resourceCulture);
            }
        }

        public static string labelAvgConsumtion {
            get {
                return ResourceManager.GetString("labelAvgConsumtion", resourceCulture);
            }
        }

        public static string labelCaption {
            get {
                return ResourceManager.GetString("labelCaption", resourceCulture);
            }
        }

        public static string labelCarplate {
            get {
                return ResourceManager.GetString("labelCarplate", resourceCulture);
            }
        }

        public static string labelENDTANKVOLUME {
            get {
                return ResourceManager.GetString("labelENDTANKVOLUME", resourceCulture);
            }
        }

        public static string labelFuelType {
            get {
                return ResourceManager.GetString("labelFuelType", resourceCulture);
            }
        }

        public static string labelKMBONUS {
            get {
                return ResourceManager.GetString("labelKMBONUS", resourceCulture);
            }
        }

        public static string labellsSpareCar {
            get {
                return ResourceManager.GetString("labellsSpareCar", resourceCulture);
            }
        }

        public static string labellTankVolume {
            get {
                return ResourceManager.GetString("labellTankVolume", resourceCulture);
            }
        }

        public static string labelSTARTKM {
            get {
                return ResourceManager.GetString("labelSTARTKM", resourceCulture);
            }
        }

        public static string labelSTARTTANKVOLUME {
            get {
                return ResourceManager.GetString("labelSTARTTANKVOLUME", resourceCulture);
            }
        }

        public static string labelVIN {
            get {
                return ResourceManager.GetString("labelVIN", resourceCulture);
            }
        }

        public static string langBulgarian {
            get {
                return ResourceManager.GetString("langBulgarian", resourceCulture);
            }
        }

        public static string langCzech {
            get {
                return ResourceManager.GetString("langCzech", resourceCulture);
            }
        }

        public static string langEnglish {
            get {
                return ResourceManager.GetString("langEnglish", resourceCulture);
            }
        }

        public static string langFrench {
            get {
                return ResourceManager.GetString("langFrench", resourceCulture);
            }
        }

        public static string langGerman {
            get {
                return ResourceManager.GetString("langGerman", resourceCulture);
            }
        }

        public static string langHungarian {
            get {
                return ResourceManager.GetString("langHungarian", resourceCulture);
            }
        }

        public static string langPolish {
            get {
                return ResourceManager.GetString("langPolish", resourceCulture);
            }
        }

        public static string langRomanian {
            get {
                return ResourceManager.GetString("langRomanian", resourceCulture);
            }
        }

        public static string langRussian {
            get {
                return ResourceManager.GetString("langRussian", resourceCulture);
            }
        }

        public static string langSlovak {
            get {
                return ResourceManager.GetString("langSlovak", resourceCulture);
            }
        }

        public static string langSpanish {
            get {
                return ResourceManager.GetString("langSpanish", resourceCulture);
            }
        }

        public static string langTurkish {
            get {
                return ResourceManager.GetString("langTurkish", resourceCulture);
            }
        }

        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }

        public static string LastVisitDate {
            get {
                return ResourceManager.GetString("LastVisitDate", resourceCulture);
            }
        }

        public static string LastVisitName {
            get {
                return ResourceManager.GetString("LastVisitName", resourceCulture);
            }
        }

        public static string lbAddProduct {
            get {
                return ResourceManager.GetString("lbAddProduct", resourceCulture);
            }
        }

        public static string lbAmountFor {
            get {
                return ResourceManager.GetString("lbAmountFor", resourceCulture);
            }
        }

        public static string lbBatch {
            get {
                return ResourceManager.GetString("lbBatch", resourceCulture);
            }
        }

        public static string lbCountdown {
            get {
                return ResourceManager.GetString("lbCountdown", resourceCulture);
            }
        }

        public static string lblAccount {
            get {
                return ResourceManager.GetString("lblAccount", resourceCulture);
            }
        }

        public static string lblActivityType {
            get {
                return ResourceManager.GetString("lblActivityType", resourceCulture);
            }
        }

        public static string lblActType {
            get {
                return ResourceManager.GetString("lblActType", resourceCulture);
            }
        }

        public static string lblActualProfile {
            get {
                return ResourceManager.GetString("lblActualProfile", resourceCulture);
            }
        }

        public static string lblAddNewComment {
            get {
                return ResourceManager.GetString("lblAddNewComment", resourceCulture);
            }
        }

        public static string lblAddress {
            get {
                return ResourceManager.GetString("lblAddress", resourceCulture);
            }
        }

        public static string lblAddress2 {
            get {
                return ResourceManager.GetString("lblAddress2", resourceCulture);
            }
        }

        public static string lblAddressCorespond {
            get {
                return ResourceManager.GetString("lblAddressCorespond", resourceCulture);
            }
        }

        public static string lblAddressPermanent {
            get {
                return ResourceManager.GetString("lblAddressPermanent", resourceCulture);
            }
        }

        public static string lblAddToTargetGroup {
            get {
                return ResourceManager.GetString("lblAddToTargetGroup", resourceCulture);
            }
        }

        public static string lblAmount {
            get {
                return ResourceManager.GetString("lblAmount", resourceCulture);
            }
        }

        public static string lblAmountDesc {
            get {
                return ResourceManager.GetString("lblAmountDesc", resourceCulture);
            }
        }

        public static string lblApproval {
            get {
                return ResourceManager.GetString("lblApproval", resourceCulture);
            }
        }

        public static string lblArea {
            get {
                return ResourceManager.GetString("lblArea", resourceCulture);
            }
        }

        public static string lblAssignedTo {
            get {
                return ResourceManager.GetString("lblAssignedTo", resourceCulture);
            }
        }

        public static string lblAssignedToNullText {
            get {
                return ResourceManager.GetString("lblAssignedToNullText", resourceCulture);
            }
        }

        public static string lblAssing {
            get {
                return ResourceManager.GetString("lblAssing", resourceCulture);
            }
        }

        public static string lblAttach {
            get {
                return ResourceManager.GetString("lblAttach", resourceCulture);
            }
        }

        public static string lblAttachments {
            get {
                return ResourceManager.GetString("lblAttachments", resourceCulture);
            }
        }

        public static string lblAuthor {
            get {
                return ResourceManager.GetString("lblAuthor", resourceCulture);
            }
        }

        public static string lblAvailableButtos {
            get {
                return ResourceManager.GetString("lblAvailableButtos", resourceCulture);
            }
        }

        public static string lblBankCode {
            get {
                return ResourceManager.GetString("lblBankCode", resourceCulture);
            }
        }

        public static string lblBannerSearch {
            get {
                return ResourceManager.GetString("lblBannerSearch", resourceCulture);
            }
        }

        public static string lblBannerSearchInst {
            get {
                return ResourceManager.GetString("lblBannerSearchInst", resourceCulture);
            }
        }

        public static string lblBannerSearchPers {
            get {
                return ResourceManager.GetString("lblBannerSearchPers", resourceCulture);
            }
        }

        public static string lblBannerSearchSD {
            get {
                return ResourceManager.GetString("lblBannerSearchSD", resourceCulture);
            }
        }

        public static string lblBannerSearchSD2 {
            get {
                return ResourceManager.GetString("lblBannerSearchSD2", resourceCulture);
            }
        }

        public static string lblBannerSearchTM {
            get {
                return ResourceManager.GetString("lblBannerSearchTM", resourceCulture);
            }
        }

        public static string lblBaseContratCaption {
            get {
                return ResourceManager.GetString("lblBaseContratCaption", resourceCulture);
            }
        }

        public static string lblBillToAddress {
            get {
                return ResourceManager.GetString("lblBillToAddress", resourceCulture);
            }
        }

        public static string lblBirthdate {
            get {
                return ResourceManager.GetString("lblBirthdate", resourceCulture);
            }
        }

        public static string lblBirthNumber {
            get {
                return ResourceManager.GetString("lblBirthNumber", resourceCulture);
            }
        }

        public static string lblBuild {
            get {
                return ResourceManager.GetString("lblBuild", resourceCulture);
            }
        }

        public static string lblBuildingNumber {
            get {
                return ResourceManager.GetString("lblBuildingNumber", resourceCulture);
            }
        }

        public static string lblBUM {
            get {
                return ResourceManager.GetString("lblBUM", resourceCulture);
            }
        }

        public static string lblBum1 {
            get {
                return ResourceManager.GetString("lblBum1", resourceCulture);
            }
        }

        public static string lblCacheCap {
            get {
                return ResourceManager.GetString("lblCacheCap", resourceCulture);
            }
        }

        public static string lblCapNew {
            get {
                return ResourceManager.GetString("lblCapNew", resourceCulture);
            }
        }

        public static string lblCaptionMultipleDay {
            get {
                return ResourceManager.GetString("lblCaptionMultipleDay", resourceCulture);
            }
        }

        public static string lblCFValue {
            get {
                return ResourceManager.GetString("lblCFValue", resourceCulture);
            }
        }

        public static string lblChainProvider {
            get {
                return ResourceManager.GetString("lblChainProvider", resourceCulture);
            }
        }

        public static string lblChangeConfirmed {
            get {
                return ResourceManager.GetString("lblChangeConfirmed", resourceCulture);
            }
        }

        public static string lblChangeNotConfirmed {
            get {
                return ResourceManager.GetString("lblChangeNotConfirmed", resourceCulture);
            }
        }

        public static string lblChannel {
            get {
                return ResourceManager.GetString("lblChannel", resourceCulture);
            }
        }

        public static string lblChartTitle {
            get {
                return ResourceManager.GetString("lblChartTitle", resourceCulture);
            }
        }

        public static string lblCheckDate {
            get {
                return ResourceManager.GetString("lblCheckDate", resourceCulture);
            }
        }

        public static string lblCheckText {
            get {
                return ResourceManager.GetString("lblCheckText", resourceCulture);
            }
        }

        public static string lblCheckTime {
            get {
                return ResourceManager.GetString("lblCheckTime", resourceCulture);
            }
        }

        public static string lblChooseCar {
            get {
                return ResourceManager.GetString("lblChooseCar", resourceCulture);
            }
        }

        public static string lblChooseCertificateSource {
            get {
                return ResourceManager.GetString("lblChooseCertificateSource", resourceCulture);
            }
        }

        public static string lblCid {
            get {
                return ResourceManager.GetString("lblCid", resourceCulture);
            }
        }

        public static string lblCitizenship {
            get {
                return ResourceManager.GetString("lblCitizenship", resourceCulture);
            }
        }

        public static string lblCity {
            get {
                return ResourceManager.GetString("lblCity", resourceCulture);
            }
        }

        public static string lblClickInfo {
            get {
                return ResourceManager.GetString("lblClickInfo", resourceCulture);
            }
        }

        public static string lblClosBal {
            get {
                return ResourceManager.GetString("lblClosBal", resourceCulture);
            }
        }

        public static string lblClosed {
            get {
                return ResourceManager.GetString("lblClosed", resourceCulture);
            }
        }

        public static string lbLCloseDay {
            get {
                return ResourceManager.GetString("lbLCloseDay", resourceCulture);
            }
        }

        public static string lblCloseDays {
            get {
                return ResourceManager.GetString("lblCloseDays", resourceCulture);
            }
        }

        public static string lblCoFieldHistory {
            get {
                return ResourceManager.GetString("lblCoFieldHistory", resourceCulture);
            }
        }

        public static string lblCollect {
            get {
                return ResourceManager.GetString("lblCollect", resourceCulture);
            }
        }

        public static string lblColumn {
            get {
                return ResourceManager.GetString("lblColumn", resourceCulture);
            }
        }

        public static string lblCommissionBase {
            get {
                return ResourceManager.GetString("lblCommissionBase", resourceCulture);
            }
        }

        public static string lblCommissionContract {
            get {
                return ResourceManager.GetString("lblCommissionContract", resourceCulture);
            }
        }

        public static string lblCommissionType {
            get {
                return ResourceManager.GetString("lblCommissionType", resourceCulture);
            }
        }

        public static string lblCompanyName {
            get {
                return ResourceManager.GetString("lblCompanyName", resourceCulture);
            }
        }

        public static string lblCompanyType {
            get {
                return ResourceManager.GetString("lblCompanyType", resourceCulture);
            }
        }

        public static string lblComplAct {
            get {
                return ResourceManager.GetString("lblComplAct", resourceCulture);
            }
        }

        public static string lblCompletedCountInfo {
            get {
                return ResourceManager.GetString("lblCompletedCountInfo", resourceCulture);
            }
        }

        public static string lblComputer {
            get {
                return ResourceManager.GetString("lblComputer", resourceCulture);
            }
        }

        public static string lblCondition {
            get {
                return ResourceManager.GetString("lblCondition", resourceCulture);
            }
        }

        public static string lblConditionValue {
            get {
                return ResourceManager.GetString("lblConditionValue", resourceCulture);
            }
        }

        public static string lblConfigCondition {
            get {
                return ResourceManager.GetString("lblConfigCondition", resourceCulture);
            }
        }

        public static string lblConfirmCloseDays {
            get {
                return ResourceManager.GetString("lblConfirmCloseDays", resourceCulture);
            }
        }

        public static string lblConnectionEstablishedAt {
            get {
                return ResourceManager.GetString("lblConnectionEstablishedAt", resourceCulture);
            }
        }

        public static string lblConnectionLost {
            get {
                return ResourceManager.GetString("lblConnectionLost", resourceCulture);
            }
        }

        public static string lblConstSymb {
            get {
                return ResourceManager.GetString("lblConstSymb", resourceCulture);
            }
        }

        public static string lblContactPerson {
            get {
                return ResourceManager.GetString("lblContactPerson", resourceCulture);
            }
        }

        public static string lblContactReport {
            get {
                return ResourceManager.GetString("lblContactReport", resourceCulture);
            }
        }

        public static string lblContract {
            get {
                return ResourceManager.GetString("lblContract", resourceCulture);
            }
        }

        public static string lblContractState {
            get {
                return ResourceManager.GetString("lblContractState", resourceCulture);
            }
        }

        public static string lblContrNo {
            get {
                return ResourceManager.GetString("lblContrNo", resourceCulture);
            }
        }

        public static string lblCoProduct {
            get {
                return ResourceManager.GetString("lblCoProduct", resourceCulture);
            }
        }

        public static string lblCostCenter {
            get {
                return ResourceManager.GetString("lblCostCenter", resourceCulture);
            }
        }

        public static string lblCoType {
            get {
                return ResourceManager.GetString("lblCoType", resourceCulture);
            }
        }

        public static string lblCount {
            get {
                return ResourceManager.GetString("lblCount", resourceCulture);
            }
        }

        public static string lblCountry {
            get {
                return ResourceManager.GetString("lblCountry", resourceCulture);
            }
        }

        public static string lblCreatedBy {
            get {
                return ResourceManager.GetString("lblCreatedBy", resourceCulture);
            }
        }

        public static string lblCRNotAv {
            get {
                return ResourceManager.GetString("lblCRNotAv", resourceCulture);
            }
        }

        public static string lblCRNotCompl {
            get {
                return ResourceManager.GetString("lblCRNotCompl", resourceCulture);
            }
        }

        public static string lblCurrency {
            get {
                return ResourceManager.GetString("lblCurrency", resourceCulture);
            }
        }

        public static string lblDashBoardPanel {
            get {
                return ResourceManager.GetString("lblDashBoardPanel", resourceCulture);
            }
        }

        public static string lblData {
            get {
                return ResourceManager.GetString("lblData", resourceCulture);
            }
        }

        public static string lblDatabase {
            get {
                return ResourceManager.GetString("lblDatabase", resourceCulture);
            }
        }

        public static string lblDataReceived {
            get {
                return ResourceManager.GetString("lblDataReceived", resourceCulture);
            }
        }

        public static string lblDataSent {
            get {
                return ResourceManager.GetString("lblDataSent", resourceCulture);
            }
        }

        public static string lblDataTotal {
            get {
                return ResourceManager.GetString("lblDataTotal", resourceCulture);
            }
        }

        public static string lblDate {
            get {
                return ResourceManager.GetString("lblDate", resourceCulture);
            }
        }

        public static string lblDateFrom {
            get {
                return ResourceManager.GetString("lblDateFrom", resourceCulture);
            }
        }

        public static string lblDateTo {
            get {
                return ResourceManager.GetString("lblDateTo", resourceCulture);
            }
        }

        public static string lblDaysCount {
            get {
                return ResourceManager.GetString("lblDaysCount", resourceCulture);
            }
        }

        public static string lblDbServerNotAvailable {
            get {
                return ResourceManager.GetString("lblDbServerNotAvailable", resourceCulture);
            }
        }

        public static string lblDbServerNotExists {
            get {
                return ResourceManager.GetString("lblDbServerNotExists", resourceCulture);
            }
        }

        public static string lblDeffered {
            get {
                return ResourceManager.GetString("lblDeffered", resourceCulture);
            }
        }

        public static string lblDeleted {
            get {
                return ResourceManager.GetString("lblDeleted", resourceCulture);
            }
        }

        public static string lblDescription {
            get {
                return ResourceManager.GetString("lblDescription", resourceCulture);
            }
        }

        public static string lblDICLabel {
            get {
                return ResourceManager.GetString("lblDICLabel", resourceCulture);
            }
        }

        public static string lblDiscard {
            get {
                return ResourceManager.GetString("lblDiscard", resourceCulture);
            }
        }

        public static string lblDisconnectedAt {
            get {
                return ResourceManager.GetString("lblDisconnectedAt", resourceCulture);
            }
        }

        public static string lblDistInstCodeSearch {
            get {
                return ResourceManager.GetString("lblDistInstCodeSearch", resourceCulture);
            }
        }

        public static string lblDistributorCode {
            get {
                return ResourceManager.GetString("lblDistributorCode", resourceCulture);
            }
        }

        public static string lblDistributorOC {
            get {
                return ResourceManager.GetString("lblDistributorOC", resourceCulture);
            }
        }

        public static string lblDistrict {
            get {
                return ResourceManager.GetString("lblDistrict", resourceCulture);
            }
        }

        public static string lblDistrictLabel {
            get {
                return ResourceManager.GetString("lblDistrictLabel", resourceCulture);
            }
        }

        public static string lblDoesntCount {
            get {
                return ResourceManager.GetString("lblDoesntCount", resourceCulture);
            }
        }

        public static string lblDomain {
            get {
                return ResourceManager.GetString("lblDomain", resourceCulture);
            }
        }

        public static string lblDueDate {
            get {
                return ResourceManager.GetString("lblDueDate", resourceCulture);
            }
        }

        public static string lblDuration {
            get {
                return ResourceManager.GetString("lblDuration", resourceCulture);
            }
        }

        public static string lblDynFldItemInfo {
            get {
                return ResourceManager.GetString("lblDynFldItemInfo", resourceCulture);
            }
        }

        public static string lblDynFldItemInfoPredecessor {
            get {
                return ResourceManager.GetString("lblDynFldItemInfoPredecessor", resourceCulture);
            }
        }

        public static string lblEDDueDate {
            get {
                return ResourceManager.GetString("lblEDDueDate", resourceCulture);
            }
        }

        public static string lblEmailWork {
            get {
                return ResourceManager.GetString("lblEmailWork", resourceCulture);
            }
        }

        public static string lblEnterNetworkCredentials {
            get {
                return ResourceManager.GetString("lblEnterNetworkCredentials", resourceCulture);
            }
        }

        public static string lblEnterNote {
            get {
                return ResourceManager.GetString("lblEnterNote", resourceCulture);
            }
        }

        public static string lblEntryStatus_Added {
            get {
                return ResourceManager.GetString("lblEntryStatus_Added", resourceCulture);
            }
        }

        public static string lblEntryStatus_Deleted {
            get {
                return ResourceManager.GetString("lblEntryStatus_Deleted", resourceCulture);
            }
        }

        public static string lblEntryStatus_Modified {
            get {
                return ResourceManager.GetString("lblEntryStatus_Modified", resourceCulture);
            }
        }

        public static string lblEntryStatus_Moved {
            get {
                return ResourceManager.GetString("lblEntryStatus_Moved", resourceCulture);
            }
        }

        public static string lblEntryStatus_Ok {
            get {
                return ResourceManager.GetString("lblEntryStatus_Ok", resourceCulture);
            }
        }

        public static string lblErr1 {
            get {
                return ResourceManager.GetString("lblErr1", resourceCulture);
            }
        }

        public static string lblErr2 {
            get {
                return ResourceManager.GetString("lblErr2", resourceCulture);
            }
        }

        public static string lblErrEncountered {
            get {
                return ResourceManager.GetString("lblErrEncountered", resourceCulture);
            }
        }

        public static string lblErrorCCHMS {
            get {
                return ResourceManager.GetString("lblErrorCCHMS", resourceCulture);
            }
        }

        public static string lblExpenseDate {
            get {
                return ResourceManager.GetString("lblExpenseDate", resourceCulture);
            }
        }

        public static string lblExpenses {
            get {
                return ResourceManager.GetString("lblExpenses", resourceCulture);
            }
        }

        public static string lblExport {
            get {
                return ResourceManager.GetString("lblExport", resourceCulture);
            }
        }

        public static string lblEzenNews {
            get {
                return ResourceManager.GetString("lblEzenNews", resourceCulture);
            }
        }

        public static string lblFaxWork {
            get {
                return ResourceManager.GetString("lblFaxWork", resourceCulture);
            }
        }

        public static string lblFirstDay {
            get {
                return ResourceManager.GetString("lblFirstDay", resourceCulture);
            }
        }

        public static string lblFName {
            get {
                return ResourceManager.GetString("lblFName", resourceCulture);
            }
        }

        public static string lblFormCaption {
            get {
                return ResourceManager.GetString("lblFormCaption", resourceCulture);
            }
        }

        public static string lblFr {
            get {
                return ResourceManager.GetString("lblFr", resourceCulture);
            }
        }

        public static string lblFrom {
            get {
                return ResourceManager.GetString("lblFrom", resourceCulture);
            }
        }

        public static string lblFwdAccounting {
            get {
                return ResourceManager.GetString("lblFwdAccounting", resourceCulture);
            }
        }

        public static string lblFwdApproval {
            get {
                return ResourceManager.GetString("lblFwdApproval", resourceCulture);
            }
        }

        public static string lblGender {
            get {
                return ResourceManager.GetString("lblGender", resourceCulture);
            }
        }

        public static string lblGeoUnit {
            get {
                return ResourceManager.GetString("lblGeoUnit", resourceCulture);
            }
        }

        public static string lblGoupByOrder {
            get {
                return ResourceManager.GetString("lblGoupByOrder", resourceCulture);
            }
        }

        public static string lblGridInfo {
            get {
                return ResourceManager.GetString("lblGridInfo", resourceCulture);
            }
        }

        public static string lblGridInfoFound {
            get {
                return ResourceManager.GetString("lblGridInfoFound", resourceCulture);
            }
        }

        public static string lblGridInfoZero {
            get {
                return ResourceManager.GetString("lblGridInfoZero", resourceCulture);
            }
        }

        public static string lblGrossAmount {
            get {
                return ResourceManager.GetString("lblGrossAmount", resourceCulture);
            }
        }

        public static string lblHistoricalProfiles {
            get {
                return ResourceManager.GetString("lblHistoricalProfiles", resourceCulture);
            }
        }

        public static string lblHistory {
            get {
                return ResourceManager.GetString("lblHistory", resourceCulture);
            }
        }

        public static string lblHistoryButton {
            get {
                return ResourceManager.GetString("lblHistoryButton", resourceCulture);
            }
        }

        public static string lblIban {
            get {
                return ResourceManager.GetString("lblIban", resourceCulture);
            }
        }

        public static string lblIBANLabel {
            get {
                return ResourceManager.GetString("lblIBANLabel", resourceCulture);
            }
        }

        public static string lblICO {
            get {
                return ResourceManager.GetString("lblICO", resourceCulture);
            }
        }

        public static string lblICOLabel {
            get {
                return ResourceManager.GetString("lblICOLabel", resourceCulture);
            }
        }
    }
}
