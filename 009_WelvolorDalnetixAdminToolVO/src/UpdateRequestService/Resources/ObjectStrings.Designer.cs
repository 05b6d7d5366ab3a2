#pragma warning disable 1591

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Resources {
    using System;
    
    
    /// <summary>
    ///   Třída prostředku se silnými typy, pro případné vyhledávání v místním prostředku atd.
    /// </summary>
    // Tato třída byla automaticky vygenerována ve třídě StronglyTypedResourceBuilder
    // Utilita třídy generování pomocí programu ResGen nebo sady Visual Studia.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a znovu spusťte ResGen
    // s možností /str, nebo znovu sestavte projekt sady VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ObjectStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ObjectStrings() {
        }
        
        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager, kterou používá tato třída.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService.Resources.ObjectStrings", typeof(ObjectStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledávání prostředků ve spojení s touto třídou prostředku se silnými typy.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Account number.
        /// </summary>
        public static string AccountNumber {
            get {
                return ResourceManager.GetString("AccountNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Add Date.
        /// </summary>
        public static string AddDate {
            get {
                return ResourceManager.GetString("AddDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Address.
        /// </summary>
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Assignment.
        /// </summary>
        public static string Assignment {
            get {
                return ResourceManager.GetString("Assignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Bank code.
        /// </summary>
        public static string BankCode {
            get {
                return ResourceManager.GetString("BankCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Brutto Price.
        /// </summary>
        public static string BruttoPrice {
            get {
                return ResourceManager.GetString("BruttoPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Brutto sum.
        /// </summary>
        public static string BudgetPlanBruttoSum {
            get {
                return ResourceManager.GetString("BudgetPlanBruttoSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Item name.
        /// </summary>
        public static string BudgetPlanItemName {
            get {
                return ResourceManager.GetString("BudgetPlanItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Netto sum.
        /// </summary>
        public static string BudgetPlanNettoSum {
            get {
                return ResourceManager.GetString("BudgetPlanNettoSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Status.
        /// </summary>
        public static string BudgetPlanStatus {
            get {
                return ResourceManager.GetString("BudgetPlanStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Type.
        /// </summary>
        public static string BudgetPlanType {
            get {
                return ResourceManager.GetString("BudgetPlanType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Calls Time.
        /// </summary>
        public static string CallsTime {
            get {
                return ResourceManager.GetString("CallsTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Calls Volume.
        /// </summary>
        public static string CallsVolume {
            get {
                return ResourceManager.GetString("CallsVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Card.
        /// </summary>
        public static string Card {
            get {
                return ResourceManager.GetString("Card", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Car license.
        /// </summary>
        public static string CarLicense {
            get {
                return ResourceManager.GetString("CarLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Change Date.
        /// </summary>
        public static string ChangeDate {
            get {
                return ResourceManager.GetString("ChangeDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný City.
        /// </summary>
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Clone for other period.
        /// </summary>
        public static string CloneToOthePeriod {
            get {
                return ResourceManager.GetString("CloneToOthePeriod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Entry amount.
        /// </summary>
        public static string CoEntryAmount {
            get {
                return ResourceManager.GetString("CoEntryAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Entry number.
        /// </summary>
        public static string CoEntryNo {
            get {
                return ResourceManager.GetString("CoEntryNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Comment.
        /// </summary>
        public static string Comment {
            get {
                return ResourceManager.GetString("Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Contract State.
        /// </summary>
        public static string ContractState {
            get {
                return ResourceManager.GetString("ContractState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Contract Type.
        /// </summary>
        public static string ContractType {
            get {
                return ResourceManager.GetString("ContractType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Contract Number.
        /// </summary>
        public static string ContrNum {
            get {
                return ResourceManager.GetString("ContrNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Cost center.
        /// </summary>
        public static string CostCenter {
            get {
                return ResourceManager.GetString("CostCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Cost center account.
        /// </summary>
        public static string CostCenterAccount {
            get {
                return ResourceManager.GetString("CostCenterAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Cost center other.
        /// </summary>
        public static string CostCenterOther {
            get {
                return ResourceManager.GetString("CostCenterOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Cost center personal.
        /// </summary>
        public static string CostCenterPersonal {
            get {
                return ResourceManager.GetString("CostCenterPersonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Cost center product.
        /// </summary>
        public static string CostCenterProduct {
            get {
                return ResourceManager.GetString("CostCenterProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Count.
        /// </summary>
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Currency.
        /// </summary>
        public static string Currency {
            get {
                return ResourceManager.GetString("Currency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Data count.
        /// </summary>
        public static string DataCount {
            get {
                return ResourceManager.GetString("DataCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Data volume.
        /// </summary>
        public static string DataVolume {
            get {
                return ResourceManager.GetString("DataVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Date.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Discount.
        /// </summary>
        public static string Discount {
            get {
                return ResourceManager.GetString("Discount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný District.
        /// </summary>
        public static string District {
            get {
                return ResourceManager.GetString("District", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Document name.
        /// </summary>
        public static string DocumentName {
            get {
                return ResourceManager.GetString("DocumentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Driver.
        /// </summary>
        public static string Driver {
            get {
                return ResourceManager.GetString("Driver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Driver name.
        /// </summary>
        public static string DriverName {
            get {
                return ResourceManager.GetString("DriverName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Evidence No.
        /// </summary>
        public static string EvidenceNo {
            get {
                return ResourceManager.GetString("EvidenceNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný File Name.
        /// </summary>
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný First Name.
        /// </summary>
        public static string FirstName {
            get {
                return ResourceManager.GetString("FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Gas station.
        /// </summary>
        public static string GasStation {
            get {
                return ResourceManager.GetString("GasStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Goods.
        /// </summary>
        public static string Goods {
            get {
                return ResourceManager.GetString("Goods", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Goods type.
        /// </summary>
        public static string GoodsType {
            get {
                return ResourceManager.GetString("GoodsType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Goods type.
        /// </summary>
        public static string GoodsTypeName {
            get {
                return ResourceManager.GetString("GoodsTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Group.
        /// </summary>
        public static string GroupName {
            get {
                return ResourceManager.GetString("GroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Employees.
        /// </summary>
        public static string Headcount {
            get {
                return ResourceManager.GetString("Headcount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Classification of employees.
        /// </summary>
        public static string HeadcountGroup {
            get {
                return ResourceManager.GetString("HeadcountGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Classification of employees key.
        /// </summary>
        public static string HeadcountGroupKey {
            get {
                return ResourceManager.GetString("HeadcountGroupKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Classification of employees name.
        /// </summary>
        public static string HeadcountGroupName {
            get {
                return ResourceManager.GetString("HeadcountGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Headcount name.
        /// </summary>
        public static string HeadcountName {
            get {
                return ResourceManager.GetString("HeadcountName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný IBAN.
        /// </summary>
        public static string IBAN {
            get {
                return ResourceManager.GetString("IBAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný ID.
        /// </summary>
        public static string ICO {
            get {
                return ResourceManager.GetString("ICO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Import Status.
        /// </summary>
        public static string ImportStatus {
            get {
                return ResourceManager.GetString("ImportStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Institution.
        /// </summary>
        public static string Institution {
            get {
                return ResourceManager.GetString("Institution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Institution name.
        /// </summary>
        public static string InstitutionName {
            get {
                return ResourceManager.GetString("InstitutionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Institution type.
        /// </summary>
        public static string InstitutionType {
            get {
                return ResourceManager.GetString("InstitutionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Institution Unit.
        /// </summary>
        public static string InstitutionUnitName {
            get {
                return ResourceManager.GetString("InstitutionUnitName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Invalid format of email.
        /// </summary>
        public static string InvalidEmail {
            get {
                return ResourceManager.GetString("InvalidEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný InventoryGroup.
        /// </summary>
        public static string InventoryGroup {
            get {
                return ResourceManager.GetString("InventoryGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný State.
        /// </summary>
        public static string InventoryState {
            get {
                return ResourceManager.GetString("InventoryState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Subject type.
        /// </summary>
        public static string InventoryType {
            get {
                return ResourceManager.GetString("InventoryType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Invoice number.
        /// </summary>
        public static string InvoiceNo {
            get {
                return ResourceManager.GetString("InvoiceNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Key.
        /// </summary>
        public static string Key {
            get {
                return ResourceManager.GetString("Key", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Last Name.
        /// </summary>
        public static string LastName {
            get {
                return ResourceManager.GetString("LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Limits.
        /// </summary>
        public static string Limits {
            get {
                return ResourceManager.GetString("Limits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný VO1VEY25J3MHJWTCMGU3MDRLMZ2DS000089B.
        /// </summary>
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Locality name.
        /// </summary>
        public static string LocationName {
            get {
                return ResourceManager.GetString("LocationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Locality type.
        /// </summary>
        public static string LocationType {
            get {
                return ResourceManager.GetString("LocationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný MMS count.
        /// </summary>
        public static string MmsCount {
            get {
                return ResourceManager.GetString("MmsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný MMS volume.
        /// </summary>
        public static string MmsVolume {
            get {
                return ResourceManager.GetString("MmsVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Netto Price.
        /// </summary>
        public static string NettoPrice {
            get {
                return ResourceManager.GetString("NettoPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Note.
        /// </summary>
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Phone number.
        /// </summary>
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Organization unit.
        /// </summary>
        public static string OrgUnitName {
            get {
                return ResourceManager.GetString("OrgUnitName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Over the limit.
        /// </summary>
        public static string OverTheLimit {
            get {
                return ResourceManager.GetString("OverTheLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Time period.
        /// </summary>
        public static string Period {
            get {
                return ResourceManager.GetString("Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Formal arrangment.
        /// </summary>
        public static string PeriodType {
            get {
                return ResourceManager.GetString("PeriodType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Person.
        /// </summary>
        public static string Person {
            get {
                return ResourceManager.GetString("Person", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Person type.
        /// </summary>
        public static string PersonType {
            get {
                return ResourceManager.GetString("PersonType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Phone Number.
        /// </summary>
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Phone tarif limit volume.
        /// </summary>
        public static string PhoneTarifLimitVolume {
            get {
                return ResourceManager.GetString("PhoneTarifLimitVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Phone tarif type.
        /// </summary>
        public static string PhoneTarifType {
            get {
                return ResourceManager.GetString("PhoneTarifType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Position.
        /// </summary>
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Printing note.
        /// </summary>
        public static string PrintNote {
            get {
                return ResourceManager.GetString("PrintNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Product.
        /// </summary>
        public static string Product {
            get {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Product group.
        /// </summary>
        public static string ProductGroup {
            get {
                return ResourceManager.GetString("ProductGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný RC.
        /// </summary>
        public static string RC {
            get {
                return ResourceManager.GetString("RC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Register Date.
        /// </summary>
        public static string RegisterDate {
            get {
                return ResourceManager.GetString("RegisterDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný This property is required.
        /// </summary>
        public static string RequiredProperty {
            get {
                return ResourceManager.GetString("RequiredProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Reg. number.
        /// </summary>
        public static string RGNumber {
            get {
                return ResourceManager.GetString("RGNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Roaming volume.
        /// </summary>
        public static string RoamingVolume {
            get {
                return ResourceManager.GetString("RoamingVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Search by Rozpočty.
        /// </summary>
        public static string SearchByBudgets {
            get {
                return ResourceManager.GetString("SearchByBudgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Serial number.
        /// </summary>
        public static string SerialNo {
            get {
                return ResourceManager.GetString("SerialNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný IME.
        /// </summary>
        public static string SerialNo2 {
            get {
                return ResourceManager.GetString("SerialNo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Signature Date.
        /// </summary>
        public static string SignatureDate {
            get {
                return ResourceManager.GetString("SignatureDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný SMS count.
        /// </summary>
        public static string SmsCount {
            get {
                return ResourceManager.GetString("SmsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný SMS volume.
        /// </summary>
        public static string SmsVolume {
            get {
                return ResourceManager.GetString("SmsVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Title 1.
        /// </summary>
        public static string Specialization1 {
            get {
                return ResourceManager.GetString("Specialization1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Specific symbol.
        /// </summary>
        public static string SpecSymbol {
            get {
                return ResourceManager.GetString("SpecSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Status.
        /// </summary>
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Street.
        /// </summary>
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Dodavatel.
        /// </summary>
        public static string Supplier {
            get {
                return ResourceManager.GetString("Supplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Total volume.
        /// </summary>
        public static string TotalVolume {
            get {
                return ResourceManager.GetString("TotalVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Unit pack.
        /// </summary>
        public static string UnitPack {
            get {
                return ResourceManager.GetString("UnitPack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Unregister Date.
        /// </summary>
        public static string UnregisterDate {
            get {
                return ResourceManager.GetString("UnregisterDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný User note.
        /// </summary>
        public static string UserNote {
            get {
                return ResourceManager.GetString("UserNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Password.
        /// </summary>
        public static string UserPassword {
            get {
                return ResourceManager.GetString("UserPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Entered Length Is Greater Than Maximum: {0}.
        /// </summary>
        public static string ValidErrorMaxLenght {
            get {
                return ResourceManager.GetString("ValidErrorMaxLenght", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný {0} Can’t Be Empty.
        /// </summary>
        public static string ValidErrorRequired {
            get {
                return ResourceManager.GetString("ValidErrorRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Valid From.
        /// </summary>
        public static string ValidFrom {
            get {
                return ResourceManager.GetString("ValidFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Valid To.
        /// </summary>
        public static string ValidTo {
            get {
                return ResourceManager.GetString("ValidTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Variable symbol.
        /// </summary>
        public static string VarSymbol {
            get {
                return ResourceManager.GetString("VarSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný DIC.
        /// </summary>
        public static string VAT {
            get {
                return ResourceManager.GetString("VAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Version.
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný VIN.
        /// </summary>
        public static string VIN {
            get {
                return ResourceManager.GetString("VIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný Volume.
        /// </summary>
        public static string Volume {
            get {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá místní řetězec  podobný ZIP code.
        /// </summary>
        public static string Zip {
            get {
                return ResourceManager.GetString("Zip", resourceCulture);
            }
        }
    }
}
