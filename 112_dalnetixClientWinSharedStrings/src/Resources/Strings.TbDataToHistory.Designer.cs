namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {
        
        public static string tbData_ShowDynFieldsPers {
            get {
                return ResourceManager.GetString("tbData_ShowDynFieldsPers", resourceCulture);
            }
        }
        public static string tbData_ShowG2NDetail {
            get {
                return ResourceManager.GetString("tbData_ShowG2NDetail", resourceCulture);
            }
        }
        public static string tbData_ShowIssueDetail {
            get {
                return ResourceManager.GetString("tbData_ShowIssueDetail", resourceCulture);
            }
        }
        public static string tbData_ShowOrders {
            get {
                return ResourceManager.GetString("tbData_ShowOrders", resourceCulture);
            }
        }
        public static string tbData_ShowPersonDetail {
            get {
                return ResourceManager.GetString("tbData_ShowPersonDetail", resourceCulture);
            }
        }
        public static string tbData_ShowReps {
            get {
                return ResourceManager.GetString("tbData_ShowReps", resourceCulture);
            }
        }
        public static string tbData_ShowTODetail {
            get {
                return ResourceManager.GetString("tbData_ShowTODetail", resourceCulture);
            }
        }
        public static string tbData_ShowVoucherDetail {
            get {
                return ResourceManager.GetString("tbData_ShowVoucherDetail", resourceCulture);
            }
        }
        public static string tbData_SignAttachment {
            get {
                return ResourceManager.GetString("tbData_SignAttachment", resourceCulture);
            }
        }
        public static string tbData_Summaries {
            get {
                return ResourceManager.GetString("tbData_Summaries", resourceCulture);
            }
        }
        public static string tbData_SwitchStateMulti {
            get {
                return ResourceManager.GetString("tbData_SwitchStateMulti", resourceCulture);
            }
        }
        public static string tbData_SwitchStateMultiTO {
            get {
                return ResourceManager.GetString("tbData_SwitchStateMultiTO", resourceCulture);
            }
        }
        public static string tbData_TM {
            get {
                return ResourceManager.GetString("tbData_TM", resourceCulture);
            }
        }
        public static string tbData_TMDetail {
            get {
                return ResourceManager.GetString("tbData_TMDetail", resourceCulture);
            }
        }
        public static string tbData_TO_ExportItems {
            get {
                return ResourceManager.GetString("tbData_TO_ExportItems", resourceCulture);
            }
        }
        public static string tbData_UpdateRequest {
            get {
                return ResourceManager.GetString("tbData_UpdateRequest", resourceCulture);
            }
        }
        public static string tbData_UseDoubleclickOnPiecesInPackage {
            get {
                return ResourceManager.GetString("tbData_UseDoubleclickOnPiecesInPackage", resourceCulture);
            }
        }
        public static string tbKPD_MarkAsTop1 {
            get {
                return ResourceManager.GetString("tbKPD_MarkAsTop1", resourceCulture);
            }
        }
        public static string tbMain_Add {
            get {
                return ResourceManager.GetString("tbMain_Add", resourceCulture);
            }
        }
        public static string tbMain_AddInstitutions {
            get {
                return ResourceManager.GetString("tbMain_AddInstitutions", resourceCulture);
            }
        }
        public static string tbMain_AddMultiAct {
            get {
                return ResourceManager.GetString("tbMain_AddMultiAct", resourceCulture);
            }
        }
        public static string tbMain_AddMultiDay {
            get {
                return ResourceManager.GetString("tbMain_AddMultiDay", resourceCulture);
            }
        }
        public static string tbMain_AddNew {
            get {
                return ResourceManager.GetString("tbMain_AddNew", resourceCulture);
            }
        }
        public static string tbMain_AddNewExpense {
            get {
                return ResourceManager.GetString("tbMain_AddNewExpense", resourceCulture);
            }
        }
        public static string tbMain_AddPersons {
            get {
                return ResourceManager.GetString("tbMain_AddPersons", resourceCulture);
            }
        }
        public static string tbMain_AddProfile {
            get {
                return ResourceManager.GetString("tbMain_AddProfile", resourceCulture);
            }
        }
        public static string tbMain_Balance {
            get {
                return ResourceManager.GetString("tbMain_Balance", resourceCulture);
            }
        }
        public static string tbMain_ClearAll {
            get {
                return ResourceManager.GetString("tbMain_ClearAll", resourceCulture);
            }
        }
        public static string tbMain_ClearProfiles {
            get {
                return ResourceManager.GetString("tbMain_ClearProfiles", resourceCulture);
            }
        }
        public static string tbMain_Clone {
            get {
                return ResourceManager.GetString("tbMain_Clone", resourceCulture);
            }
        }
        public static string tbMain_Close {
            get {
                return ResourceManager.GetString("tbMain_Close", resourceCulture);
            }
        }
        public static string tbMain_CloseDay {
            get {
                return ResourceManager.GetString("tbMain_CloseDay", resourceCulture);
            }
        }
        public static string tbMain_Confirm {
            get {
                return ResourceManager.GetString("tbMain_Confirm", resourceCulture);
            }
        }
        public static string tbMain_ContactReport {
            get {
                return ResourceManager.GetString("tbMain_ContactReport", resourceCulture);
            }
        }
        public static string tbMain_Copy {
            get {
                return ResourceManager.GetString("tbMain_Copy", resourceCulture);
            }
        }
        public static string tbMain_Delete {
            get {
                return ResourceManager.GetString("tbMain_Delete", resourceCulture);
            }
        }
        public static string tbMain_Details {
            get {
                return ResourceManager.GetString("tbMain_Details", resourceCulture);
            }
        }
        public static string tbMain_Discard {
            get {
                return ResourceManager.GetString("tbMain_Discard", resourceCulture);
            }
        }
        public static string tbMain_DynField {
            get {
                return ResourceManager.GetString("tbMain_DynField", resourceCulture);
            }
        }
        public static string tbMain_DynField_Institution {
            get {
                return ResourceManager.GetString("tbMain_DynField_Institution", resourceCulture);
            }
        }
        public static string tbMain_DynField_Person {
            get {
                return ResourceManager.GetString("tbMain_DynField_Person", resourceCulture);
            }
        }
        public static string tbMain_Edit {
            get {
                return ResourceManager.GetString("tbMain_Edit", resourceCulture);
            }
        }
        public static string tbMain_Exit {
            get {
                return ResourceManager.GetString("tbMain_Exit", resourceCulture);
            }
        }
        public static string tbMain_Export {
            get {
                return ResourceManager.GetString("tbMain_Export", resourceCulture);
            }
        }
        public static string tbMain_ExportAll {
            get {
                return ResourceManager.GetString("tbMain_ExportAll", resourceCulture);
            }
        }
        public static string tbMain_ExportCustomFieldsToExcel {
            get {
                return ResourceManager.GetString("tbMain_ExportCustomFieldsToExcel", resourceCulture);
            }
        }
        public static string tbMain_ExportPDF {
            get {
                return ResourceManager.GetString("tbMain_ExportPDF", resourceCulture);
            }
        }
        public static string tbMain_ImportCustomFields {
            get {
                return ResourceManager.GetString("tbMain_ImportCustomFields", resourceCulture);
            }
        }
        public static string tbMain_ImportCustomFieldsFromExcel {
            get {
                return ResourceManager.GetString("tbMain_ImportCustomFieldsFromExcel", resourceCulture);
            }
        }
        public static string tbMain_Income {
            get {
                return ResourceManager.GetString("tbMain_Income", resourceCulture);
            }
        }
        public static string tbMain_InstDetail {
            get {
                return ResourceManager.GetString("tbMain_InstDetail", resourceCulture);
            }
        }
        public static string tbMain_Institution {
            get {
                return ResourceManager.GetString("tbMain_Institution", resourceCulture);
            }
        }
        public static string tbMain_InstitutionUnit {
            get {
                return ResourceManager.GetString("tbMain_InstitutionUnit", resourceCulture);
            }
        }
        public static string tbMain_MonthExport {
            get {
                return ResourceManager.GetString("tbMain_MonthExport", resourceCulture);
            }
        }
        public static string tbMain_New {
            get {
                return ResourceManager.GetString("tbMain_New", resourceCulture);
            }
        }
        public static string tbMain_NewContact {
            get {
                return ResourceManager.GetString("tbMain_NewContact", resourceCulture);
            }
        }
        public static string tbMain_NewContactReport {
            get {
                return ResourceManager.GetString("tbMain_NewContactReport", resourceCulture);
            }
        }
        public static string tbMain_NewMultiDay {
            get {
                return ResourceManager.GetString("tbMain_NewMultiDay", resourceCulture);
            }
        }
        public static string tbMain_NewMultiDoubleVisit {
            get {
                return ResourceManager.GetString("tbMain_NewMultiDoubleVisit", resourceCulture);
            }
        }
        public static string tbMain_NewMultiVisit {
            get {
                return ResourceManager.GetString("tbMain_NewMultiVisit", resourceCulture);
            }
        }
        public static string tbMain_NewVisit {
            get {
                return ResourceManager.GetString("tbMain_NewVisit", resourceCulture);
            }
        }
        public static string tbMain_Outcome {
            get {
                return ResourceManager.GetString("tbMain_Outcome", resourceCulture);
            }
        }
        public static string tbMain_OutlookExport {
            get {
                return ResourceManager.GetString("tbMain_OutlookExport", resourceCulture);
            }
        }
        public static string tbMain_PersonDetail {
            get {
                return ResourceManager.GetString("tbMain_PersonDetail", resourceCulture);
            }
        }
        public static string tbMain_Plan {
            get {
                return ResourceManager.GetString("tbMain_Plan", resourceCulture);
            }
        }
        public static string tbMain_PlanActivity {
            get {
                return ResourceManager.GetString("tbMain_PlanActivity", resourceCulture);
            }
        }
        public static string tbMain_PlanNewActivity {
            get {
                return ResourceManager.GetString("tbMain_PlanNewActivity", resourceCulture);
            }
        }
        public static string tbMain_Preview {
            get {
                return ResourceManager.GetString("tbMain_Preview", resourceCulture);
            }
        }
        public static string tbMain_Print {
            get {
                return ResourceManager.GetString("tbMain_Print", resourceCulture);
            }
        }
        public static string tbMain_PrintActivity {
            get {
                return ResourceManager.GetString("tbMain_PrintActivity", resourceCulture);
            }
        }
        public static string tbMain_Refresh {
            get {
                return ResourceManager.GetString("tbMain_Refresh", resourceCulture);
            }
        }
        public static string tbMain_Remove {
            get {
                return ResourceManager.GetString("tbMain_Remove", resourceCulture);
            }
        }
        public static string tbMain_Save {
            get {
                return ResourceManager.GetString("tbMain_Save", resourceCulture);
            }
        }
        public static string tbMain_SaveClose {
            get {
                return ResourceManager.GetString("tbMain_SaveClose", resourceCulture);
            }
        }
        public static string tbMain_SaveProfiles {
            get {
                return ResourceManager.GetString("tbMain_SaveProfiles", resourceCulture);
            }
        }
        public static string tbMain_ShowActForDay {
            get {
                return ResourceManager.GetString("tbMain_ShowActForDay", resourceCulture);
            }
        }
        public static string tbMain_ShowActRep {
            get {
                return ResourceManager.GetString("tbMain_ShowActRep", resourceCulture);
            }
        }
        public static string tbMain_ShowBatch {
            get {
                return ResourceManager.GetString("tbMain_ShowBatch", resourceCulture);
            }
        }
        public static string tbMain_ShowContactDetail {
            get {
                return ResourceManager.GetString("tbMain_ShowContactDetail", resourceCulture);
            }
        }
        public static string tbMain_ShowDest {
            get {
                return ResourceManager.GetString("tbMain_ShowDest", resourceCulture);
            }
        }
        public static string tbMain_ShowDetail {
            get {
                return ResourceManager.GetString("tbMain_ShowDetail", resourceCulture);
            }
        }
        public static string tbMain_ShowDynFields {
            get {
                return ResourceManager.GetString("tbMain_ShowDynFields", resourceCulture);
            }
        }
        public static string tbMain_ShowInst {
            get {
                return ResourceManager.GetString("tbMain_ShowInst", resourceCulture);
            }
        }
        public static string tbMain_ShowPerson {
            get {
                return ResourceManager.GetString("tbMain_ShowPerson", resourceCulture);
            }
        }
        public static string tbMain_ShowPlanner {
            get {
                return ResourceManager.GetString("tbMain_ShowPlanner", resourceCulture);
            }
        }
        public static string tbMain_ShowProfile {
            get {
                return ResourceManager.GetString("tbMain_ShowProfile", resourceCulture);
            }
        }
        public static string tbMain_StatePaid {
            get {
                return ResourceManager.GetString("tbMain_StatePaid", resourceCulture);
            }
        }
        public static string tbMain_UpdateRequest {
            get {
                return ResourceManager.GetString("tbMain_UpdateRequest", resourceCulture);
            }
        }
        public static string tbMain_Validate {
            get {
                return ResourceManager.GetString("tbMain_Validate", resourceCulture);
            }
        }
        public static string tbMain_ViewDetail {
            get {
                return ResourceManager.GetString("tbMain_ViewDetail", resourceCulture);
            }
        }
        public static string tbMain_Warehouse {
            get {
                return ResourceManager.GetString("tbMain_Warehouse", resourceCulture);
            }
        }
        public static string tbMain_whStockOut {
            get {
                return ResourceManager.GetString("tbMain_whStockOut", resourceCulture);
            }
        }
        public static string tbmModuleLinks_InstitutionDetail {
            get {
                return ResourceManager.GetString("tbmModuleLinks_InstitutionDetail", resourceCulture);
            }
        }
        public static string tbmModuleLinks_InstitutionProfiles {
            get {
                return ResourceManager.GetString("tbmModuleLinks_InstitutionProfiles", resourceCulture);
            }
        }
        public static string tbmModuleLinks_PersonDetail {
            get {
                return ResourceManager.GetString("tbmModuleLinks_PersonDetail", resourceCulture);
            }
        }
        public static string tbmModuleLinks_PersonProfiles {
            get {
                return ResourceManager.GetString("tbmModuleLinks_PersonProfiles", resourceCulture);
            }
        }
        public static string tbmModuleLinks_UpdateRequestInstitution {
            get {
                return ResourceManager.GetString("tbmModuleLinks_UpdateRequestInstitution", resourceCulture);
            }
        }
        public static string tbmModuleLinks_UpdateRequestPerson {
            get {
                return ResourceManager.GetString("tbmModuleLinks_UpdateRequestPerson", resourceCulture);
            }
        }
        public static string tbSegmentator_BasicSearch {
            get {
                return ResourceManager.GetString("tbSegmentator_BasicSearch", resourceCulture);
            }
        }
        public static string tbSegmentator_TargetGroupSearch {
            get {
                return ResourceManager.GetString("tbSegmentator_TargetGroupSearch", resourceCulture);
            }
        }
        public static string tbSettings_OnlyTG {
            get {
                return ResourceManager.GetString("tbSettings_OnlyTG", resourceCulture);
            }
        }
        public static string tbTemplates_cmdTemplateExport {
            get {
                return ResourceManager.GetString("tbTemplates_cmdTemplateExport", resourceCulture);
            }
        }
        public static string tbTemplates_lblTemplate {
            get {
                return ResourceManager.GetString("tbTemplates_lblTemplate", resourceCulture);
            }
        }
        public static string tbTools_Filters {
            get {
                return ResourceManager.GetString("tbTools_Filters", resourceCulture);
            }
        }
        public static string tbTools_Grouping {
            get {
                return ResourceManager.GetString("tbTools_Grouping", resourceCulture);
            }
        }
        public static string tbTools_Groupping {
            get {
                return ResourceManager.GetString("tbTools_Groupping", resourceCulture);
            }
        }
        public static string TD_AutoFillInfo {
            get {
                return ResourceManager.GetString("TD_AutoFillInfo", resourceCulture);
            }
        }
        public static string TD_AutoFillInfoHead {
            get {
                return ResourceManager.GetString("TD_AutoFillInfoHead", resourceCulture);
            }
        }
        public static string TD_AutoFillInfoNoChange {
            get {
                return ResourceManager.GetString("TD_AutoFillInfoNoChange", resourceCulture);
            }
        }
        public static string TD_AutoFillInfoNoChangeHead {
            get {
                return ResourceManager.GetString("TD_AutoFillInfoNoChangeHead", resourceCulture);
            }
        }
        public static string TD_AutoFillOverwrite {
            get {
                return ResourceManager.GetString("TD_AutoFillOverwrite", resourceCulture);
            }
        }
        public static string TD_AutoFillOverwriteHead {
            get {
                return ResourceManager.GetString("TD_AutoFillOverwriteHead", resourceCulture);
            }
        }
        public static string TD_MSGBOX_ZeroEndTankVolumeMainCar {
            get {
                return ResourceManager.GetString("TD_MSGBOX_ZeroEndTankVolumeMainCar", resourceCulture);
            }
        }
        public static string TD_MSGBOX_ZeroEndTankVolumeSpareCar {
            get {
                return ResourceManager.GetString("TD_MSGBOX_ZeroEndTankVolumeSpareCar", resourceCulture);
            }
        }
        public static string textNO {
            get {
                return ResourceManager.GetString("textNO", resourceCulture);
            }
        }
        public static string textYES {
            get {
                return ResourceManager.GetString("textYES", resourceCulture);
            }
        }
        public static string tipTotalsTitle {
            get {
                return ResourceManager.GetString("tipTotalsTitle", resourceCulture);
            }
        }
        public static string tit_g2n_bulk_wrong_validity {
            get {
                return ResourceManager.GetString("tit_g2n_bulk_wrong_validity", resourceCulture);
            }
        }
        public static string tit_g2n_confirmation_email_send {
            get {
                return ResourceManager.GetString("tit_g2n_confirmation_email_send", resourceCulture);
            }
        }
        public static string tit_g2n_email_send {
            get {
                return ResourceManager.GetString("tit_g2n_email_send", resourceCulture);
            }
        }
        public static string tit_g2n_new_price_is_bigger {
            get {
                return ResourceManager.GetString("tit_g2n_new_price_is_bigger", resourceCulture);
            }
        }
        public static string tit_g2n_noOperation {
            get {
                return ResourceManager.GetString("tit_g2n_noOperation", resourceCulture);
            }
        }
        public static string tit_g2n_noProductSelected {
            get {
                return ResourceManager.GetString("tit_g2n_noProductSelected", resourceCulture);
            }
        }
        public static string tit_g2n_wrongDIC {
            get {
                return ResourceManager.GetString("tit_g2n_wrongDIC", resourceCulture);
            }
        }
        public static string titCantRemoveLastCfg {
            get {
                return ResourceManager.GetString("titCantRemoveLastCfg", resourceCulture);
            }
        }
        public static string titDeleteCfgConfirm {
            get {
                return ResourceManager.GetString("titDeleteCfgConfirm", resourceCulture);
            }
        }
        public static string titError {
            get {
                return ResourceManager.GetString("titError", resourceCulture);
            }
        }
        public static string titInfo {
            get {
                return ResourceManager.GetString("titInfo", resourceCulture);
            }
        }
        public static string titMoveActivity {
            get {
                return ResourceManager.GetString("titMoveActivity", resourceCulture);
            }
        }
        public static string tlb_child_project_label {
            get {
                return ResourceManager.GetString("tlb_child_project_label", resourceCulture);
            }
        }
        public static string TMDetail_frmCaption {
            get {
                return ResourceManager.GetString("TMDetail_frmCaption", resourceCulture);
            }
        }
        public static string TMDetail_frmNoConfigFound {
            get {
                return ResourceManager.GetString("TMDetail_frmNoConfigFound", resourceCulture);
            }
        }
        public static string TO_AvailInWH {
            get {
                return ResourceManager.GetString("TO_AvailInWH", resourceCulture);
            }
        }
        public static string TO_AveragePriceBrutto {
            get {
                return ResourceManager.GetString("TO_AveragePriceBrutto", resourceCulture);
            }
        }
        public static string TO_BrandName {
            get {
                return ResourceManager.GetString("TO_BrandName", resourceCulture);
            }
        }
        public static string TO_CLOSED {
            get {
                return ResourceManager.GetString("TO_CLOSED", resourceCulture);
            }
        }
        public static string TO_Date {
            get {
                return ResourceManager.GetString("TO_Date", resourceCulture);
            }
        }
        public static string TO_Delivery {
            get {
                return ResourceManager.GetString("TO_Delivery", resourceCulture);
            }
        }
        public static string TO_Delivery_Amount {
            get {
                return ResourceManager.GetString("TO_Delivery_Amount", resourceCulture);
            }
        }
        public static string TO_Delivery_Idno1 {
            get {
                return ResourceManager.GetString("TO_Delivery_Idno1", resourceCulture);
            }
        }
        public static string TO_Delivery_Note {
            get {
                return ResourceManager.GetString("TO_Delivery_Note", resourceCulture);
            }
        }
        public static string TO_Delivery_Returned {
            get {
                return ResourceManager.GetString("TO_Delivery_Returned", resourceCulture);
            }
        }
        public static string TO_Delivery_TypeName {
            get {
                return ResourceManager.GetString("TO_Delivery_TypeName", resourceCulture);
            }
        }
        public static string TO_DeliveryCompleteness {
            get {
                return ResourceManager.GetString("TO_DeliveryCompleteness", resourceCulture);
            }
        }
        public static string TO_DeliveryStateName {
            get {
                return ResourceManager.GetString("TO_DeliveryStateName", resourceCulture);
            }
        }
        public static string TO_Detail {
            get {
                return ResourceManager.GetString("TO_Detail", resourceCulture);
            }
        }
        public static string TO_Disabled {
            get {
                return ResourceManager.GetString("TO_Disabled", resourceCulture);
            }
        }
        public static string TO_Discount_value {
            get {
                return ResourceManager.GetString("TO_Discount_value", resourceCulture);
            }
        }
        public static string TO_Discounts {
            get {
                return ResourceManager.GetString("TO_Discounts", resourceCulture);
            }
        }
        public static string TO_Distributor {
            get {
                return ResourceManager.GetString("TO_Distributor", resourceCulture);
            }
        }
        public static string TO_EmailErrorBody {
            get {
                return ResourceManager.GetString("TO_EmailErrorBody", resourceCulture);
            }
        }
        public static string TO_EmailErrorHeader {
            get {
                return ResourceManager.GetString("TO_EmailErrorHeader", resourceCulture);
            }
        }
        public static string TO_FinancialBonus {
            get {
                return ResourceManager.GetString("TO_FinancialBonus", resourceCulture);
            }
        }
        public static string TO_FreePiecesFromReturn {
            get {
                return ResourceManager.GetString("TO_FreePiecesFromReturn", resourceCulture);
            }
        }
        public static string TO_grd_AveragePrice {
            get {
                return ResourceManager.GetString("TO_grd_AveragePrice", resourceCulture);
            }
        }
        public static string TO_grd_CashDiscount {
            get {
                return ResourceManager.GetString("TO_grd_CashDiscount", resourceCulture);
            }
        }
        public static string TO_grd_CostPrice {
            get {
                return ResourceManager.GetString("TO_grd_CostPrice", resourceCulture);
            }
        }
        public static string TO_grd_discount {
            get {
                return ResourceManager.GetString("TO_grd_discount", resourceCulture);
            }
        }
        public static string TO_grd_fidelDiscount {
            get {
                return ResourceManager.GetString("TO_grd_fidelDiscount", resourceCulture);
            }
        }
        public static string TO_grd_flag {
            get {
                return ResourceManager.GetString("TO_grd_flag", resourceCulture);
            }
        }
        public static string TO_grd_freePieces {
            get {
                return ResourceManager.GetString("TO_grd_freePieces", resourceCulture);
            }
        }
        public static string TO_grd_freePiecesSemicolon {
            get {
                return ResourceManager.GetString("TO_grd_freePiecesSemicolon", resourceCulture);
            }
        }
        public static string TO_grd_LastButOnePrice {
            get {
                return ResourceManager.GetString("TO_grd_LastButOnePrice", resourceCulture);
            }
        }
        public static string TO_grd_MaximalDiscount {
            get {
                return ResourceManager.GetString("TO_grd_MaximalDiscount", resourceCulture);
            }
        }
        public static string TO_GRD_Profit {
            get {
                return ResourceManager.GetString("TO_GRD_Profit", resourceCulture);
            }
        }
        public static string TO_GRD_ProfitabilityVal {
            get {
                return ResourceManager.GetString("TO_GRD_ProfitabilityVal", resourceCulture);
            }
        }
        public static string TO_grd_SelectedRatio {
            get {
                return ResourceManager.GetString("TO_grd_SelectedRatio", resourceCulture);
            }
        }
        public static string TO_grd_StoredDiscount {
            get {
                return ResourceManager.GetString("TO_grd_StoredDiscount", resourceCulture);
            }
        }
        public static string TO_grd_SUKL {
            get {
                return ResourceManager.GetString("TO_grd_SUKL", resourceCulture);
            }
        }
        public static string TO_grd_totalDiscount {
            get {
                return ResourceManager.GetString("TO_grd_totalDiscount", resourceCulture);
            }
        }
        public static string TO_grd_totalDiscountPercentage {
            get {
                return ResourceManager.GetString("TO_grd_totalDiscountPercentage", resourceCulture);
            }
        }
        public static string TO_grd_totalNetProfit {
            get {
                return ResourceManager.GetString("TO_grd_totalNetProfit", resourceCulture);
            }
        }
        public static string TO_grd_TotalPieces {
            get {
                return ResourceManager.GetString("TO_grd_TotalPieces", resourceCulture);
            }
        }
        public static string to_history_APPLIEDDISCOUNT_0651 {
            get {
                return ResourceManager.GetString("to_history_APPLIEDDISCOUNT_0651", resourceCulture);
            }
        }
        public static string to_history_CASHDISCOUNT_0653 {
            get {
                return ResourceManager.GetString("to_history_CASHDISCOUNT_0653", resourceCulture);
            }
        }
        public static string to_history_DATE_0651 {
            get {
                return ResourceManager.GetString("to_history_DATE_0651", resourceCulture);
            }
        }
        public static string to_history_DATE_OF_SHIPPING_0651 {
            get {
                return ResourceManager.GetString("to_history_DATE_OF_SHIPPING_0651", resourceCulture);
            }
        }
        public static string to_history_DEFFERED_0651 {
            get {
                return ResourceManager.GetString("to_history_DEFFERED_0651", resourceCulture);
            }
        }
        public static string to_history_DISCOUNT_0653 {
            get {
                return ResourceManager.GetString("to_history_DISCOUNT_0653", resourceCulture);
            }
        }
        public static string to_history_DISCOUNT_NONLEG_0653 {
            get {
                return ResourceManager.GetString("to_history_DISCOUNT_NONLEG_0653", resourceCulture);
            }
        }
        public static string to_history_DISCOUNT_NONLEG_EDITED_0653 {
            get {
                return ResourceManager.GetString("to_history_DISCOUNT_NONLEG_EDITED_0653", resourceCulture);
            }
        }
        public static string to_history_DISCOUNT3_0653 {
            get {
                return ResourceManager.GetString("to_history_DISCOUNT3_0653", resourceCulture);
            }
        }
        public static string to_history_DISTRIBUTOR_ACTION_CODE_0653 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTOR_ACTION_CODE_0653", resourceCulture);
            }
        }
        public static string to_history_DISTRIBUTOR_ACTION_CODE2_0653 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTOR_ACTION_CODE2_0653", resourceCulture);
            }
        }
        public static string to_history_DISTRIBUTOR_TONUMBER_0651 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTOR_TONUMBER_0651", resourceCulture);
            }
        }
        public static string to_history_DISTRIBUTORCODE_0651 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTORCODE_0651", resourceCulture);
            }
        }
        public static string to_history_EMAIL_0651 {
            get {
                return ResourceManager.GetString("to_history_EMAIL_0651", resourceCulture);
            }
        }
        public static string to_history_EXPORTER_FILE1_0651 {
            get {
                return ResourceManager.GetString("to_history_EXPORTER_FILE1_0651", resourceCulture);
            }
        }
        public static string to_history_EXPORTER_FILE2_0651 {
            get {
                return ResourceManager.GetString("to_history_EXPORTER_FILE2_0651", resourceCulture);
            }
        }
        public static string to_history_EXTERNAL_ID_0651 {
            get {
                return ResourceManager.GetString("to_history_EXTERNAL_ID_0651", resourceCulture);
            }
        }
        public static string to_history_FREE_PIECES_0653 {
            get {
                return ResourceManager.GetString("to_history_FREE_PIECES_0653", resourceCulture);
            }
        }
        public static string to_history_ID_0012_INSTITUTION {
            get {
                return ResourceManager.GetString("to_history_ID_0012_INSTITUTION", resourceCulture);
            }
        }
        public static string to_history_ID_0012_INSTITUTION_BILL_TO {
            get {
                return ResourceManager.GetString("to_history_ID_0012_INSTITUTION_BILL_TO", resourceCulture);
            }
        }
        public static string to_history_ID_0023_CHANNEL {
            get {
                return ResourceManager.GetString("to_history_ID_0023_CHANNEL", resourceCulture);
            }
        }
        public static string to_history_ID_0023_DELIVERYSTATUS {
            get {
                return ResourceManager.GetString("to_history_ID_0023_DELIVERYSTATUS", resourceCulture);
            }
        }
        public static string to_history_ID_0023_MOTIVATION {
            get {
                return ResourceManager.GetString("to_history_ID_0023_MOTIVATION", resourceCulture);
            }
        }
        public static string to_history_ID_0023_PAYMENTTYPE {
            get {
                return ResourceManager.GetString("to_history_ID_0023_PAYMENTTYPE", resourceCulture);
            }
        }
        public static string to_history_ID_0090_OWNER {
            get {
                return ResourceManager.GetString("to_history_ID_0090_OWNER", resourceCulture);
            }
        }
        public static string to_history_ID_0620_SALESDISCOUNT {
            get {
                return ResourceManager.GetString("to_history_ID_0620_SALESDISCOUNT", resourceCulture);
            }
        }
        public static string to_history_ID_0620_SALESDISCOUNT2 {
            get {
                return ResourceManager.GetString("to_history_ID_0620_SALESDISCOUNT2", resourceCulture);
            }
        }
        public static string to_history_ID_0650_TOTEMPLATE {
            get {
                return ResourceManager.GetString("to_history_ID_0650_TOTEMPLATE", resourceCulture);
            }
        }
        public static string to_history_ID_0651_PARENT {
            get {
                return ResourceManager.GetString("to_history_ID_0651_PARENT", resourceCulture);
            }
        }
        public static string to_history_ID_5010_DISTRIBUTOR {
            get {
                return ResourceManager.GetString("to_history_ID_5010_DISTRIBUTOR", resourceCulture);
            }
        }
        public static string to_history_ID_5010_DISTRIBUTOR_2 {
            get {
                return ResourceManager.GetString("to_history_ID_5010_DISTRIBUTOR_2", resourceCulture);
            }
        }
        public static string to_history_IMPORTED_DISTRIBUTOR_CODE_0651 {
            get {
                return ResourceManager.GetString("to_history_IMPORTED_DISTRIBUTOR_CODE_0651", resourceCulture);
            }
        }
        public static string to_history_IMPORTED_SOFTWARE_0651 {
            get {
                return ResourceManager.GetString("to_history_IMPORTED_SOFTWARE_0651", resourceCulture);
            }
        }
        public static string to_history_INSTITUTION_DISTRIBUTOR_2_CODE_0651 {
            get {
                return ResourceManager.GetString("to_history_INSTITUTION_DISTRIBUTOR_2_CODE_0651", resourceCulture);
            }
        }
    }
}
