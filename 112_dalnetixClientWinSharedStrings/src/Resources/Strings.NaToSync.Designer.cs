namespace dalnetix.Client.Win.SharedStrings.Resources {
    using System;
    
    
    /// <summary>
    ///   Třída prostředku se silnými typy pro vyhledávání lokalizovaných řetězců atd.
    /// </summary>
    // Tato třída byla automaticky vygenerována programem StronglyTypedResourceBuilder
    // pomocí nástroje, jako je ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a znovu spusťte nástroj ResGen
    // s parametrem /str, nebo znovu vytvořte projekt VS.
    public partial class Strings {

        /// <summary>
        ///   Hledá místní řetězec podobný Edit final states.
        /// </summary>
        public static string naContRepFinishStatesCmd {
            get {
                return ResourceManager.GetString("naContRepFinishStatesCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Edit planned activities.
        /// </summary>
        public static string naEntActCap {
            get {
                return ResourceManager.GetString("naEntActCap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Edit planned activities.
        /// </summary>
        public static string naEntActCmd {
            get {
                return ResourceManager.GetString("naEntActCmd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Unable to create plan within future months.
        /// </summary>
        public static string naFuture {
            get {
                return ResourceManager.GetString("naFuture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Selected representative is out of your scope.
        /// </summary>
        public static string naMultiOutOfScope {
            get {
                return ResourceManager.GetString("naMultiOutOfScope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Log in the the server.
        /// </summary>
        public static string NetworkCredential_frmCaption {
            get {
                return ResourceManager.GetString("NetworkCredential_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný No.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Selected representative does not have planned any activities in the month.
        /// </summary>
        public static string noActivityForTransfer {
            get {
                return ResourceManager.GetString("noActivityForTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný No area found.
        /// </summary>
        public static string noAreaFound {
            get {
                return ResourceManager.GetString("noAreaFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný No brand selected.
        /// </summary>
        public static string noBrandsSelected {
            get {
                return ResourceManager.GetString("noBrandsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Institutions.
        /// </summary>
        public static string nodeInsts {
            get {
                return ResourceManager.GetString("nodeInsts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Loading...
        /// </summary>
        public static string nodeLoading {
            get {
                return ResourceManager.GetString("nodeLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Persons.
        /// </summary>
        public static string nodePers {
            get {
                return ResourceManager.GetString("nodePers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Representatives.
        /// </summary>
        public static string nodeReps {
            get {
                return ResourceManager.GetString("nodeReps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný No new messages.
        /// </summary>
        public static string NoNotification {
            get {
                return ResourceManager.GetString("NoNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Admin rights not granted on the database!.
        /// </summary>
        public static string NotADatabaseOwner_frmCaption {
            get {
                return ResourceManager.GetString("NotADatabaseOwner_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Admin rights not granted on the database!.
        /// </summary>
        public static string NotADatabaseOwnerButSuperUser_frmCaption {
            get {
                return ResourceManager.GetString("NotADatabaseOwnerButSuperUser_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Note.
        /// </summary>
        public static string NoteEditorFRM {
            get {
                return ResourceManager.GetString("NoteEditorFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný This feature does not store passwords for credential confirmation. You will be asked to enter your password each time you sign in..
        /// </summary>
        public static string NoteInceptionDoesNotStoreCertificatePasswords {
            get {
                return ResourceManager.GetString("NoteInceptionDoesNotStoreCertificatePasswords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Nothing to export..
        /// </summary>
        public static string Nothing_To_Export {
            get {
                return ResourceManager.GetString("Nothing_To_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný You are trying to add a double visit to the same cycle. 
        ///Save anyway?.
        /// </summary>
        public static string Notification_DoubleVisit {
            get {
                return ResourceManager.GetString("Notification_DoubleVisit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný : New messages: {0} of {1}.
        /// </summary>
        public static string NotificationXofY {
            get {
                return ResourceManager.GetString("NotificationXofY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný NULL.
        /// </summary>
        public static string NULL_CONCEPT {
            get {
                return ResourceManager.GetString("NULL_CONCEPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Novinka.
        /// </summary>
        public static string OneNotification {
            get {
                return ResourceManager.GetString("OneNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Half a month.
        /// </summary>
        public static string optHalfMonth {
            get {
                return ResourceManager.GetString("optHalfMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Month.
        /// </summary>
        public static string optMonth {
            get {
                return ResourceManager.GetString("optMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Quarter.
        /// </summary>
        public static string optQuarter {
            get {
                return ResourceManager.GetString("optQuarter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Range.
        /// </summary>
        public static string optRange {
            get {
                return ResourceManager.GetString("optRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Area.
        /// </summary>
        public static string optregion {
            get {
                return ResourceManager.GetString("optregion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Representative.
        /// </summary>
        public static string optrep {
            get {
                return ResourceManager.GetString("optrep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný New institution.
        /// </summary>
        public static string optReqTypeNewInstitution {
            get {
                return ResourceManager.GetString("optReqTypeNewInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný New person.
        /// </summary>
        public static string optReqTypeNewPerson {
            get {
                return ResourceManager.GetString("optReqTypeNewPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný New workplace.
        /// </summary>
        public static string optReqTypeNewWp {
            get {
                return ResourceManager.GetString("optReqTypeNewWp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Update.
        /// </summary>
        public static string optReqTypeUpdate {
            get {
                return ResourceManager.GetString("optReqTypeUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Week.
        /// </summary>
        public static string optWeek {
            get {
                return ResourceManager.GetString("optWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný An exceptional edit blocked. Please ask administrator of target plans for unblocking...
        /// </summary>
        public static string OrderDiffersInTheseImportantFields {
            get {
                return ResourceManager.GetString("OrderDiffersInTheseImportantFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný An exceptional edit blocked. Please ask administrator of target plans for unblocking....
        /// </summary>
        public static string OrderNotFoundAtServer {
            get {
                return ResourceManager.GetString("OrderNotFoundAtServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Organization structure.
        /// </summary>
        public static string OrgStructure_frmCaption {
            get {
                return ResourceManager.GetString("OrgStructure_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Org. unit.
        /// </summary>
        public static string OrgUnit {
            get {
                return ResourceManager.GetString("OrgUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Advanced settings &gt;&gt;.
        /// </summary>
        public static string panAdvSettings {
            get {
                return ResourceManager.GetString("panAdvSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Basic.
        /// </summary>
        public static string panBasic {
            get {
                return ResourceManager.GetString("panBasic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Contact hours.
        /// </summary>
        public static string panContactHours {
            get {
                return ResourceManager.GetString("panContactHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Drop a field to group by its values.
        /// </summary>
        public static string PanelCollectionsAreaLabel {
            get {
                return ResourceManager.GetString("PanelCollectionsAreaLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Messages.
        /// </summary>
        public static string panMessages {
            get {
                return ResourceManager.GetString("panMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Search.
        /// </summary>
        public static string panSearch {
            get {
                return ResourceManager.GetString("panSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Target.
        /// </summary>
        public static string panTarget {
            get {
                return ResourceManager.GetString("panTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Visit.
        /// </summary>
        public static string panVisit {
            get {
                return ResourceManager.GetString("panVisit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Parish.
        /// </summary>
        public static string Parish {
            get {
                return ResourceManager.GetString("Parish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Your password expires in the next 3 days!.
        /// </summary>
        public static string PasswordExpirationWarning_frmCaption {
            get {
                return ResourceManager.GetString("PasswordExpirationWarning_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Your password expired!.
        /// </summary>
        public static string PasswordExpired_frmCaption {
            get {
                return ResourceManager.GetString("PasswordExpired_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný matching query results ({0})...
        /// </summary>
        public static string PersInstSelectorGridCount {
            get {
                return ResourceManager.GetString("PersInstSelectorGridCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný target count: {0}/{1}.
        /// </summary>
        public static string persInstTargetCount {
            get {
                return ResourceManager.GetString("persInstTargetCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný persons ({0})...
        /// </summary>
        public static string PERSON_COUNT {
            get {
                return ResourceManager.GetString("PERSON_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Personal No.
        /// </summary>
        public static string PersonalNo {
            get {
                return ResourceManager.GetString("PersonalNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Person update request.
        /// </summary>
        public static string PersonChangeRequest_frmCaption {
            get {
                return ResourceManager.GetString("PersonChangeRequest_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Person detail.
        /// </summary>
        public static string PersonDetail_frmCaption {
            get {
                return ResourceManager.GetString("PersonDetail_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Persons.
        /// </summary>
        public static string PersonSearch_frmCaption {
            get {
                return ResourceManager.GetString("PersonSearch_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Area manager.
        /// </summary>
        public static string PersonType_AREAMANAGER {
            get {
                return ResourceManager.GetString("PersonType_AREAMANAGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Assistant.
        /// </summary>
        public static string PersonType_ASSISTENT {
            get {
                return ResourceManager.GetString("PersonType_ASSISTENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný BUM.
        /// </summary>
        public static string PersonType_BUM {
            get {
                return ResourceManager.GetString("PersonType_BUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Call-centre.
        /// </summary>
        public static string PersonType_CALLCENTRUM {
            get {
                return ResourceManager.GetString("PersonType_CALLCENTRUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Country manager.
        /// </summary>
        public static string PersonType_COUNTRYMAN {
            get {
                return ResourceManager.GetString("PersonType_COUNTRYMAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Product manager.
        /// </summary>
        public static string PersonType_PRODUCTMANAGER {
            get {
                return ResourceManager.GetString("PersonType_PRODUCTMANAGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Representative.
        /// </summary>
        public static string PersonType_REPRESENTATIVE {
            get {
                return ResourceManager.GetString("PersonType_REPRESENTATIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Person.
        /// </summary>
        public static string PersonVO {
            get {
                return ResourceManager.GetString("PersonVO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Supplementary sales data export.
        /// </summary>
        public static string PharmapaExport_frmCaption {
            get {
                return ResourceManager.GetString("PharmapaExport_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Work.
        /// </summary>
        public static string PhoneWork1 {
            get {
                return ResourceManager.GetString("PhoneWork1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Pie.
        /// </summary>
        public static string PieChart {
            get {
                return ResourceManager.GetString("PieChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Event form.
        /// </summary>
        public static string PlanEvent_frmCaption {
            get {
                return ResourceManager.GetString("PlanEvent_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Event form.
        /// </summary>
        public static string PlanEventMulti_frmCaption {
            get {
                return ResourceManager.GetString("PlanEventMulti_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Add same activities,
        ///to selected persons and institutions..
        /// </summary>
        public static string PlanEventMulti_lblCaption {
            get {
                return ResourceManager.GetString("PlanEventMulti_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Event form.
        /// </summary>
        public static string PlanEventMultiDay_frmCaption {
            get {
                return ResourceManager.GetString("PlanEventMultiDay_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Add same activities,
        ///to selected persons and institutions,
        ///to a set range of week days..
        /// </summary>
        public static string PlanEventMultiDay_lblCaption {
            get {
                return ResourceManager.GetString("PlanEventMultiDay_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Event form.
        /// </summary>
        public static string PlanEventMultiDoubleVisit_frmCaption {
            get {
                return ResourceManager.GetString("PlanEventMultiDoubleVisit_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Add same doubled visits,
        ///to selected persons and institutions,
        ///to selected days..
        /// </summary>
        public static string PlanEventMultiDoubleVisit_lblCaption {
            get {
                return ResourceManager.GetString("PlanEventMultiDoubleVisit_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Plan is in read only mode..
        /// </summary>
        public static string planIsInReadOnly {
            get {
                return ResourceManager.GetString("planIsInReadOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný All Activities.
        /// </summary>
        public static string PLANNER_ACTIVITIES_ALL_LBL {
            get {
                return ResourceManager.GetString("PLANNER_ACTIVITIES_ALL_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Visits.
        /// </summary>
        public static string PLANNER_ACTIVITIES_VISIT_LBL {
            get {
                return ResourceManager.GetString("PLANNER_ACTIVITIES_VISIT_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Planner.
        /// </summary>
        public static string Planner_frmCaption {
            get {
                return ResourceManager.GetString("Planner_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Reporting and approving sequence must be followed for plans up to {0}
        /// </summary>
        public static string PLANNER_LAST_CLOSED_DAY_PLURAL_LBL {
            get {
                return ResourceManager.GetString("PLANNER_LAST_CLOSED_DAY_PLURAL_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Reporting and approving sequence must be followed for plan up to {0}.
        /// </summary>
        public static string PLANNER_LAST_CLOSED_DAY_SINGULAR_LBL {
            get {
                return ResourceManager.GetString("PLANNER_LAST_CLOSED_DAY_SINGULAR_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Daily plan.
        /// </summary>
        public static string PLANNER_LBL {
            get {
                return ResourceManager.GetString("PLANNER_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Exporting the plan of daily activities into folder.
        /// </summary>
        public static string plannerActivitiesExportingToFolder {
            get {
                return ResourceManager.GetString("plannerActivitiesExportingToFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Exporting the plan into folder.
        /// </summary>
        public static string plannerExportingToFolder {
            get {
                return ResourceManager.GetString("plannerExportingToFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný There are no available plan templates.
        /// </summary>
        public static string plannerNoAvailableTemplates {
            get {
                return ResourceManager.GetString("plannerNoAvailableTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný No activities are selected.
        /// </summary>
        public static string plannerNoSelectedActivities {
            get {
                return ResourceManager.GetString("plannerNoSelectedActivities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Settings &lt;&gt;.
        /// </summary>
        public static string pnlExtended {
            get {
                return ResourceManager.GetString("pnlExtended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný PLAN_PRICE.
        /// </summary>
        public static string price_plan {
            get {
                return ResourceManager.GetString("price_plan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný PLAN_PRICE_PERC.
        /// </summary>
        public static string price_plan_perc {
            get {
                return ResourceManager.GetString("price_plan_perc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný PP_PERC_EST.
        /// </summary>
        public static string price_plan_perc_estimate {
            get {
                return ResourceManager.GetString("price_plan_perc_estimate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný REALITY_PRICE_PERC.
        /// </summary>
        public static string price_plan_reality {
            get {
                return ResourceManager.GetString("price_plan_reality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný TOTAL_WITHOUT_VAT_SELLIN.
        /// </summary>
        public static string price_total_SD {
            get {
                return ResourceManager.GetString("price_total_SD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Academic title.
        /// </summary>
        public static string PrintName {
            get {
                return ResourceManager.GetString("PrintName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Problem.
        /// </summary>
        public static string Problem_lblCaption {
            get {
                return ResourceManager.GetString("Problem_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný PRODUCT_ID.
        /// </summary>
        public static string product_id {
            get {
                return ResourceManager.GetString("product_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný PRODUCT.
        /// </summary>
        public static string product_name {
            get {
                return ResourceManager.GetString("product_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Product price.
        /// </summary>
        public static string ProductPrice {
            get {
                return ResourceManager.GetString("ProductPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Sales data for this institution are not available..
        /// </summary>
        public static string ProfileHistory_frmCaption {
            get {
                return ResourceManager.GetString("ProfileHistory_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Find.
        /// </summary>
        public static string ProfileSearchFRM {
            get {
                return ResourceManager.GetString("ProfileSearchFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný s{0} [ID = {1}] [{2}].
        /// </summary>
        public static string ProfileSelector_frmCaption {
            get {
                return ResourceManager.GetString("ProfileSelector_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Cash.
        /// </summary>
        public static string PT_CASH {
            get {
                return ResourceManager.GetString("PT_CASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Cashless.
        /// </summary>
        public static string PT_MONEY_TRANSFER {
            get {
                return ResourceManager.GetString("PT_MONEY_TRANSFER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný QUARTER.
        /// </summary>
        public static string quarter {
            get {
                return ResourceManager.GetString("quarter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný AND.
        /// </summary>
        public static string rbAnd {
            get {
                return ResourceManager.GetString("rbAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný District.
        /// </summary>
        public static string rbDistrict {
            get {
                return ResourceManager.GetString("rbDistrict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Institution.
        /// </summary>
        public static string rbInstitution {
            get {
                return ResourceManager.GetString("rbInstitution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný No plan.
        /// </summary>
        public static string rbNoPlan {
            get {
                return ResourceManager.GetString("rbNoPlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný OR.
        /// </summary>
        public static string rbOr {
            get {
                return ResourceManager.GetString("rbOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Person.
        /// </summary>
        public static string rbPerson {
            get {
                return ResourceManager.GetString("rbPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný AREA.
        /// </summary>
        public static string region {
            get {
                return ResourceManager.GetString("region", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný REGION_ID.
        /// </summary>
        public static string region_id {
            get {
                return ResourceManager.GetString("region_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný REGION_NAME.
        /// </summary>
        public static string region_name {
            get {
                return ResourceManager.GetString("region_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Representative.
        /// </summary>
        public static string Rep {
            get {
                return ResourceManager.GetString("Rep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný REP_ID.
        /// </summary>
        public static string rep_id {
            get {
                return ResourceManager.GetString("rep_id", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Report error.
        /// </summary>
        public static string Report_lblCaption {
            get {
                return ResourceManager.GetString("Report_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Reports.
        /// </summary>
        public static string Reports_frmCaption {
            get {
                return ResourceManager.GetString("Reports_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Resizing column cannot be removed..
        /// </summary>
        public static string ResizingColumnCannotBeRemovedException {
            get {
                return ResourceManager.GetString("ResizingColumnCannotBeRemovedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Are you sure you want to restore the most recent backup?.
        /// </summary>
        public static string restoreBackupQuestion {
            get {
                return ResourceManager.GetString("restoreBackupQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Drag a field here to group grid by its values.
        /// </summary>
        public static string RowsAreaBackgroundText {
            get {
                return ResourceManager.GetString("RowsAreaBackgroundText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Drag fields here to group rows.
        /// </summary>
        public static string RowsGroupsAreaBackgroundText {
            get {
                return ResourceManager.GetString("RowsGroupsAreaBackgroundText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Download all reports backup.
        /// </summary>
        public static string RSReportManager_frmCaption {
            get {
                return ResourceManager.GetString("RSReportManager_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Supplementary sales.
        /// </summary>
        public static string SalesData {
            get {
                return ResourceManager.GetString("SalesData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Supplementary sales data.
        /// </summary>
        public static string SalesData_frmCaption {
            get {
                return ResourceManager.GetString("SalesData_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Bar chart.
        /// </summary>
        public static string SalesDataChartPrint_frmCaption {
            get {
                return ResourceManager.GetString("SalesDataChartPrint_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Configuration of sales data.
        /// </summary>
        public static string SalesDataConfig_frmCaption {
            get {
                return ResourceManager.GetString("SalesDataConfig_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Sales.
        /// </summary>
        public static string SalesDataRegion_frmCaption {
            get {
                return ResourceManager.GetString("SalesDataRegion_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Mrs.
        /// </summary>
        public static string SalutationFemale {
            get {
                return ResourceManager.GetString("SalutationFemale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Mr.
        /// </summary>
        public static string SalutationMale {
            get {
                return ResourceManager.GetString("SalutationMale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný n/a.
        /// </summary>
        public static string SalutationUnknown {
            get {
                return ResourceManager.GetString("SalutationUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Save.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný New filter.
        /// </summary>
        public static string saveNewFilter {
            get {
                return ResourceManager.GetString("saveNewFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Scheduled tasks.
        /// </summary>
        public static string ScheduledTasks_frmCaption {
            get {
                return ResourceManager.GetString("ScheduledTasks_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only this activity will be imported..
        /// </summary>
        public static string SearchConfig_ActivityDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ActivityDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only this activity will be imported..
        /// </summary>
        public static string SearchConfig_ActivityStatesDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ActivityStatesDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Activity states.
        /// </summary>
        public static string SearchConfig_ActivitytStates {
            get {
                return ResourceManager.GetString("SearchConfig_ActivitytStates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Communicator cycles.
        /// </summary>
        public static string SearchConfig_CCDesc {
            get {
                return ResourceManager.GetString("SearchConfig_CCDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Communicator cycles loaded out of range of the search interval.
        /// </summary>
        public static string SearchConfig_CCHistDesc {
            get {
                return ResourceManager.GetString("SearchConfig_CCHistDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Out of range communicator cycles.
        /// </summary>
        public static string SearchConfig_CCHistSuffix {
            get {
                return ResourceManager.GetString("SearchConfig_CCHistSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only this contract will be imported..
        /// </summary>
        public static string SearchConfig_ContractDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ContractDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Contract fields.
        /// </summary>
        public static string SearchConfig_ContractFields {
            get {
                return ResourceManager.GetString("SearchConfig_ContractFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Fields of contract form.
        /// </summary>
        public static string SearchConfig_ContractFieldsDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ContractFieldsDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Main contract fields.
        /// </summary>
        public static string SearchConfig_ContractFieldsParent {
            get {
                return ResourceManager.GetString("SearchConfig_ContractFieldsParent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Fields of the system generated contract to contract1 or contract2 relation.
        /// </summary>
        public static string SearchConfig_ContractFieldsParentDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ContractFieldsParentDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Contract states.
        /// </summary>
        public static string SearchConfig_ContractStates {
            get {
                return ResourceManager.GetString("SearchConfig_ContractStates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only contracts of these states will be imported..
        /// </summary>
        public static string SearchConfig_ContractStatesDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ContractStatesDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Cost centers.
        /// </summary>
        public static string SearchConfig_CostCenters {
            get {
                return ResourceManager.GetString("SearchConfig_CostCenters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only these cost centers will be imported along with the contract.
        ///This setting can be overwritten in form settings..
        /// </summary>
        public static string SearchConfig_CostCentersDesc {
            get {
                return ResourceManager.GetString("SearchConfig_CostCentersDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Cost centers of historical data.
        /// </summary>
        public static string SearchConfig_CostCentersDescHistorical {
            get {
                return ResourceManager.GetString("SearchConfig_CostCentersDescHistorical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Cost centers (historical).
        /// </summary>
        public static string SearchConfig_CostCentersHistorical {
            get {
                return ResourceManager.GetString("SearchConfig_CostCentersHistorical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný G2N profiles.
        /// </summary>
        public static string SearchConfig_G2NProfiles {
            get {
                return ResourceManager.GetString("SearchConfig_G2NProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only these G2N profiles will be imported along with the contract.
        ///Only one can be set at a time: either this field or a checkbox..
        /// </summary>
        public static string SearchConfig_G2NProfiles_desc {
            get {
                return ResourceManager.GetString("SearchConfig_G2NProfiles_desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný G2N states.
        /// </summary>
        public static string SearchConfig_G2NStates {
            get {
                return ResourceManager.GetString("SearchConfig_G2NStates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only items of these G2N states will be imported..
        /// </summary>
        public static string SearchConfig_G2NStatesDesc {
            get {
                return ResourceManager.GetString("SearchConfig_G2NStatesDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný API search.
        /// </summary>
        public static string SearchConfig_label {
            get {
                return ResourceManager.GetString("SearchConfig_label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný All institutions data.
        /// </summary>
        public static string SearchConfig_label_PDB_ORGUNITS {
            get {
                return ResourceManager.GetString("SearchConfig_label_PDB_ORGUNITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Import all institutions data (including non-visitable ones)..
        /// </summary>
        public static string SearchConfig_label_PDB_ORGUNITS_description {
            get {
                return ResourceManager.GetString("SearchConfig_label_PDB_ORGUNITS_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Product group types history group.
        /// </summary>
        public static string SearchConfig_ProdGrpTypeHistGroup {
            get {
                return ResourceManager.GetString("SearchConfig_ProdGrpTypeHistGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only product groups of these group types will be loaded to institutions detail..
        /// </summary>
        public static string SearchConfig_ProdGrpTypeHistGroupDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ProdGrpTypeHistGroupDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Product group type out of interval.
        /// </summary>
        public static string SearchConfig_ProductGroupTypeHistDesc {
            get {
                return ResourceManager.GetString("SearchConfig_ProductGroupTypeHistDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Product profiles.
        /// </summary>
        public static string SearchConfig_ProductProfiles {
            get {
                return ResourceManager.GetString("SearchConfig_ProductProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Only these product profiles will be imported along with the contract.
        ///Only one can be set at a time: either this field or a checkbox..
        /// </summary>
        public static string SearchConfig_ProductProfiles_desc {
            get {
                return ResourceManager.GetString("SearchConfig_ProductProfiles_desc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Target objects.
        /// </summary>
        public static string SearchConfig_TODesc {
            get {
                return ResourceManager.GetString("SearchConfig_TODesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný All target objects for day {0} including TO template items...
        /// </summary>
        public static string SearchConfig_TODesc_day {
            get {
                return ResourceManager.GetString("SearchConfig_TODesc_day", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Target object states.
        /// </summary>
        public static string SearchConfig_TOStates {
            get {
                return ResourceManager.GetString("SearchConfig_TOStates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Level of connectivity is not set. Keep this config in mind..
        /// </summary>
        public static string SearchConfig_TOStatesDesc {
            get {
                return ResourceManager.GetString("SearchConfig_TOStatesDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný message.
        /// </summary>
        public static string searchMessageCTRL {
            get {
                return ResourceManager.GetString("searchMessageCTRL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný date.
        /// </summary>
        public static string searchMessageDateCTRL {
            get {
                return ResourceManager.GetString("searchMessageDateCTRL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný author.
        /// </summary>
        public static string searchMessageUserCTRL {
            get {
                return ResourceManager.GetString("searchMessageUserCTRL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Select all.
        /// </summary>
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný A city must be selected from the list.
        /// </summary>
        public static string SelectCityFromTheList {
            get {
                return ResourceManager.GetString("SelectCityFromTheList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Selected product is not in the stock.
        /// </summary>
        public static string SelectedProductIsNotInStock {
            get {
                return ResourceManager.GetString("SelectedProductIsNotInStock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Select item(s) for {0}.
        /// </summary>
        public static string selector_caption {
            get {
                return ResourceManager.GetString("selector_caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný A street must be selected from the list.
        /// </summary>
        public static string SelectStreetFromTheList {
            get {
                return ResourceManager.GetString("SelectStreetFromTheList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný A zip must be selected from the list.
        /// </summary>
        public static string SelectZipFromTheList {
            get {
                return ResourceManager.GetString("SelectZipFromTheList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Sending email.
        /// </summary>
        public static string SendEmail_frmCaption {
            get {
                return ResourceManager.GetString("SendEmail_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Discarded.
        /// </summary>
        public static string SENT_DISCARDED {
            get {
                return ResourceManager.GetString("SENT_DISCARDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Assistant Verified.
        /// </summary>
        public static string SENT_VERIFIEDBYASSISTANT {
            get {
                return ResourceManager.GetString("SENT_VERIFIEDBYASSISTANT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Set current user as database owner.
        /// </summary>
        public static string SetDatabaseOwner_frmCaption {
            get {
                return ResourceManager.GetString("SetDatabaseOwner_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Link to share.
        /// </summary>
        public static string ShareLink {
            get {
                return ResourceManager.GetString("ShareLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný SORT_NAME.
        /// </summary>
        public static string SortName {
            get {
                return ResourceManager.GetString("SortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Specialization.
        /// </summary>
        public static string SpecializationList_lblCaption {
            get {
                return ResourceManager.GetString("SpecializationList_lblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Specialization visits.
        /// </summary>
        public static string SpecializationVisitsReport_frmCaption {
            get {
                return ResourceManager.GetString("SpecializationVisitsReport_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný SQL server 2012 does not exist!.
        /// </summary>
        public static string SqlDoesntExistError_frmCaption {
            get {
                return ResourceManager.GetString("SqlDoesntExistError_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný SQL Server not running!.
        /// </summary>
        public static string SqlServerNotRunning_frmCaption {
            get {
                return ResourceManager.GetString("SqlServerNotRunning_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Avg sales price.
        /// </summary>
        public static string srchG2NAvgSalesPrice {
            get {
                return ResourceManager.GetString("srchG2NAvgSalesPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Excluding discount amount.
        /// </summary>
        public static string srchG2NAvgSalesPriceDescr {
            get {
                return ResourceManager.GetString("srchG2NAvgSalesPriceDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Discount name.
        /// </summary>
        public static string srchG2NDiscountName {
            get {
                return ResourceManager.GetString("srchG2NDiscountName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný The name of the discount to be counted from the discounts catalogue..
        /// </summary>
        public static string srchG2NDiscountNameDescr {
            get {
                return ResourceManager.GetString("srchG2NDiscountNameDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Total.
        /// </summary>
        public static string srchG2NTotal {
            get {
                return ResourceManager.GetString("srchG2NTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Total w/o VAT.
        /// </summary>
        public static string srchG2NTotalNet {
            get {
                return ResourceManager.GetString("srchG2NTotalNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Closed.
        /// </summary>
        public static string statClosed {
            get {
                return ResourceManager.GetString("statClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Completed.
        /// </summary>
        public static string statCompl {
            get {
                return ResourceManager.GetString("statCompl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Completed.
        /// </summary>
        public static string statCompleted {
            get {
                return ResourceManager.GetString("statCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný N/A.
        /// </summary>
        public static string statNA {
            get {
                return ResourceManager.GetString("statNA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Not closed.
        /// </summary>
        public static string statNotClosed {
            get {
                return ResourceManager.GetString("statNotClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Uncompleted.
        /// </summary>
        public static string statNotCompl {
            get {
                return ResourceManager.GetString("statNotCompl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Uncompleted.
        /// </summary>
        public static string statNotComplAct {
            get {
                return ResourceManager.GetString("statNotComplAct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Uncompleted.
        /// </summary>
        public static string statNotCompleted {
            get {
                return ResourceManager.GetString("statNotCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Undefined.
        /// </summary>
        public static string statNotEnt {
            get {
                return ResourceManager.GetString("statNotEnt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Undefined.
        /// </summary>
        public static string statNotEntAct {
            get {
                return ResourceManager.GetString("statNotEntAct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Accepted.
        /// </summary>
        public static string Status_ACCEPT {
            get {
                return ResourceManager.GetString("Status_ACCEPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Additional data updated.
        /// </summary>
        public static string Status_INFOADDED {
            get {
                return ResourceManager.GetString("Status_INFOADDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Additional data required.
        /// </summary>
        public static string Status_NEEDMOREINFO {
            get {
                return ResourceManager.GetString("Status_NEEDMOREINFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Rejected.
        /// </summary>
        public static string Status_REJECT {
            get {
                return ResourceManager.GetString("Status_REJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný New.
        /// </summary>
        public static string Status_SUBMIT {
            get {
                return ResourceManager.GetString("Status_SUBMIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Approved.
        /// </summary>
        public static string statusAPPROVED {
            get {
                return ResourceManager.GetString("statusAPPROVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Auto approved.
        /// </summary>
        public static string statusAUTO_APPROVED {
            get {
                return ResourceManager.GetString("statusAUTO_APPROVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Cancelled.
        /// </summary>
        public static string statusCancelled {
            get {
                return ResourceManager.GetString("statusCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Completed.
        /// </summary>
        public static string statusCompleted {
            get {
                return ResourceManager.GetString("statusCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Failed.
        /// </summary>
        public static string statusFailed {
            get {
                return ResourceManager.GetString("statusFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Requires approval.
        /// </summary>
        public static string statusREQUIRES_APPROVAL {
            get {
                return ResourceManager.GetString("statusREQUIRES_APPROVAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Running.
        /// </summary>
        public static string statusRunning {
            get {
                return ResourceManager.GetString("statusRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Skipped.
        /// </summary>
        public static string statusSkipped {
            get {
                return ResourceManager.GetString("statusSkipped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Waiting.
        /// </summary>
        public static string statusWaiting {
            get {
                return ResourceManager.GetString("statusWaiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný string.
        /// </summary>
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný string.
        /// </summary>
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný string.
        /// </summary>
        public static string String2 {
            get {
                return ResourceManager.GetString("String2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný New.
        /// </summary>
        public static string strNew {
            get {
                return ResourceManager.GetString("strNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Summary.
        /// </summary>
        public static string summary {
            get {
                return ResourceManager.GetString("summary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Support phone time:
        ///Mon - Fri, 8 AM - 16 PM
        ///
        ///Out of hours please contact us through an support email service..
        /// </summary>
        public static string supportFRM_ContactHours {
            get {
                return ResourceManager.GetString("supportFRM_ContactHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Support e-mail.
        /// </summary>
        public static string supportFRM_Email {
            get {
                return ResourceManager.GetString("supportFRM_Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Support phone number.
        /// </summary>
        public static string supportFRM_Telephone {
            get {
                return ResourceManager.GetString("supportFRM_Telephone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Invalid security token. Please contact your administrator..
        /// </summary>
        public static string syncAuthorizationFailed {
            get {
                return ResourceManager.GetString("syncAuthorizationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní řetězec podobný Check.
        /// </summary>
        public static string syncCheck {
            get {
                return ResourceManager.GetString("syncCheck", resourceCulture);
            }
        }
    }
}
