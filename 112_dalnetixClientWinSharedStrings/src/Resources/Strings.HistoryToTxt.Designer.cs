namespace dalnetix.Client.Win.SharedStrings.Resources {
    public partial class Strings {
        public static string to_history_ISCOLLECTED_0651 {
            get {
                return ResourceManager.GetString("to_history_ISCOLLECTED_0651", resourceCulture);
            }
        }
        public static string to_history_MAXIMALDISCOUNT_0651 {
            get {
                return ResourceManager.GetString("to_history_MAXIMALDISCOUNT_0651", resourceCulture);
            }
        }
        public static string to_history_NOTE_0651 {
            get {
                return ResourceManager.GetString("to_history_NOTE_0651", resourceCulture);
            }
        }
        public static string to_history_NOTE2_0651 {
            get {
                return ResourceManager.GetString("to_history_NOTE2_0651", resourceCulture);
            }
        }
        public static string to_history_PAYMENTDUEDATE_0651 {
            get {
                return ResourceManager.GetString("to_history_PAYMENTDUEDATE_0651", resourceCulture);
            }
        }
        public static string to_history_PHARMACIST_EMAIL_0651 {
            get {
                return ResourceManager.GetString("to_history_PHARMACIST_EMAIL_0651", resourceCulture);
            }
        }
        public static string to_history_PHARMACISTNAME_0651 {
            get {
                return ResourceManager.GetString("to_history_PHARMACISTNAME_0651", resourceCulture);
            }
        }
        public static string to_history_PIECES2_0653 {
            get {
                return ResourceManager.GetString("to_history_PIECES2_0653", resourceCulture);
            }
        }
        public static string to_history_PIECES3_0653 {
            get {
                return ResourceManager.GetString("to_history_PIECES3_0653", resourceCulture);
            }
        }
        public static string to_history_PIECES4_0653 {
            get {
                return ResourceManager.GetString("to_history_PIECES4_0653", resourceCulture);
            }
        }
        public static string to_history_POINTS_CALCULATED_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_CALCULATED_0651", resourceCulture);
            }
        }
        public static string to_history_POINTS_CONFIRMED_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_CONFIRMED_0651", resourceCulture);
            }
        }
        public static string to_history_POINTS_EXPIRED_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_EXPIRED_0651", resourceCulture);
            }
        }
        public static string to_history_POINTS_EXPIRED_DATE_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_EXPIRED_DATE_0651", resourceCulture);
            }
        }
        public static string to_history_POINTS_NOT_AVAILABLE_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_NOT_AVAILABLE_0651", resourceCulture);
            }
        }
        public static string to_history_POINTS_NOT_AVAILABLE_DATE_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_NOT_AVAILABLE_DATE_0651", resourceCulture);
            }
        }
        public static string to_history_POINTS_REDEEMED_0651 {
            get {
                return ResourceManager.GetString("to_history_POINTS_REDEEMED_0651", resourceCulture);
            }
        }
        public static string to_history_PRICE_0653 {
            get {
                return ResourceManager.GetString("to_history_PRICE_0653", resourceCulture);
            }
        }
        public static string to_history_PRIORITY_0651 {
            get {
                return ResourceManager.GetString("to_history_PRIORITY_0651", resourceCulture);
            }
        }
        public static string to_history_PROFIT_0653 {
            get {
                return ResourceManager.GetString("to_history_PROFIT_0653", resourceCulture);
            }
        }
        public static string to_history_PROFITABILITY_0651 {
            get {
                return ResourceManager.GetString("to_history_PROFITABILITY_0651", resourceCulture);
            }
        }
        public static string to_history_PROMOTED_0651 {
            get {
                return ResourceManager.GetString("to_history_PROMOTED_0651", resourceCulture);
            }
        }
        public static string to_history_PROMOTIONAL_PACKAGE_ID_0651 {
            get {
                return ResourceManager.GetString("to_history_PROMOTIONAL_PACKAGE_ID_0651", resourceCulture);
            }
        }
        public static string to_history_RETURNPIECES_0653 {
            get {
                return ResourceManager.GetString("to_history_RETURNPIECES_0653", resourceCulture);
            }
        }
        public static string to_history_RETURNPRICE_0653 {
            get {
                return ResourceManager.GetString("to_history_RETURNPRICE_0653", resourceCulture);
            }
        }
        public static string to_history_SEQLENGTH_0651 {
            get {
                return ResourceManager.GetString("to_history_SEQLENGTH_0651", resourceCulture);
            }
        }
        public static string to_history_SEQNO_0651 {
            get {
                return ResourceManager.GetString("to_history_SEQNO_0651", resourceCulture);
            }
        }
        public static string to_history_STOREDDISCOUNT_0653 {
            get {
                return ResourceManager.GetString("to_history_STOREDDISCOUNT_0653", resourceCulture);
            }
        }
        public static string to_history_TONUMBER_0651 {
            get {
                return ResourceManager.GetString("to_history_TONUMBER_0651", resourceCulture);
            }
        }
        public static string to_history_TOTALVALUE_0651 {
            get {
                return ResourceManager.GetString("to_history_TOTALVALUE_0651", resourceCulture);
            }
        }
        public static string to_history_VALUE_0653 {
            get {
                return ResourceManager.GetString("to_history_VALUE_0653", resourceCulture);
            }
        }
        public static string to_history_VOUCHER_0653 {
            get {
                return ResourceManager.GetString("to_history_VOUCHER_0653", resourceCulture);
            }
        }
        public static string to_history_VOUCHER_DATE_0653 {
            get {
                return ResourceManager.GetString("to_history_VOUCHER_DATE_0653", resourceCulture);
            }
        }
        public static string to_history_VOUCHER_REPORTED_BY_PHARMACY_0653 {
            get {
                return ResourceManager.GetString("to_history_VOUCHER_REPORTED_BY_PHARMACY_0653", resourceCulture);
            }
        }
        public static string TO_Implicit_Note {
            get {
                return ResourceManager.GetString("TO_Implicit_Note", resourceCulture);
            }
        }
        public static string TO_InstAddress {
            get {
                return ResourceManager.GetString("TO_InstAddress", resourceCulture);
            }
        }
        public static string TO_Institution {
            get {
                return ResourceManager.GetString("TO_Institution", resourceCulture);
            }
        }
        public static string TO_IsProductMix {
            get {
                return ResourceManager.GetString("TO_IsProductMix", resourceCulture);
            }
        }
        public static string TO_IsProposed {
            get {
                return ResourceManager.GetString("TO_IsProposed", resourceCulture);
            }
        }
        public static string TO_IsZeroSale {
            get {
                return ResourceManager.GetString("TO_IsZeroSale", resourceCulture);
            }
        }
        public static string TO_Last_N_Free {
            get {
                return ResourceManager.GetString("TO_Last_N_Free", resourceCulture);
            }
        }
        public static string TO_Last_N_Sale {
            get {
                return ResourceManager.GetString("TO_Last_N_Sale", resourceCulture);
            }
        }
        public static string TO_Last_N_Sale_Date {
            get {
                return ResourceManager.GetString("TO_Last_N_Sale_Date", resourceCulture);
            }
        }
        public static string TO_LastButOnePriceBrutto {
            get {
                return ResourceManager.GetString("TO_LastButOnePriceBrutto", resourceCulture);
            }
        }
        public static string TO_LoweredPrice {
            get {
                return ResourceManager.GetString("TO_LoweredPrice", resourceCulture);
            }
        }
        public static string TO_ManyDistributionCenters {
            get {
                return ResourceManager.GetString("TO_ManyDistributionCenters", resourceCulture);
            }
        }
        public static string TO_MSGBOX_CantDeleteClosed {
            get {
                return ResourceManager.GetString("TO_MSGBOX_CantDeleteClosed", resourceCulture);
            }
        }
        public static string TO_MSGBOX_CantDeleteOthers {
            get {
                return ResourceManager.GetString("TO_MSGBOX_CantDeleteOthers", resourceCulture);
            }
        }
        public static string TO_MSGBOX_CompleteOrDeleteTO {
            get {
                return ResourceManager.GetString("TO_MSGBOX_CompleteOrDeleteTO", resourceCulture);
            }
        }
        public static string TO_MSGBOX_Delete {
            get {
                return ResourceManager.GetString("TO_MSGBOX_Delete", resourceCulture);
            }
        }
        public static string TO_MSGBOX_Distributor {
            get {
                return ResourceManager.GetString("TO_MSGBOX_Distributor", resourceCulture);
            }
        }
        public static string TO_MSGBOX_DistributorCode {
            get {
                return ResourceManager.GetString("TO_MSGBOX_DistributorCode", resourceCulture);
            }
        }
        public static string TO_MSGBOX_EmptyTO {
            get {
                return ResourceManager.GetString("TO_MSGBOX_EmptyTO", resourceCulture);
            }
        }
        public static string TO_MSGBOX_ErrorImport {
            get {
                return ResourceManager.GetString("TO_MSGBOX_ErrorImport", resourceCulture);
            }
        }
        public static string TO_MSGBOX_Info {
            get {
                return ResourceManager.GetString("TO_MSGBOX_Info", resourceCulture);
            }
        }
        public static string TO_MSGBOX_Institution {
            get {
                return ResourceManager.GetString("TO_MSGBOX_Institution", resourceCulture);
            }
        }
        public static string TO_MSGBOX_MissingPharmacist {
            get {
                return ResourceManager.GetString("TO_MSGBOX_MissingPharmacist", resourceCulture);
            }
        }
        public static string TO_MSGBOX_ParentTO {
            get {
                return ResourceManager.GetString("TO_MSGBOX_ParentTO", resourceCulture);
            }
        }
        public static string TO_MSGBOX_Saved {
            get {
                return ResourceManager.GetString("TO_MSGBOX_Saved", resourceCulture);
            }
        }
        public static string TO_MSGBOX_SuccessfulImport {
            get {
                return ResourceManager.GetString("TO_MSGBOX_SuccessfulImport", resourceCulture);
            }
        }
        public static string TO_MSGBOX_ToTemplate {
            get {
                return ResourceManager.GetString("TO_MSGBOX_ToTemplate", resourceCulture);
            }
        }
        public static string TO_MSGBOX_Warehouse {
            get {
                return ResourceManager.GetString("TO_MSGBOX_Warehouse", resourceCulture);
            }
        }
        public static string TO_NewProduct {
            get {
                return ResourceManager.GetString("TO_NewProduct", resourceCulture);
            }
        }
        public static string TO_NewTO {
            get {
                return ResourceManager.GetString("TO_NewTO", resourceCulture);
            }
        }
        public static string TO_NotActive {
            get {
                return ResourceManager.GetString("TO_NotActive", resourceCulture);
            }
        }
        public static string TO_Note {
            get {
                return ResourceManager.GetString("TO_Note", resourceCulture);
            }
        }
        public static string TO_OPEN {
            get {
                return ResourceManager.GetString("TO_OPEN", resourceCulture);
            }
        }
        public static string TO_Opened {
            get {
                return ResourceManager.GetString("TO_Opened", resourceCulture);
            }
        }
        public static string TO_OwnerName {
            get {
                return ResourceManager.GetString("TO_OwnerName", resourceCulture);
            }
        }
        public static string TO_Pieces {
            get {
                return ResourceManager.GetString("TO_Pieces", resourceCulture);
            }
        }
        public static string TO_PiecesLoweredDueToStocks {
            get {
                return ResourceManager.GetString("TO_PiecesLoweredDueToStocks", resourceCulture);
            }
        }
        public static string TO_PiecesSemicolon {
            get {
                return ResourceManager.GetString("TO_PiecesSemicolon", resourceCulture);
            }
        }
        public static string TO_Presents {
            get {
                return ResourceManager.GetString("TO_Presents", resourceCulture);
            }
        }
        public static string TO_Price {
            get {
                return ResourceManager.GetString("TO_Price", resourceCulture);
            }
        }
        public static string TO_PricesChanged {
            get {
                return ResourceManager.GetString("TO_PricesChanged", resourceCulture);
            }
        }
        public static string TO_PriceSemicolon {
            get {
                return ResourceManager.GetString("TO_PriceSemicolon", resourceCulture);
            }
        }
        public static string TO_Product_Description {
            get {
                return ResourceManager.GetString("TO_Product.Description", resourceCulture);
            }
        }
        public static string TO_Product_Idno1 {
            get {
                return ResourceManager.GetString("TO_Product.Idno1", resourceCulture);
            }
        }
        public static string TO_ProductMix {
            get {
                return ResourceManager.GetString("TO_ProductMix", resourceCulture);
            }
        }
        public static string TO_ProductName {
            get {
                return ResourceManager.GetString("TO_ProductName", resourceCulture);
            }
        }
        public static string TO_Products {
            get {
                return ResourceManager.GetString("TO_Products", resourceCulture);
            }
        }
        public static string TO_SequenceNumberString {
            get {
                return ResourceManager.GetString("TO_SequenceNumberString", resourceCulture);
            }
        }
        public static string TO_State {
            get {
                return ResourceManager.GetString("TO_State", resourceCulture);
            }
        }
        public static string TO_Stock {
            get {
                return ResourceManager.GetString("TO_Stock", resourceCulture);
            }
        }
        public static string TO_StockBackup {
            get {
                return ResourceManager.GetString("TO_StockBackup", resourceCulture);
            }
        }
        public static string TO_SubSum {
            get {
                return ResourceManager.GetString("TO_SubSum", resourceCulture);
            }
        }
        public static string TO_SubType {
            get {
                return ResourceManager.GetString("TO_SubType", resourceCulture);
            }
        }
        public static string TO_SUM_DISCOUNT {
            get {
                return ResourceManager.GetString("TO_SUM_DISCOUNT", resourceCulture);
            }
        }
        public static string TO_SUM_PRESENT {
            get {
                return ResourceManager.GetString("TO_SUM_PRESENT", resourceCulture);
            }
        }
        public static string TO_SUM_PRODUCT {
            get {
                return ResourceManager.GetString("TO_SUM_PRODUCT", resourceCulture);
            }
        }
        public static string TO_sumHeader {
            get {
                return ResourceManager.GetString("TO_sumHeader", resourceCulture);
            }
        }
        public static string TO_tab_basic {
            get {
                return ResourceManager.GetString("TO_tab_basic", resourceCulture);
            }
        }
        public static string TO_tab_conditions {
            get {
                return ResourceManager.GetString("TO_tab_conditions", resourceCulture);
            }
        }
        public static string TO_tab_extended {
            get {
                return ResourceManager.GetString("TO_tab_extended", resourceCulture);
            }
        }
        public static string TO_TemplValidityIsOver {
            get {
                return ResourceManager.GetString("TO_TemplValidityIsOver", resourceCulture);
            }
        }
        public static string TO_TopProduct {
            get {
                return ResourceManager.GetString("TO_TopProduct", resourceCulture);
            }
        }
        public static string TO_TOTAL_DISCOUNT {
            get {
                return ResourceManager.GetString("TO_TOTAL_DISCOUNT", resourceCulture);
            }
        }
        public static string TO_TOTAL_NETTO {
            get {
                return ResourceManager.GetString("TO_TOTAL_NETTO", resourceCulture);
            }
        }
        public static string TO_TOTemplateName {
            get {
                return ResourceManager.GetString("TO_TOTemplateName", resourceCulture);
            }
        }
        public static string TO_typeHeader {
            get {
                return ResourceManager.GetString("TO_typeHeader", resourceCulture);
            }
        }
        public static string TO_Validation_Errors {
            get {
                return ResourceManager.GetString("TO_Validation_Errors", resourceCulture);
            }
        }
        public static string TO_Warning {
            get {
                return ResourceManager.GetString("TO_Warning", resourceCulture);
            }
        }
        public static string TO_WhOverFlow_Warning {
            get {
                return ResourceManager.GetString("TO_WhOverFlow_Warning", resourceCulture);
            }
        }
        public static string TOBEAPPROVED_APPROVED {
            get {
                return ResourceManager.GetString("TOBEAPPROVED_APPROVED", resourceCulture);
            }
        }
        public static string toolChartGrouping {
            get {
                return ResourceManager.GetString("toolChartGrouping", resourceCulture);
            }
        }
        public static string toolChartGroupingBrands {
            get {
                return ResourceManager.GetString("toolChartGroupingBrands", resourceCulture);
            }
        }
        public static string toolChartGroupingProducts {
            get {
                return ResourceManager.GetString("toolChartGroupingProducts", resourceCulture);
            }
        }
        public static string toolChartType {
            get {
                return ResourceManager.GetString("toolChartType", resourceCulture);
            }
        }
        public static string toolChartValues {
            get {
                return ResourceManager.GetString("toolChartValues", resourceCulture);
            }
        }
        public static string toolChartValuesCount {
            get {
                return ResourceManager.GetString("toolChartValuesCount", resourceCulture);
            }
        }
        public static string toolChartValuesPrice {
            get {
                return ResourceManager.GetString("toolChartValuesPrice", resourceCulture);
            }
        }
        public static string toolChartView {
            get {
                return ResourceManager.GetString("toolChartView", resourceCulture);
            }
        }
        public static string toolConstants {
            get {
                return ResourceManager.GetString("toolConstants", resourceCulture);
            }
        }
        public static string toolExcelExport {
            get {
                return ResourceManager.GetString("toolExcelExport", resourceCulture);
            }
        }
        public static string toolGridView {
            get {
                return ResourceManager.GetString("toolGridView", resourceCulture);
            }
        }
        public static string toolGrouping {
            get {
                return ResourceManager.GetString("toolGrouping", resourceCulture);
            }
        }
        public static string toolHoldShiftForMultiSort {
            get {
                return ResourceManager.GetString("toolHoldShiftForMultiSort", resourceCulture);
            }
        }
        public static string toolLegend {
            get {
                return ResourceManager.GetString("toolLegend", resourceCulture);
            }
        }
        public static string toolPharmapaExport {
            get {
                return ResourceManager.GetString("toolPharmapaExport", resourceCulture);
            }
        }
        public static string toolPrint {
            get {
                return ResourceManager.GetString("toolPrint", resourceCulture);
            }
        }
        public static string toolPrintPreview {
            get {
                return ResourceManager.GetString("toolPrintPreview", resourceCulture);
            }
        }
        public static string toolSave {
            get {
                return ResourceManager.GetString("toolSave", resourceCulture);
            }
        }
        public static string toolSaveImage {
            get {
                return ResourceManager.GetString("toolSaveImage", resourceCulture);
            }
        }
        public static string toolSaveToBitmap {
            get {
                return ResourceManager.GetString("toolSaveToBitmap", resourceCulture);
            }
        }
        public static string toolShowDetail {
            get {
                return ResourceManager.GetString("toolShowDetail", resourceCulture);
            }
        }
        public static string toolShowDynFields {
            get {
                return ResourceManager.GetString("toolShowDynFields", resourceCulture);
            }
        }
        public static string ToolTip_AddNewInstitution {
            get {
                return ResourceManager.GetString("ToolTip_AddNewInstitution", resourceCulture);
            }
        }
        public static string ToolTip_AddNewPerson {
            get {
                return ResourceManager.GetString("ToolTip_AddNewPerson", resourceCulture);
            }
        }
        public static string ToolTip_AddWorkplace {
            get {
                return ResourceManager.GetString("ToolTip_AddWorkplace", resourceCulture);
            }
        }
        public static string ToolTip_ModifyInstitution {
            get {
                return ResourceManager.GetString("ToolTip_ModifyInstitution", resourceCulture);
            }
        }
        public static string ToolTip_ModifyPerson {
            get {
                return ResourceManager.GetString("ToolTip_ModifyPerson", resourceCulture);
            }
        }
        public static string ToolTip_NewPersNewInst {
            get {
                return ResourceManager.GetString("ToolTip_NewPersNewInst", resourceCulture);
            }
        }
        public static string TooMuchLoginAttempts_frmCaption {
            get {
                return ResourceManager.GetString("TooMuchLoginAttempts_frmCaption", resourceCulture);
            }
        }
        public static string TOPCL_INSTITUTION_COUNT {
            get {
                return ResourceManager.GetString("TOPCL_INSTITUTION_COUNT", resourceCulture);
            }
        }
        public static string TOPCL_PERSON_COUNT {
            get {
                return ResourceManager.GetString("TOPCL_PERSON_COUNT", resourceCulture);
            }
        }
        public static string TOSum_AverageDisc {
            get {
                return ResourceManager.GetString("TOSum_AverageDisc", resourceCulture);
            }
        }
        public static string TOSum_Brutto {
            get {
                return ResourceManager.GetString("TOSum_Brutto", resourceCulture);
            }
        }
        public static string TOSum_Brutto_compens {
            get {
                return ResourceManager.GetString("TOSum_Brutto_compens", resourceCulture);
            }
        }
        public static string TOSum_BruttoPresents {
            get {
                return ResourceManager.GetString("TOSum_BruttoPresents", resourceCulture);
            }
        }
        public static string TOSum_Compensation {
            get {
                return ResourceManager.GetString("TOSum_Compensation", resourceCulture);
            }
        }
        public static string TOSum_Diference {
            get {
                return ResourceManager.GetString("TOSum_Diference", resourceCulture);
            }
        }
        public static string TOSum_Factural {
            get {
                return ResourceManager.GetString("TOSum_Factural", resourceCulture);
            }
        }
        public static string TOSum_Pieces {
            get {
                return ResourceManager.GetString("TOSum_Pieces", resourceCulture);
            }
        }
        public static string TOSum_TotalDiscount {
            get {
                return ResourceManager.GetString("TOSum_TotalDiscount", resourceCulture);
            }
        }
        public static string TOSum_TotalNetProfit {
            get {
                return ResourceManager.GetString("TOSum_TotalNetProfit", resourceCulture);
            }
        }
        public static string trackingCloseDate {
            get {
                return ResourceManager.GetString("trackingCloseDate", resourceCulture);
            }
        }
        public static string TrackingPeriodStatusCompleted {
            get {
                return ResourceManager.GetString("TrackingPeriodStatusCompleted", resourceCulture);
            }
        }
        public static string TrackingPeriodStatusOpen {
            get {
                return ResourceManager.GetString("TrackingPeriodStatusOpen", resourceCulture);
            }
        }
        public static string TrackingPeriodStatusReviewed {
            get {
                return ResourceManager.GetString("TrackingPeriodStatusReviewed", resourceCulture);
            }
        }
        public static string TrackingPeriodStatusUnknown {
            get {
                return ResourceManager.GetString("TrackingPeriodStatusUnknown", resourceCulture);
            }
        }
        public static string TransferOrders {
            get {
                return ResourceManager.GetString("TransferOrders", resourceCulture);
            }
        }
        public static string TreeSelectorFRM_Caption {
            get {
                return ResourceManager.GetString("TreeSelectorFRM_Caption", resourceCulture);
            }
        }
        public static string TrialState_B {
            get {
                return ResourceManager.GetString("TrialState_B", resourceCulture);
            }
        }
        public static string TrialState_F {
            get {
                return ResourceManager.GetString("TrialState_F", resourceCulture);
            }
        }
        public static string TrialState_N {
            get {
                return ResourceManager.GetString("TrialState_N", resourceCulture);
            }
        }
        public static string TrialState_S {
            get {
                return ResourceManager.GetString("TrialState_S", resourceCulture);
            }
        }
        public static string ttInvDate {
            get {
                return ResourceManager.GetString("ttInvDate", resourceCulture);
            }
        }
        public static string ttInvNo {
            get {
                return ResourceManager.GetString("ttInvNo", resourceCulture);
            }
        }
        public static string ttSupplierNo {
            get {
                return ResourceManager.GetString("ttSupplierNo", resourceCulture);
            }
        }
        public static string txtAccountLockedOut {
            get {
                return ResourceManager.GetString("txtAccountLockedOut", resourceCulture);
            }
        }
        public static string txtAccountNo {
            get {
                return ResourceManager.GetString("txtAccountNo", resourceCulture);
            }
        }
        public static string txtActivityNote {
            get {
                return ResourceManager.GetString("txtActivityNote", resourceCulture);
            }
        }
        public static string txtAddress {
            get {
                return ResourceManager.GetString("txtAddress", resourceCulture);
            }
        }
        public static string txtAfterFiltration {
            get {
                return ResourceManager.GetString("txtAfterFiltration", resourceCulture);
            }
        }
        public static string txtAfterGrouping {
            get {
                return ResourceManager.GetString("txtAfterGrouping", resourceCulture);
            }
        }
        public static string txtAllRepresentatives {
            get {
                return ResourceManager.GetString("txtAllRepresentatives", resourceCulture);
            }
        }
        public static string txtAmount {
            get {
                return ResourceManager.GetString("txtAmount", resourceCulture);
            }
        }
        public static string txtAppointments {
            get {
                return ResourceManager.GetString("txtAppointments", resourceCulture);
            }
        }
        public static string txtBrand {
            get {
                return ResourceManager.GetString("txtBrand", resourceCulture);
            }
        }
        public static string txtBrandsNull {
            get {
                return ResourceManager.GetString("txtBrandsNull", resourceCulture);
            }
        }
        public static string txtCanBeClosed {
            get {
                return ResourceManager.GetString("txtCanBeClosed", resourceCulture);
            }
        }
        public static string txtCannotLogAsNotSuperuser {
            get {
                return ResourceManager.GetString("txtCannotLogAsNotSuperuser", resourceCulture);
            }
        }
        public static string txtCarLicenceNumber {
            get {
                return ResourceManager.GetString("txtCarLicenceNumber", resourceCulture);
            }
        }
        public static string txtCatchment {
            get {
                return ResourceManager.GetString("txtCatchment", resourceCulture);
            }
        }
        public static string txtCBCLine1 {
            get {
                return ResourceManager.GetString("txtCBCLine1", resourceCulture);
            }
        }
        public static string txtCBCLine10 {
            get {
                return ResourceManager.GetString("txtCBCLine10", resourceCulture);
            }
        }
        public static string txtCBCLine2 {
            get {
                return ResourceManager.GetString("txtCBCLine2", resourceCulture);
            }
        }
        public static string txtCBCLine3 {
            get {
                return ResourceManager.GetString("txtCBCLine3", resourceCulture);
            }
        }
        public static string txtCBCLine4 {
            get {
                return ResourceManager.GetString("txtCBCLine4", resourceCulture);
            }
        }
        public static string txtCBCLine5 {
            get {
                return ResourceManager.GetString("txtCBCLine5", resourceCulture);
            }
        }
        public static string txtCBCLine6 {
            get {
                return ResourceManager.GetString("txtCBCLine6", resourceCulture);
            }
        }
        public static string txtCBCLine7 {
            get {
                return ResourceManager.GetString("txtCBCLine7", resourceCulture);
            }
        }
        public static string txtCBCLine8 {
            get {
                return ResourceManager.GetString("txtCBCLine8", resourceCulture);
            }
        }
        public static string txtCBCLine9 {
            get {
                return ResourceManager.GetString("txtCBCLine9", resourceCulture);
            }
        }
        public static string txtChain {
            get {
                return ResourceManager.GetString("txtChain", resourceCulture);
            }
        }
        public static string txtChangePassword {
            get {
                return ResourceManager.GetString("txtChangePassword", resourceCulture);
            }
        }
        public static string txtChangesFound {
            get {
                return ResourceManager.GetString("txtChangesFound", resourceCulture);
            }
        }
        public static string txtChooseOrgUnit {
            get {
                return ResourceManager.GetString("txtChooseOrgUnit", resourceCulture);
            }
        }
        public static string txtCity {
            get {
                return ResourceManager.GetString("txtCity", resourceCulture);
            }
        }
        public static string txtClearAll {
            get {
                return ResourceManager.GetString("txtClearAll", resourceCulture);
            }
        }
        public static string txtCloseDescr {
            get {
                return ResourceManager.GetString("txtCloseDescr", resourceCulture);
            }
        }
        public static string txtConfigurationError {
            get {
                return ResourceManager.GetString("txtConfigurationError", resourceCulture);
            }
        }
        public static string txtConfirmData {
            get {
                return ResourceManager.GetString("txtConfirmData", resourceCulture);
            }
        }
        public static string txtContactReport {
            get {
                return ResourceManager.GetString("txtContactReport", resourceCulture);
            }
        }
        public static string txtContactReportNote {
            get {
                return ResourceManager.GetString("txtContactReportNote", resourceCulture);
            }
        }
        public static string txtCooperative {
            get {
                return ResourceManager.GetString("txtCooperative", resourceCulture);
            }
        }
        public static string txtCostCenter {
            get {
                return ResourceManager.GetString("txtCostCenter", resourceCulture);
            }
        }
        public static string txtCostCenterNumber {
            get {
                return ResourceManager.GetString("txtCostCenterNumber", resourceCulture);
            }
        }
        public static string txtCounDownText {
            get {
                return ResourceManager.GetString("txtCounDownText", resourceCulture);
            }
        }
        public static string txtCount {
            get {
                return ResourceManager.GetString("txtCount", resourceCulture);
            }
        }
        public static string txtCoverage {
            get {
                return ResourceManager.GetString("txtCoverage", resourceCulture);
            }
        }
        public static string txtCreatedTime {
            get {
                return ResourceManager.GetString("txtCreatedTime", resourceCulture);
            }
        }
        public static string txtCredCardNumber {
            get {
                return ResourceManager.GetString("txtCredCardNumber", resourceCulture);
            }
        }
        public static string txtCycle {
            get {
                return ResourceManager.GetString("txtCycle", resourceCulture);
            }
        }
        public static string txtDate {
            get {
                return ResourceManager.GetString("txtDate", resourceCulture);
            }
        }
        public static string txtDeployData {
            get {
                return ResourceManager.GetString("txtDeployData", resourceCulture);
            }
        }
        public static string txtDeployPackageDetail {
            get {
                return ResourceManager.GetString("txtDeployPackageDetail", resourceCulture);
            }
        }
        public static string txtDepth {
            get {
                return ResourceManager.GetString("txtDepth", resourceCulture);
            }
        }
        public static string txtDescription {
            get {
                return ResourceManager.GetString("txtDescription", resourceCulture);
            }
        }
        public static string txtDiscount {
            get {
                return ResourceManager.GetString("txtDiscount", resourceCulture);
            }
        }
        public static string txtDistInstChain {
            get {
                return ResourceManager.GetString("txtDistInstChain", resourceCulture);
            }
        }
        public static string txtDistributor {
            get {
                return ResourceManager.GetString("txtDistributor", resourceCulture);
            }
        }
        public static string txtDistrict {
            get {
                return ResourceManager.GetString("txtDistrict", resourceCulture);
            }
        }
        public static string txtDownFileName {
            get {
                return ResourceManager.GetString("txtDownFileName", resourceCulture);
            }
        }
        public static string txtDownloadData {
            get {
                return ResourceManager.GetString("txtDownloadData", resourceCulture);
            }
        }
        public static string txtDownloadNewVersionFiles {
            get {
                return ResourceManager.GetString("txtDownloadNewVersionFiles", resourceCulture);
            }
        }
        public static string txtDownloadPackages {
            get {
                return ResourceManager.GetString("txtDownloadPackages", resourceCulture);
            }
        }
        public static string txtDownloadPartsOf {
            get {
                return ResourceManager.GetString("txtDownloadPartsOf", resourceCulture);
            }
        }
        public static string txtDownloadSales {
            get {
                return ResourceManager.GetString("txtDownloadSales", resourceCulture);
            }
        }
        public static string txtDownloadSalesDataFiles {
            get {
                return ResourceManager.GetString("txtDownloadSalesDataFiles", resourceCulture);
            }
        }
        public static string txtDownLogin {
            get {
                return ResourceManager.GetString("txtDownLogin", resourceCulture);
            }
        }
        public static string txtDownLogout {
            get {
                return ResourceManager.GetString("txtDownLogout", resourceCulture);
            }
        }
    }
}
