namespace dalnetix.Client.Win.SharedStrings.Resources {
    using System;
    
    
    public partial class Strings {
        
        public static System.String ErrMultipleEmailTemplateStartsWith {
            get {
                return ResourceManager.GetString("ErrMultipleEmailTemplateStartsWith", resourceCulture);
            }
        }
        
        public static System.String ErrMultipleTemplateStartsWith {
            get {
                return ResourceManager.GetString("ErrMultipleTemplateStartsWith", resourceCulture);
            }
        }
        
        public static System.String ErrNoContractTemplateWithNameWithFound {
            get {
                return ResourceManager.GetString("ErrNoContractTemplateWithNameWithFound", resourceCulture);
            }
        }
        
        public static System.String ErrNoEmailTemplateStartingWithFound {
            get {
                return ResourceManager.GetString("ErrNoEmailTemplateStartingWithFound", resourceCulture);
            }
        }
        
        public static System.String ErrNoTemplateStartingWithFound {
            get {
                return ResourceManager.GetString("ErrNoTemplateStartingWithFound", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineContractChangedServerCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineContractChangedServerCallFailed", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineCreateActivityCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineCreateActivityCallFailed", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineCreateActivityCallFailedForReason {
            get {
                return ResourceManager.GetString("ErrOnlineCreateActivityCallFailedForReason", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineCreateChildContractCallFailedForReason {
            get {
                return ResourceManager.GetString("ErrOnlineCreateChildContractCallFailedForReason", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineStateNoteCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineStateNoteCallFailed", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineSendEmailCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineSendEmailCallFailed", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineSetFieldCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineSetFieldCallFailed", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineCloneContractCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineCloneContractCallFailed", resourceCulture);
            }
        }
        
        public static System.String ErrSignByImageCallFailed {
            get {
                return ResourceManager.GetString("ErrSignByImageCallFailed", resourceCulture);
            }
        }
        
        public static System.String capPickAttachment {
            get {
                return ResourceManager.GetString("capPickAttachment", resourceCulture);
            }
        }
        
        public static System.String capPickOwner {
            get {
                return ResourceManager.GetString("capPickOwner", resourceCulture);
            }
        }
        
        public static System.String ErrOnlineNoteSendEmailCallFailed {
            get {
                return ResourceManager.GetString("ErrOnlineNoteSendEmailCallFailed", resourceCulture);
            }
        }
        
        public static System.String errOnlyPDFFilesCanBeSigned {
            get {
                return ResourceManager.GetString("errOnlyPDFFilesCanBeSigned", resourceCulture);
            }
        }
        
        public static System.String Error_frmCaption {
            get {
                return ResourceManager.GetString("Error_frmCaption", resourceCulture);
            }
        }
        
        public static System.String error_PregabalinAtLeastOne {
            get {
                return ResourceManager.GetString("error_PregabalinAtLeastOne", resourceCulture);
            }
        }
        
        public static System.String error_ProduktyNaDobropisu {
            get {
                return ResourceManager.GetString("error_ProduktyNaDobropisu", resourceCulture);
            }
        }
        
        public static System.String error_TemplateNotValid {
            get {
                return ResourceManager.GetString("error_TemplateNotValid", resourceCulture);
            }
        }
        
        public static System.String errorDigisignFailedThereAreNoAttachments {
            get {
                return ResourceManager.GetString("errorDigisignFailedThereAreNoAttachments", resourceCulture);
            }
        }
        
        public static System.String ErrPersonTypeRequired {
            get {
                return ResourceManager.GetString("ErrPersonTypeRequired", resourceCulture);
            }
        }
        
        public static System.String errUnableToObtainTemporaryLink {
            get {
                return ResourceManager.GetString("errUnableToObtainTemporaryLink", resourceCulture);
            }
        }
        
        public static System.String ErrUnableToSendEmail {
            get {
                return ResourceManager.GetString("ErrUnableToSendEmail", resourceCulture);
            }
        }
        
        public static System.String ErrUploadingFileFailed {
            get {
                return ResourceManager.GetString("ErrUploadingFileFailed", resourceCulture);
            }
        }
        
        public static System.String Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        public static System.String EventAttendeesAndRequests {
            get {
                return ResourceManager.GetString("EventAttendeesAndRequests", resourceCulture);
            }
        }
        
        public static System.String EventManagement {
            get {
                return ResourceManager.GetString("EventManagement", resourceCulture);
            }
        }
        
        public static System.String EventName {
            get {
                return ResourceManager.GetString("EventName", resourceCulture);
            }
        }
        
        public static System.String EventState {
            get {
                return ResourceManager.GetString("EventState", resourceCulture);
            }
        }
        
        public static System.String EventType {
            get {
                return ResourceManager.GetString("EventType", resourceCulture);
            }
        }
        
        public static System.String EventUserGroupAssignment {
            get {
                return ResourceManager.GetString("EventUserGroupAssignment", resourceCulture);
            }
        }
        
        public static System.String ExcelSheets {
            get {
                return ResourceManager.GetString("ExcelSheets", resourceCulture);
            }
        }
        
        public static System.String ExpendAmount {
            get {
                return ResourceManager.GetString("ExpendAmount", resourceCulture);
            }
        }
        
        public static System.String ExpenseEntryEditor_frmCaption {
            get {
                return ResourceManager.GetString("ExpenseEntryEditor_frmCaption", resourceCulture);
            }
        }
        
        public static System.String ExportTemplate {
            get {
                return ResourceManager.GetString("ExportTemplate", resourceCulture);
            }
        }
        
        public static System.String ExtractingVersion {
            get {
                return ResourceManager.GetString("ExtractingVersion", resourceCulture);
            }
        }
        
        public static System.String F0 {
            get {
                return ResourceManager.GetString("F0", resourceCulture);
            }
        }
        
        public static System.String F1 {
            get {
                return ResourceManager.GetString("F1", resourceCulture);
            }
        }
        
        public static System.String F2 {
            get {
                return ResourceManager.GetString("F2", resourceCulture);
            }
        }
        
        public static System.String F3 {
            get {
                return ResourceManager.GetString("F3", resourceCulture);
            }
        }
        
        public static System.String F4 {
            get {
                return ResourceManager.GetString("F4", resourceCulture);
            }
        }
        
        public static System.String F5 {
            get {
                return ResourceManager.GetString("F5", resourceCulture);
            }
        }
        
        public static System.String F6 {
            get {
                return ResourceManager.GetString("F6", resourceCulture);
            }
        }
        
        public static System.String FaxWork {
            get {
                return ResourceManager.GetString("FaxWork", resourceCulture);
            }
        }
        
        public static System.String filter {
            get {
                return ResourceManager.GetString("filter", resourceCulture);
            }
        }
        
        public static System.String Filter_All {
            get {
                return ResourceManager.GetString("Filter_All", resourceCulture);
            }
        }
        
        public static System.String Filter_Blanks {
            get {
                return ResourceManager.GetString("Filter_Blanks", resourceCulture);
            }
        }
        
        public static System.String Filter_Custom {
            get {
                return ResourceManager.GetString("Filter_Custom", resourceCulture);
            }
        }
        
        public static System.String Filter_NonBlanks {
            get {
                return ResourceManager.GetString("Filter_NonBlanks", resourceCulture);
            }
        }
        
        public static System.String FilterNoneSelected {
            get {
                return ResourceManager.GetString("FilterNoneSelected", resourceCulture);
            }
        }
        
        public static System.String FiltersAreaBackgroundText {
            get {
                return ResourceManager.GetString("FiltersAreaBackgroundText", resourceCulture);
            }
        }
        
        public static System.String FilterTreeCancelButtonText {
            get {
                return ResourceManager.GetString("FilterTreeCancelButtonText", resourceCulture);
            }
        }
        
        public static System.String FilterTreeOkButtonText {
            get {
                return ResourceManager.GetString("FilterTreeOkButtonText", resourceCulture);
            }
        }
        
        public static System.String fin_search_AMOUNT_3002 {
            get {
                return ResourceManager.GetString("fin_search_AMOUNT_3002", resourceCulture);
            }
        }
        
        public static System.String fin_search_DATE_3002 {
            get {
                return ResourceManager.GetString("fin_search_DATE_3002", resourceCulture);
            }
        }
        
        public static System.String fin_search_DESC_3002 {
            get {
                return ResourceManager.GetString("fin_search_DESC_3002", resourceCulture);
            }
        }
        
        public static System.String fin_search_NAME_0023 {
            get {
                return ResourceManager.GetString("fin_search_NAME_0023", resourceCulture);
            }
        }
        
        public static System.String fin_search_NAME_0090 {
            get {
                return ResourceManager.GetString("fin_search_NAME_0090", resourceCulture);
            }
        }
        
        public static System.String fin_search_NAME_0700 {
            get {
                return ResourceManager.GetString("fin_search_NAME_0700", resourceCulture);
            }
        }
        
        public static System.String fin_search_TITLE_3001 {
            get {
                return ResourceManager.GetString("fin_search_TITLE_3001", resourceCulture);
            }
        }
        
        public static System.String FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        public static System.String format_Date {
            get {
                return ResourceManager.GetString("format_Date", resourceCulture);
            }
        }
        
        public static System.String format_Total {
            get {
                return ResourceManager.GetString("format_Total", resourceCulture);
            }
        }
        
        public static System.String formCaption {
            get {
                return ResourceManager.GetString("formCaption", resourceCulture);
            }
        }
        
        public static System.String fraPlan {
            get {
                return ResourceManager.GetString("fraPlan", resourceCulture);
            }
        }
        
        public static System.String fraSummary {
            get {
                return ResourceManager.GetString("fraSummary", resourceCulture);
            }
        }
        
        public static System.String frm_cancel {
            get {
                return ResourceManager.GetString("frm_cancel", resourceCulture);
            }
        }
        
        public static System.String frm_default {
            get {
                return ResourceManager.GetString("frm_default", resourceCulture);
            }
        }
        
        public static System.String frm_name {
            get {
                return ResourceManager.GetString("frm_name", resourceCulture);
            }
        }
        
        public static System.String frm_ok {
            get {
                return ResourceManager.GetString("frm_ok", resourceCulture);
            }
        }
        
        public static System.String frm_userfilter {
            get {
                return ResourceManager.GetString("frm_userfilter", resourceCulture);
            }
        }
        
        public static System.String frmCapCRDet {
            get {
                return ResourceManager.GetString("frmCapCRDet", resourceCulture);
            }
        }
        
        public static System.String frmCaption {
            get {
                return ResourceManager.GetString("frmCaption", resourceCulture);
            }
        }
        
        public static System.String frmDayOverview {
            get {
                return ResourceManager.GetString("frmDayOverview", resourceCulture);
            }
        }
        
        public static System.String frmTrackingEntry {
            get {
                return ResourceManager.GetString("frmTrackingEntry", resourceCulture);
            }
        }
        
        public static System.String FT_BENZIN {
            get {
                return ResourceManager.GetString("FT_BENZIN", resourceCulture);
            }
        }
        
        public static System.String FT_DIESEL {
            get {
                return ResourceManager.GetString("FT_DIESEL", resourceCulture);
            }
        }
        
        public static System.String g2n_CndValidTo_lbl {
            get {
                return ResourceManager.GetString("g2n_CndValidTo_lbl", resourceCulture);
            }
        }
        
        public static System.String g2n_Condition_ValidTo {
            get {
                return ResourceManager.GetString("g2n_Condition_ValidTo", resourceCulture);
            }
        }
        
        public static System.String g2n_DIC_add {
            get {
                return ResourceManager.GetString("g2n_DIC_add", resourceCulture);
            }
        }
        
        public static System.String g2n_DIC_add_code_lbl {
            get {
                return ResourceManager.GetString("g2n_DIC_add_code_lbl", resourceCulture);
            }
        }
        
        public static System.String g2n_DIC_add_lbl {
            get {
                return ResourceManager.GetString("g2n_DIC_add_lbl", resourceCulture);
            }
        }
        
        public static System.String g2n_DIC_change_price_lbl {
            get {
                return ResourceManager.GetString("g2n_DIC_change_price_lbl", resourceCulture);
            }
        }
        
        public static System.String g2n_DIC_ValidTo {
            get {
                return ResourceManager.GetString("g2n_DIC_ValidTo", resourceCulture);
            }
        }
        
        public static System.String g2n_DIC_ValidTo_lbl {
            get {
                return ResourceManager.GetString("g2n_DIC_ValidTo_lbl", resourceCulture);
            }
        }
        
        public static System.String G2N_OwnerName {
            get {
                return ResourceManager.GetString("G2N_OwnerName", resourceCulture);
            }
        }
        
        public static System.String g2n_Product_Add_or_Edit {
            get {
                return ResourceManager.GetString("g2n_Product_Add_or_Edit", resourceCulture);
            }
        }
        
        public static System.String g2n_Product_Add_or_Edit_lbl {
            get {
                return ResourceManager.GetString("g2n_Product_Add_or_Edit_lbl", resourceCulture);
            }
        }
        
        public static System.String g2n_Product_Discount {
            get {
                return ResourceManager.GetString("g2n_Product_Discount", resourceCulture);
            }
        }
        
        public static System.String g2n_Product_Discount_lbl {
            get {
                return ResourceManager.GetString("g2n_Product_Discount_lbl", resourceCulture);
            }
        }
        
        public static System.String g2n_Product_ValidTo {
            get {
                return ResourceManager.GetString("g2n_Product_ValidTo", resourceCulture);
            }
        }
        
        public static System.String g2n_Product_ValidTo_lbl {
            get {
                return ResourceManager.GetString("g2n_Product_ValidTo_lbl", resourceCulture);
            }
        }
        
        public static System.String G2N_States {
            get {
                return ResourceManager.GetString("G2N_States", resourceCulture);
            }
        }
        
        public static System.String G2N_Types {
            get {
                return ResourceManager.GetString("G2N_Types", resourceCulture);
            }
        }
        
        public static System.String Gender {
            get {
                return ResourceManager.GetString("Gender", resourceCulture);
            }
        }
        
        public static System.String genderItemFemale {
            get {
                return ResourceManager.GetString("genderItemFemale", resourceCulture);
            }
        }
        
        public static System.String genderItemMale {
            get {
                return ResourceManager.GetString("genderItemMale", resourceCulture);
            }
        }
        
        public static System.String GeoUnitList_lblCaption {
            get {
                return ResourceManager.GetString("GeoUnitList_lblCaption", resourceCulture);
            }
        }
        
        public static System.String geoUnitName {
            get {
                return ResourceManager.GetString("geoUnitName", resourceCulture);
            }
        }
        
        public static System.String GetCell_CannotFindCell {
            get {
                return ResourceManager.GetString("GetCell_CannotFindCell", resourceCulture);
            }
        }
        
        public static System.String GetOnline_frmCaption {
            get {
                return ResourceManager.GetString("GetOnline_frmCaption", resourceCulture);
            }
        }
        
        public static System.String GoToTransactions {
            get {
                return ResourceManager.GetString("GoToTransactions", resourceCulture);
            }
        }
        
        public static System.String GoToTransactionsDistribution {
            get {
                return ResourceManager.GetString("GoToTransactionsDistribution", resourceCulture);
            }
        }
        
        public static System.String grd_CO_Relation {
            get {
                return ResourceManager.GetString("grd_CO_Relation", resourceCulture);
            }
        }
        
        public static System.String grd_CO_RelationCF {
            get {
                return ResourceManager.GetString("grd_CO_RelationCF", resourceCulture);
            }
        }
        
        public static System.String grd_CO_RelationValue {
            get {
                return ResourceManager.GetString("grd_CO_RelationValue", resourceCulture);
            }
        }
        
        public static System.String grd_cond_Item {
            get {
                return ResourceManager.GetString("grd_cond_Item", resourceCulture);
            }
        }
        
        public static System.String grd_cond_Operator {
            get {
                return ResourceManager.GetString("grd_cond_Operator", resourceCulture);
            }
        }
        
        public static System.String grd_cond_Value {
            get {
                return ResourceManager.GetString("grd_cond_Value", resourceCulture);
            }
        }
        
        public static System.String grd_ProductGroupName {
            get {
                return ResourceManager.GetString("grd_ProductGroupName", resourceCulture);
            }
        }
        
        public static System.String grd_TrialAnsweredPerc {
            get {
                return ResourceManager.GetString("grd_TrialAnsweredPerc", resourceCulture);
            }
        }
        
        public static System.String grd_TrialAnsweredQuestionCount {
            get {
                return ResourceManager.GetString("grd_TrialAnsweredQuestionCount", resourceCulture);
            }
        }
        
        public static System.String grd_TrialBoundToContract {
            get {
                return ResourceManager.GetString("grd_TrialBoundToContract", resourceCulture);
            }
        }
        
        public static System.String grd_TrialCode {
            get {
                return ResourceManager.GetString("grd_TrialCode", resourceCulture);
            }
        }
        
        public static System.String grd_TrialContractNumber {
            get {
                return ResourceManager.GetString("grd_TrialContractNumber", resourceCulture);
            }
        }
        
        public static System.String grd_TrialContractState {
            get {
                return ResourceManager.GetString("grd_TrialContractState", resourceCulture);
            }
        }
        
        public static System.String grd_TrialName {
            get {
                return ResourceManager.GetString("grd_TrialName", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPatientCode {
            get {
                return ResourceManager.GetString("grd_TrialPatientCode", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPeriodName {
            get {
                return ResourceManager.GetString("grd_TrialPeriodName", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPeriodOpenFrom {
            get {
                return ResourceManager.GetString("grd_TrialPeriodOpenFrom", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPeriodOpenTo {
            get {
                return ResourceManager.GetString("grd_TrialPeriodOpenTo", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPeriodOrder {
            get {
                return ResourceManager.GetString("grd_TrialPeriodOrder", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPeriodPrice {
            get {
                return ResourceManager.GetString("grd_TrialPeriodPrice", resourceCulture);
            }
        }
        
        public static System.String grd_TrialPShare {
            get {
                return ResourceManager.GetString("grd_TrialPShare", resourceCulture);
            }
        }
        
        public static System.String grd_TrialQuestionCount {
            get {
                return ResourceManager.GetString("grd_TrialQuestionCount", resourceCulture);
            }
        }
        
        public static System.String grd_TrialRecruFrom {
            get {
                return ResourceManager.GetString("grd_TrialRecruFrom", resourceCulture);
            }
        }
        
        public static System.String grd_TrialRecruTo {
            get {
                return ResourceManager.GetString("grd_TrialRecruTo", resourceCulture);
            }
        }
        
        public static System.String grd_TrialResultChangeDate {
            get {
                return ResourceManager.GetString("grd_TrialResultChangeDate", resourceCulture);
            }
        }
        
        public static System.String grd_TrialResultContrNum {
            get {
                return ResourceManager.GetString("grd_TrialResultContrNum", resourceCulture);
            }
        }
        
        public static System.String grd_TrialResultContrState {
            get {
                return ResourceManager.GetString("grd_TrialResultContrState", resourceCulture);
            }
        }
        
        public static System.String grd_TrialResultPayable {
            get {
                return ResourceManager.GetString("grd_TrialResultPayable", resourceCulture);
            }
        }
        
        public static System.String grd_TrialResultState {
            get {
                return ResourceManager.GetString("grd_TrialResultState", resourceCulture);
            }
        }
        
        public static System.String grd_TrialTarget {
            get {
                return ResourceManager.GetString("grd_TrialTarget", resourceCulture);
            }
        }
        
        public static System.String grdActivities_ACTNOTE_0200 {
            get {
                return ResourceManager.GetString("grdActivities_ACTNOTE_0200", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cAddress {
            get {
                return ResourceManager.GetString("grdActivities_cAddress", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cDate {
            get {
                return ResourceManager.GetString("grdActivities_cDate", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cDetail {
            get {
                return ResourceManager.GetString("grdActivities_cDetail", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cDistrict {
            get {
                return ResourceManager.GetString("grdActivities_cDistrict", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cInfo {
            get {
                return ResourceManager.GetString("grdActivities_cInfo", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cInstitutionPerson {
            get {
                return ResourceManager.GetString("grdActivities_cInstitutionPerson", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cInstitutionUnitName {
            get {
                return ResourceManager.GetString("grdActivities_cInstitutionUnitName", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cOrgUnit {
            get {
                return ResourceManager.GetString("grdActivities_cOrgUnit", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cPerson {
            get {
                return ResourceManager.GetString("grdActivities_cPerson", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cRepName {
            get {
                return ResourceManager.GetString("grdActivities_cRepName", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cTimeEnd {
            get {
                return ResourceManager.GetString("grdActivities_cTimeEnd", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cTimeRange {
            get {
                return ResourceManager.GetString("grdActivities_cTimeRange", resourceCulture);
            }
        }
        
        public static System.String grdActivities_cTimeStart {
            get {
                return ResourceManager.GetString("grdActivities_cTimeStart", resourceCulture);
            }
        }
        
        public static System.String grdActivities_DATEFROM_0200 {
            get {
                return ResourceManager.GetString("grdActivities_DATEFROM_0200", resourceCulture);
            }
        }
        
        public static System.String grdActivities_NAME_0023_ACTTYPE {
            get {
                return ResourceManager.GetString("grdActivities_NAME_0023_ACTTYPE", resourceCulture);
            }
        }
        
        public static System.String grdActivities_OWNER_NAME {
            get {
                return ResourceManager.GetString("grdActivities_OWNER_NAME", resourceCulture);
            }
        }
        
        public static System.String grdAssemblies_cAsmblDate {
            get {
                return ResourceManager.GetString("grdAssemblies_cAsmblDate", resourceCulture);
            }
        }
        
        public static System.String grdAssemblies_cAsmblFile {
            get {
                return ResourceManager.GetString("grdAssemblies_cAsmblFile", resourceCulture);
            }
        }
        
        public static System.String grdAssemblies_cAsmblName {
            get {
                return ResourceManager.GetString("grdAssemblies_cAsmblName", resourceCulture);
            }
        }
        
        public static System.String grdAssemblies_cAsmblVersion {
            get {
                return ResourceManager.GetString("grdAssemblies_cAsmblVersion", resourceCulture);
            }
        }
        
        public static System.String grdCaptionChangesCount {
            get {
                return ResourceManager.GetString("grdCaptionChangesCount", resourceCulture);
            }
        }
        
        public static System.String grdCaptionDetail {
            get {
                return ResourceManager.GetString("grdCaptionDetail", resourceCulture);
            }
        }
        
        public static System.String grdCaptionEntityName {
            get {
                return ResourceManager.GetString("grdCaptionEntityName", resourceCulture);
            }
        }
        
        public static System.String grdCaptionInstitutions {
            get {
                return ResourceManager.GetString("grdCaptionInstitutions", resourceCulture);
            }
        }
        
        public static System.String grdCaptionName {
            get {
                return ResourceManager.GetString("grdCaptionName", resourceCulture);
            }
        }
        
        public static System.String grdCaptionPersons {
            get {
                return ResourceManager.GetString("grdCaptionPersons", resourceCulture);
            }
        }
        
        public static System.String grdCaptionStatus {
            get {
                return ResourceManager.GetString("grdCaptionStatus", resourceCulture);
            }
        }
        
        public static System.String grdCaptionType {
            get {
                return ResourceManager.GetString("grdCaptionType", resourceCulture);
            }
        }
        
        public static System.String grdCond_Condition {
            get {
                return ResourceManager.GetString("grdCond_Condition", resourceCulture);
            }
        }
        
        public static System.String grdCond_ConditionValue1 {
            get {
                return ResourceManager.GetString("grdCond_ConditionValue1", resourceCulture);
            }
        }
        
        public static System.String grdCond_ItemDisplayName {
            get {
                return ResourceManager.GetString("grdCond_ItemDisplayName", resourceCulture);
            }
        }
        
        public static System.String grdData_ACCOUNT_NUM_WITH_BANK {
            get {
                return ResourceManager.GetString("grdData_ACCOUNT_NUM_WITH_BANK", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_EmailOffice {
            get {
                return ResourceManager.GetString("grdData_Addr_EmailOffice", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_Fax {
            get {
                return ResourceManager.GetString("grdData_Addr_Fax", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_PhoneCell {
            get {
                return ResourceManager.GetString("grdData_Addr_PhoneCell", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_PhoneOffice1 {
            get {
                return ResourceManager.GetString("grdData_Addr_PhoneOffice1", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_PhoneOffice2 {
            get {
                return ResourceManager.GetString("grdData_Addr_PhoneOffice2", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_PhoneOffice3 {
            get {
                return ResourceManager.GetString("grdData_Addr_PhoneOffice3", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_PrintName {
            get {
                return ResourceManager.GetString("grdData_Addr_PrintName", resourceCulture);
            }
        }
        
        public static System.String grdData_Addr_SortName {
            get {
                return ResourceManager.GetString("grdData_Addr_SortName", resourceCulture);
            }
        }
        
        public static System.String grdData_Amount {
            get {
                return ResourceManager.GetString("grdData_Amount", resourceCulture);
            }
        }
        
        public static System.String grdData_AmountDesc {
            get {
                return ResourceManager.GetString("grdData_AmountDesc", resourceCulture);
            }
        }
        
        public static System.String grdData_AmountForDisplayName {
            get {
                return ResourceManager.GetString("grdData_AmountForDisplayName", resourceCulture);
            }
        }
        
        public static System.String grdData_AmountProposed {
            get {
                return ResourceManager.GetString("grdData_AmountProposed", resourceCulture);
            }
        }
        
        public static System.String grdData_AmountProposedSec {
            get {
                return ResourceManager.GetString("grdData_AmountProposedSec", resourceCulture);
            }
        }
        
        public static System.String grdData_AmountSec {
            get {
                return ResourceManager.GetString("grdData_AmountSec", resourceCulture);
            }
        }
        
        public static System.String grdData_CONTRNUM_3100 {
            get {
                return ResourceManager.GetString("grdData_CONTRNUM_3100", resourceCulture);
            }
        }
        
        public static System.String grdData_CostCenter {
            get {
                return ResourceManager.GetString("grdData_CostCenter", resourceCulture);
            }
        }
        
        public static System.String grdData_COSTCENTER_AMOUNT {
            get {
                return ResourceManager.GetString("grdData_COSTCENTER_AMOUNT", resourceCulture);
            }
        }
        
        public static System.String grdData_COSTCENTER_LIST {
            get {
                return ResourceManager.GetString("grdData_COSTCENTER_LIST", resourceCulture);
            }
        }
        
        public static System.String grdData_CostCenterNo {
            get {
                return ResourceManager.GetString("grdData_CostCenterNo", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_ACCOUNT {
            get {
                return ResourceManager.GetString("grdData_cs_ACCOUNT", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_CONCEPT {
            get {
                return ResourceManager.GetString("grdData_cs_CONCEPT", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_DISCARDED {
            get {
                return ResourceManager.GetString("grdData_cs_DISCARDED", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_PAID {
            get {
                return ResourceManager.GetString("grdData_cs_PAID", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_RECEIVED {
            get {
                return ResourceManager.GetString("grdData_cs_RECEIVED", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_SENT {
            get {
                return ResourceManager.GetString("grdData_cs_SENT", resourceCulture);
            }
        }
        
        public static System.String grdData_cs_TOBEAPPROVED {
            get {
                return ResourceManager.GetString("grdData_cs_TOBEAPPROVED", resourceCulture);
            }
        }
        
        public static System.String grdData_DATE_3106_PAID {
            get {
                return ResourceManager.GetString("grdData_DATE_3106_PAID", resourceCulture);
            }
        }
        
        public static System.String grdData_DATE_3106_SIGNED {
            get {
                return ResourceManager.GetString("grdData_DATE_3106_SIGNED", resourceCulture);
            }
        }
        
        public static System.String grdData_Dept_Name {
            get {
                return ResourceManager.GetString("grdData_Dept_Name", resourceCulture);
            }
        }
        
        public static System.String grdData_DESC_3100 {
            get {
                return ResourceManager.GetString("grdData_DESC_3100", resourceCulture);
            }
        }
        
        public static System.String grdData_DESC_3100_0 {
            get {
                return ResourceManager.GetString("grdData_DESC_3100_0", resourceCulture);
            }
        }
        
        public static System.String grdData_Distr_Name {
            get {
                return ResourceManager.GetString("grdData_Distr_Name", resourceCulture);
            }
        }
        
        public static System.String grdData_DueDate {
            get {
                return ResourceManager.GetString("grdData_DueDate", resourceCulture);
            }
        }
        
        public static System.String grdData_FROM_SIGNED {
            get {
                return ResourceManager.GetString("grdData_FROM_SIGNED", resourceCulture);
            }
        }
        
        public static System.String grdData_ID_3100 {
            get {
                return ResourceManager.GetString("grdData_ID_3100", resourceCulture);
            }
        }
        
        public static System.String grdData_Inst_Unit {
            get {
                return ResourceManager.GetString("grdData_Inst_Unit", resourceCulture);
            }
        }
        
        public static System.String grdData_NAME_0023 {
            get {
                return ResourceManager.GetString("grdData_NAME_0023", resourceCulture);
            }
        }
        
        public static System.String grdData_No {
            get {
                return ResourceManager.GetString("grdData_No", resourceCulture);
            }
        }
        
        public static System.String grdData_Pers_FName {
            get {
                return ResourceManager.GetString("grdData_Pers_FName", resourceCulture);
            }
        }
        
        public static System.String grdData_Pers_LName {
            get {
                return ResourceManager.GetString("grdData_Pers_LName", resourceCulture);
            }
        }
        
        public static System.String grdData_Pers_SortName {
            get {
                return ResourceManager.GetString("grdData_Pers_SortName", resourceCulture);
            }
        }
        
        public static System.String grdData_Pers_Titl1 {
            get {
                return ResourceManager.GetString("grdData_Pers_Titl1", resourceCulture);
            }
        }
        
        public static System.String grdData_Pers_Titl2 {
            get {
                return ResourceManager.GetString("grdData_Pers_Titl2", resourceCulture);
            }
        }
        
        public static System.String grdData_Pers_Type {
            get {
                return ResourceManager.GetString("grdData_Pers_Type", resourceCulture);
            }
        }
        
        public static System.String grdData_Person_PrintName {
            get {
                return ResourceManager.GetString("grdData_Person_PrintName", resourceCulture);
            }
        }
        
        public static System.String grdData_Position_Name {
            get {
                return ResourceManager.GetString("grdData_Position_Name", resourceCulture);
            }
        }
        
        public static System.String grdData_PRINTNAME_0010 {
            get {
                return ResourceManager.GetString("grdData_PRINTNAME_0010", resourceCulture);
            }
        }
        
        public static System.String grdData_PROPOSED_TOTAL {
            get {
                return ResourceManager.GetString("grdData_PROPOSED_TOTAL", resourceCulture);
            }
        }
        
        public static System.String grdData_PROPOSED_TOTAL_SEC {
            get {
                return ResourceManager.GetString("grdData_PROPOSED_TOTAL_SEC", resourceCulture);
            }
        }
    }
}
