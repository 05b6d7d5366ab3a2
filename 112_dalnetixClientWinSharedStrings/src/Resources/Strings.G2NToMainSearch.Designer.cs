namespace dalnetix.Client.Win.SharedStrings.Resources
{
    public partial class Strings {
        
        public static string G2N_Actual_Header {
            get {
                return ResourceManager.GetString("G2N_Actual_Header", resourceCulture);
            }
        }
        
        public static string G2N_Actual_Name {
            get {
                return ResourceManager.GetString("G2N_Actual_Name", resourceCulture);
            }
        }
        
        public static string G2N_Actual_ValidFrom {
            get {
                return ResourceManager.GetString("G2N_Actual_ValidFrom", resourceCulture);
            }
        }
        
        public static string G2N_Actual_ValidTo {
            get {
                return ResourceManager.GetString("G2N_Actual_ValidTo", resourceCulture);
            }
        }
        
        public static string G2N_Actual_Distrib {
            get {
                return ResourceManager.GetString("G2N_Actual_Distrib", resourceCulture);
            }
        }
        
        public static string G2N_Actual_DistrNum {
            get {
                return ResourceManager.GetString("G2N_Actual_DistrNum", resourceCulture);
            }
        }
        
        public static string G2N_Actual_Type {
            get {
                return ResourceManager.GetString("G2N_Actual_Type", resourceCulture);
            }
        }
        
        public static string G2N_Actual_State {
            get {
                return ResourceManager.GetString("G2N_Actual_State", resourceCulture);
            }
        }
        
        public static string G2N_Actual_SKUID {
            get {
                return ResourceManager.GetString("G2N_Actual_SKUID", resourceCulture);
            }
        }
        
        public static string G2N_Actual_Product {
            get {
                return ResourceManager.GetString("G2N_Actual_Product", resourceCulture);
            }
        }
        
        public static string G2N_Actual_LoweredPrice {
            get {
                return ResourceManager.GetString("G2N_Actual_LoweredPrice", resourceCulture);
            }
        }
        
        public static string G2N_Actual_EstimAmount {
            get {
                return ResourceManager.GetString("G2N_Actual_EstimAmount", resourceCulture);
            }
        }
        
        public static string G2N_Actual_Price {
            get {
                return ResourceManager.GetString("G2N_Actual_Price", resourceCulture);
            }
        }
        
        public static string G2N_Actual_1MonthSale {
            get {
                return ResourceManager.GetString("G2N_Actual_1MonthSale", resourceCulture);
            }
        }
        
        public static string G2N_Actual_3MonthSale {
            get {
                return ResourceManager.GetString("G2N_Actual_3MonthSale", resourceCulture);
            }
        }
        
        public static string G2N_Actual_6MonthSale {
            get {
                return ResourceManager.GetString("G2N_Actual_6MonthSale", resourceCulture);
            }
        }
        
        public static string G2N_NoActionsAvailable {
            get {
                return ResourceManager.GetString("G2N_NoActionsAvailable", resourceCulture);
            }
        }
        
        public static string G2N_Historical_Changes {
            get {
                return ResourceManager.GetString("G2N_Historical_Changes", resourceCulture);
            }
        }
        
        public static string G2N_Historical_Searching {
            get {
                return ResourceManager.GetString("G2N_Historical_Searching", resourceCulture);
            }
        }
        
        public static string G2N_Historical_Item {
            get {
                return ResourceManager.GetString("G2N_Historical_Item", resourceCulture);
            }
        }
        
        public static string G2N_Historical_SKUID {
            get {
                return ResourceManager.GetString("G2N_Historical_SKUID", resourceCulture);
            }
        }
        
        public static string G2N_Historical_Original {
            get {
                return ResourceManager.GetString("G2N_Historical_Original", resourceCulture);
            }
        }
        
        public static string G2N_Historical_New {
            get {
                return ResourceManager.GetString("G2N_Historical_New", resourceCulture);
            }
        }
        
        public static string G2N_Historical_ChangeDate {
            get {
                return ResourceManager.GetString("G2N_Historical_ChangeDate", resourceCulture);
            }
        }
        
        public static string G2N_Historical_ChangeUser {
            get {
                return ResourceManager.GetString("G2N_Historical_ChangeUser", resourceCulture);
            }
        }
        
        public static string AllDistributors {
            get {
                return ResourceManager.GetString("all_distributors", resourceCulture);
            }
        }
        
        public static string G2N_Estimated_Gross {
            get {
                return ResourceManager.GetString("G2N_Estimated_Gross", resourceCulture);
            }
        }
        
        public static string G2N_Estimated_Net {
            get {
                return ResourceManager.GetString("G2N_Estimated_Net", resourceCulture);
            }
        }
        
        public static string G2N_Estimated_G2N {
            get {
                return ResourceManager.GetString("G2N_Estimated_G2N", resourceCulture);
            }
        }
        
        public static string G2N_Estimated_G2N_Perc {
            get {
                return ResourceManager.GetString("G2N_Estimated_G2N_Perc", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Name {
            get {
                return ResourceManager.GetString("g2n_Validation_Name", resourceCulture);
            }
        }
        
        public static string g2n_Validation_SelectedTemplate {
            get {
                return ResourceManager.GetString("g2n_Validation_SelectedTemplate", resourceCulture);
            }
        }
        
        public static string g2n_Validation_ValidFromTo {
            get {
                return ResourceManager.GetString("g2n_Validation_ValidFromTo", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items {
            get {
                return ResourceManager.GetString("g2n_Validation_Items", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_LowEstim {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_LowEstim", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_LowOverPrice {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_LowOverPrice", resourceCulture);
            }
        }
        
        public static string g2n_Validation_NegativeEstim {
            get {
                return ResourceManager.GetString("g2n_Validation_NegativeEstim", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_AnyFilled {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_AnyFilled", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_AnyFinBonus {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_AnyFinBonus", resourceCulture);
            }
        }
        
        public static string g2n_Validation_AtLeastOneDistributor {
            get {
                return ResourceManager.GetString("g2n_Validation_AtLeastOneDistributor", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_FinBonusEstim {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_FinBonusEstim", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_FinBonusOver100 {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_FinBonusOver100", resourceCulture);
            }
        }
        
        public static string g2n_Validation_ValidationCrossing {
            get {
                return ResourceManager.GetString("g2n_Validation_ValidationCrossing", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_ValidityOverlap {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_ValidityOverlap", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Chain {
            get {
                return ResourceManager.GetString("g2n_Validation_Chain", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Frequency {
            get {
                return ResourceManager.GetString("g2n_Validation_Frequency", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_BonusAbsolutAny {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_BonusAbsolutAny", resourceCulture);
            }
        }
        
        public static string G2N_NoParent {
            get {
                return ResourceManager.GetString("G2N_NoParent", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Parent {
            get {
                return ResourceManager.GetString("g2n_Validation_Parent", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Period {
            get {
                return ResourceManager.GetString("g2n_Validation_Period", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Items_Checked {
            get {
                return ResourceManager.GetString("g2n_Validation_Items_Checked", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Boundaries_Any {
            get {
                return ResourceManager.GetString("g2n_Validation_Boundaries_Any", resourceCulture);
            }
        }
        
        public static string g2n_Validation_Boundaries_Over100 {
            get {
                return ResourceManager.GetString("g2n_Validation_Boundaries_Over100", resourceCulture);
            }
        }
        
        public static string g2n_Validation_AnyChain {
            get {
                return ResourceManager.GetString("g2n_Validation_AnyChain", resourceCulture);
            }
        }
        
        public static string g2n_Validation_DistributorNumber {
            get {
                return ResourceManager.GetString("g2n_Validation_DistributorNumber", resourceCulture);
            }
        }
        
        public static string NoVoucherConfirmResponse {
            get {
                return ResourceManager.GetString("NoVoucherConfirmResponse", resourceCulture);
            }
        }

        public static string msgKillApp {
            get {
                return ResourceManager.GetString("msgKillApp", resourceCulture);
            }
        }

        public static string Login_UserName {
            get { return ResourceManager.GetString("Login_UserName", resourceCulture); }
        }
        public static string Login_Password {
            get { return ResourceManager.GetString("Login_Password", resourceCulture); }
        }
        public static string Login_UserNamePlaceholder {
            get { return ResourceManager.GetString("Login_UserNamePlaceholder", resourceCulture); }
        }
        public static string Login_PasswordPlaceholder {
            get { return ResourceManager.GetString("Login_PasswordPlaceholder", resourceCulture); }
        }
        public static string Login_EnterUserName {
            get { return ResourceManager.GetString("Login_EnterUserName", resourceCulture); }
        }
        public static string Login_EnterPassword {
            get { return ResourceManager.GetString("Login_EnterPassword", resourceCulture); }
        }
        public static string Login_SignIn {
            get { return ResourceManager.GetString("Login_SignIn", resourceCulture); }
        }
        public static string Login_Or {
            get { return ResourceManager.GetString("Login_Or", resourceCulture); }
        }
        public static string Login_SignInWithInceptionId {
            get { return ResourceManager.GetString("Login_SignInWithInceptionId", resourceCulture); }
        }
        public static string Login_SigningInWithInceptionId {
            get { return ResourceManager.GetString("Login_SigningInWithInceptionId", resourceCulture); }
        }
        public static string Login_ContinueInBrowser {
            get { return ResourceManager.GetString("Login_ContinueInBrowser", resourceCulture); }
        }
        public static string Login_SsoFailed {
            get { return ResourceManager.GetString("Login_SsoFailed", resourceCulture); }
        }
        public static string Login_SsoNoUser {
            get { return ResourceManager.GetString("Login_SsoNoUser", resourceCulture); }
        }
        public static string Login_SsoUseDifferentAccount {
            get { return ResourceManager.GetString("Login_SsoUseDifferentAccount", resourceCulture); }
        }
        public static string Login_PasswordLoginDisabled {
            get { return ResourceManager.GetString("Login_PasswordLoginDisabled", resourceCulture); }
        }
        public static string Login_SsoCancelled {
            get { return ResourceManager.GetString("Login_SsoCancelled", resourceCulture); }
        }
        public static string Login_Cancel {
            get { return ResourceManager.GetString("Login_Cancel", resourceCulture); }
        }
        public static string Login_Slogan {
            get { return ResourceManager.GetString("Login_Slogan", resourceCulture); }
        }
        public static string msgDatabaseAlreadyOpen {
            get { return ResourceManager.GetString("msgDatabaseAlreadyOpen", resourceCulture); }
        }
        public static string msgWebView2RuntimeMissing {
            get { return ResourceManager.GetString("msgWebView2RuntimeMissing", resourceCulture); }
        }
        public static string Login_Welcome {
            get { return ResourceManager.GetString("Login_Welcome", resourceCulture); }
        }
        public static string Login_Back {
            get { return ResourceManager.GetString("Login_Back", resourceCulture); }
        }
        public static string Login_Close {
            get { return ResourceManager.GetString("Login_Close", resourceCulture); }
        }
        public static string Login_ChangePassword {
            get { return ResourceManager.GetString("Login_ChangePassword", resourceCulture); }
        }
        public static string Login_LoginAs {
            get { return ResourceManager.GetString("Login_LoginAs", resourceCulture); }
        }
        public static string Login_Impersonating {
            get { return ResourceManager.GetString("Login_Impersonating", resourceCulture); }
        }
        public static string Login_ClearImpersonation {
            get { return ResourceManager.GetString("Login_ClearImpersonation", resourceCulture); }
        }
        public static string Login_ShowPassword {
            get { return ResourceManager.GetString("Login_ShowPassword", resourceCulture); }
        }
        public static string Login_HidePassword {
            get { return ResourceManager.GetString("Login_HidePassword", resourceCulture); }
        }
        public static string Login_TestServer {
            get { return ResourceManager.GetString("Login_TestServer", resourceCulture); }
        }
        public static string Login_TestServerDetails {
            get { return ResourceManager.GetString("Login_TestServerDetails", resourceCulture); }
        }
        public static string Login_Server {
            get { return ResourceManager.GetString("Login_Server", resourceCulture); }
        }
        public static string Login_Database {
            get { return ResourceManager.GetString("Login_Database", resourceCulture); }
        }
        public static string Login_InvalidCredentials {
            get { return ResourceManager.GetString("Login_InvalidCredentials", resourceCulture); }
        }
        public static string Login_CheckCredentials {
            get { return ResourceManager.GetString("Login_CheckCredentials", resourceCulture); }
        }
        public static string Login_ServerUnreachable {
            get { return ResourceManager.GetString("Login_ServerUnreachable", resourceCulture); }
        }
        public static string Login_ReauthenticateInfo {
            get { return ResourceManager.GetString("Login_ReauthenticateInfo", resourceCulture); }
        }
        public static string Login_ChangePasswordTitle {
            get { return ResourceManager.GetString("Login_ChangePasswordTitle", resourceCulture); }
        }
        public static string Login_ChangePasswordSubtitle {
            get { return ResourceManager.GetString("Login_ChangePasswordSubtitle", resourceCulture); }
        }
        public static string Login_CurrentPassword {
            get { return ResourceManager.GetString("Login_CurrentPassword", resourceCulture); }
        }
        public static string Login_NewPassword {
            get { return ResourceManager.GetString("Login_NewPassword", resourceCulture); }
        }
        public static string Login_ConfirmPassword {
            get { return ResourceManager.GetString("Login_ConfirmPassword", resourceCulture); }
        }
        public static string Login_EnterCurrentPassword {
            get { return ResourceManager.GetString("Login_EnterCurrentPassword", resourceCulture); }
        }
        public static string Login_EnterNewPassword {
            get { return ResourceManager.GetString("Login_EnterNewPassword", resourceCulture); }
        }
        public static string Login_EnterConfirmPassword {
            get { return ResourceManager.GetString("Login_EnterConfirmPassword", resourceCulture); }
        }
        public static string Login_PasswordsDoNotMatch {
            get { return ResourceManager.GetString("Login_PasswordsDoNotMatch", resourceCulture); }
        }
        public static string Login_PasswordChanged {
            get { return ResourceManager.GetString("Login_PasswordChanged", resourceCulture); }
        }
        public static string Login_PasswordChangedHint {
            get { return ResourceManager.GetString("Login_PasswordChangedHint", resourceCulture); }
        }
        public static string UserSelector_Title {
            get { return ResourceManager.GetString("UserSelector_Title", resourceCulture); }
        }
        public static string UserSelector_Subtitle {
            get { return ResourceManager.GetString("UserSelector_Subtitle", resourceCulture); }
        }
        public static string UserSelector_SubtitleMultiple {
            get { return ResourceManager.GetString("UserSelector_SubtitleMultiple", resourceCulture); }
        }
        public static string UserSelector_SearchPlaceholder {
            get { return ResourceManager.GetString("UserSelector_SearchPlaceholder", resourceCulture); }
        }
        public static string UserSelector_NoUserFound {
            get { return ResourceManager.GetString("UserSelector_NoUserFound", resourceCulture); }
        }
        public static string UserSelector_ShowInactiveUsers {
            get { return ResourceManager.GetString("UserSelector_ShowInactiveUsers", resourceCulture); }
        }
        public static string UserSelector_ShowInactiveOrgUnits {
            get { return ResourceManager.GetString("UserSelector_ShowInactiveOrgUnits", resourceCulture); }
        }
        public static string UserSelector_Inactive {
            get { return ResourceManager.GetString("UserSelector_Inactive", resourceCulture); }
        }
        public static string UserSelector_InactiveOrgUnit {
            get { return ResourceManager.GetString("UserSelector_InactiveOrgUnit", resourceCulture); }
        }
        public static string UserSelector_Select {
            get { return ResourceManager.GetString("UserSelector_Select", resourceCulture); }
        }
        public static string UserSelector_SelectUser {
            get { return ResourceManager.GetString("UserSelector_SelectUser", resourceCulture); }
        }
        public static string UserSelector_TooMany {
            get { return ResourceManager.GetString("UserSelector_TooMany", resourceCulture); }
        }
        public static string UserSelector_TooFew {
            get { return ResourceManager.GetString("UserSelector_TooFew", resourceCulture); }
        }
        public static string dlgTechnicalDetails {
            get { return ResourceManager.GetString("dlgTechnicalDetails", resourceCulture); }
        }
        public static string dlgCopyDetails {
            get { return ResourceManager.GetString("dlgCopyDetails", resourceCulture); }
        }
        public static string dlgOpenLog {
            get { return ResourceManager.GetString("dlgOpenLog", resourceCulture); }
        }
        public static string dlgDontSave {
            get { return ResourceManager.GetString("dlgDontSave", resourceCulture); }
        }
        public static string dlgKeepWaiting {
            get { return ResourceManager.GetString("dlgKeepWaiting", resourceCulture); }
        }
        public static string dlgCloseAnyway {
            get { return ResourceManager.GetString("dlgCloseAnyway", resourceCulture); }
        }
        public static string dlgRestartNow {
            get { return ResourceManager.GetString("dlgRestartNow", resourceCulture); }
        }
        public static string dlgLater {
            get { return ResourceManager.GetString("dlgLater", resourceCulture); }
        }
        public static string syncCloseRunningMessage {
            get { return ResourceManager.GetString("syncCloseRunningMessage", resourceCulture); }
        }
        public static string syncFailedTitle {
            get { return ResourceManager.GetString("syncFailedTitle", resourceCulture); }
        }
        public static string syncFinishedTitle {
            get { return ResourceManager.GetString("syncFinishedTitle", resourceCulture); }
        }
        public static string syncRestartRequired {
            get { return ResourceManager.GetString("syncRestartRequired", resourceCulture); }
        }
        public static string dlgErrorTitle {
            get { return ResourceManager.GetString("dlgErrorTitle", resourceCulture); }
        }
        public static string dlgErrorHint {
            get { return ResourceManager.GetString("dlgErrorHint", resourceCulture); }
        }
        public static string dlgSendReport {
            get { return ResourceManager.GetString("dlgSendReport", resourceCulture); }
        }
        public static string dlgRetry {
            get { return ResourceManager.GetString("dlgRetry", resourceCulture); }
        }
        public static string dlgDiscard {
            get { return ResourceManager.GetString("dlgDiscard", resourceCulture); }
        }
        public static string dlgMessage {
            get { return ResourceManager.GetString("dlgMessage", resourceCulture); }
        }
        public static string dlgProblem {
            get { return ResourceManager.GetString("dlgProblem", resourceCulture); }
        }

        public static string Reports_Title {
            get { return ResourceManager.GetString("Reports_Title", resourceCulture); }
        }
        public static string Reports_Favourites {
            get { return ResourceManager.GetString("Reports_Favourites", resourceCulture); }
        }
        public static string Reports_Recent {
            get { return ResourceManager.GetString("Reports_Recent", resourceCulture); }
        }
        public static string Reports_SearchPlaceholder {
            get { return ResourceManager.GetString("Reports_SearchPlaceholder", resourceCulture); }
        }
        public static string Reports_NoFavourites {
            get { return ResourceManager.GetString("Reports_NoFavourites", resourceCulture); }
        }
        public static string Reports_NoRecent {
            get { return ResourceManager.GetString("Reports_NoRecent", resourceCulture); }
        }
        public static string Reports_NoReports {
            get { return ResourceManager.GetString("Reports_NoReports", resourceCulture); }
        }
        public static string Reports_AddFavourite {
            get { return ResourceManager.GetString("Reports_AddFavourite", resourceCulture); }
        }
        public static string Reports_RemoveFavourite {
            get { return ResourceManager.GetString("Reports_RemoveFavourite", resourceCulture); }
        }
        public static string Reports_BadgeOnline {
            get { return ResourceManager.GetString("Reports_BadgeOnline", resourceCulture); }
        }
        public static string Reports_BadgeDashboard {
            get { return ResourceManager.GetString("Reports_BadgeDashboard", resourceCulture); }
        }
        public static string Reports_BadgeOffline {
            get { return ResourceManager.GetString("Reports_BadgeOffline", resourceCulture); }
        }
        public static string Reports_LastRunToday {
            get { return ResourceManager.GetString("Reports_LastRunToday", resourceCulture); }
        }
        public static string Reports_LastRunYesterday {
            get { return ResourceManager.GetString("Reports_LastRunYesterday", resourceCulture); }
        }
        public static string Reports_LastRunDaysAgo {
            get { return ResourceManager.GetString("Reports_LastRunDaysAgo", resourceCulture); }
        }
        public static string Reports_LastRunLastWeek {
            get { return ResourceManager.GetString("Reports_LastRunLastWeek", resourceCulture); }
        }
        public static string Reports_LastRunOn {
            get { return ResourceManager.GetString("Reports_LastRunOn", resourceCulture); }
        }
        public static string Reports_NeverRun {
            get { return ResourceManager.GetString("Reports_NeverRun", resourceCulture); }
        }

        public static string HomePage_Empty {
            get { return ResourceManager.GetString("HomePage_Empty", resourceCulture); }
        }
        public static string HomePage_GreetingAfternoon {
            get { return ResourceManager.GetString("HomePage_GreetingAfternoon", resourceCulture); }
        }
        public static string HomePage_GreetingEvening {
            get { return ResourceManager.GetString("HomePage_GreetingEvening", resourceCulture); }
        }
        public static string HomePage_GreetingMorning {
            get { return ResourceManager.GetString("HomePage_GreetingMorning", resourceCulture); }
        }
        public static string HomePage_Today {
            get { return ResourceManager.GetString("HomePage_Today", resourceCulture); }
        }
        public static string HomePage_NameDay {
            get { return ResourceManager.GetString("HomePage_NameDay", resourceCulture); }
        }
        public static string HomePage_Week {
            get { return ResourceManager.GetString("HomePage_Week", resourceCulture); }
        }

        public static string lblNotifications {
            get { return ResourceManager.GetString("lblNotifications", resourceCulture); }
        }

        public static string Shell_RestoreTabs {
            get { return ResourceManager.GetString("Shell_RestoreTabs", resourceCulture); }
        }
        public static string Shell_GroupCustomers {
            get { return ResourceManager.GetString("Shell_GroupCustomers", resourceCulture); }
        }
        public static string Shell_GroupPlanning {
            get { return ResourceManager.GetString("Shell_GroupPlanning", resourceCulture); }
        }
        public static string Shell_GroupSales {
            get { return ResourceManager.GetString("Shell_GroupSales", resourceCulture); }
        }
        public static string Shell_GroupFinance {
            get { return ResourceManager.GetString("Shell_GroupFinance", resourceCulture); }
        }
        public static string Shell_GroupLogistics {
            get { return ResourceManager.GetString("Shell_GroupLogistics", resourceCulture); }
        }
        public static string Shell_GroupReports {
            get { return ResourceManager.GetString("Shell_GroupReports", resourceCulture); }
        }
        public static string Shell_GroupLinks {
            get { return ResourceManager.GetString("Shell_GroupLinks", resourceCulture); }
        }
        public static string Shell_ExpandMenu {
            get { return ResourceManager.GetString("Shell_ExpandMenu", resourceCulture); }
        }
        public static string Shell_CollapseMenu {
            get { return ResourceManager.GetString("Shell_CollapseMenu", resourceCulture); }
        }
        public static string Shell_PinTab {
            get { return ResourceManager.GetString("Shell_PinTab", resourceCulture); }
        }
        public static string Shell_UnpinTab {
            get { return ResourceManager.GetString("Shell_UnpinTab", resourceCulture); }
        }
        public static string Shell_CloseTab {
            get { return ResourceManager.GetString("Shell_CloseTab", resourceCulture); }
        }
        public static string Shell_CloseOtherTabs {
            get { return ResourceManager.GetString("Shell_CloseOtherTabs", resourceCulture); }
        }
        public static string Shell_CloseTabsToRight {
            get { return ResourceManager.GetString("Shell_CloseTabsToRight", resourceCulture); }
        }
        public static string Shell_Notifications {
            get { return ResourceManager.GetString("Shell_Notifications", resourceCulture); }
        }
        public static string Shell_NoNotifications {
            get { return ResourceManager.GetString("Shell_NoNotifications", resourceCulture); }
        }
        public static string Shell_Synchronization {
            get { return ResourceManager.GetString("Shell_Synchronization", resourceCulture); }
        }
        public static string Shell_Account {
            get { return ResourceManager.GetString("Shell_Account", resourceCulture); }
        }
        public static string Shell_Language {
            get { return ResourceManager.GetString("Shell_Language", resourceCulture); }
        }
        public static string Shell_Service {
            get { return ResourceManager.GetString("Shell_Service", resourceCulture); }
        }
        public static string Shell_TestServer {
            get { return ResourceManager.GetString("Shell_TestServer", resourceCulture); }
        }
        public static string Shell_Search {
            get { return ResourceManager.GetString("Shell_Search", resourceCulture); }
        }
        public static string Shell_SearchNoResults {
            get { return ResourceManager.GetString("Shell_SearchNoResults", resourceCulture); }
        }
        public static string Shell_AllTabs {
            get { return ResourceManager.GetString("Shell_AllTabs", resourceCulture); }
        }

        public static string SalesData_Search {
            get { return ResourceManager.GetString("SalesData_Search", resourceCulture); }
        }
        public static string SalesData_SelectAll {
            get { return ResourceManager.GetString("SalesData_SelectAll", resourceCulture); }
        }
        public static string SalesData_SelectNone {
            get { return ResourceManager.GetString("SalesData_SelectNone", resourceCulture); }
        }
        public static string SalesData_SelectDefaults {
            get { return ResourceManager.GetString("SalesData_SelectDefaults", resourceCulture); }
        }
        public static string SalesData_Team {
            get { return ResourceManager.GetString("SalesData_Team", resourceCulture); }
        }
        public static string SalesData_OrgUnit {
            get { return ResourceManager.GetString("SalesData_OrgUnit", resourceCulture); }
        }
        public static string SalesData_Representative {
            get { return ResourceManager.GetString("SalesData_Representative", resourceCulture); }
        }
        public static string SalesData_AdvancedFilters {
            get { return ResourceManager.GetString("SalesData_AdvancedFilters", resourceCulture); }
        }
        public static string SalesData_Options {
            get { return ResourceManager.GetString("SalesData_Options", resourceCulture); }
        }
        public static string SalesData_ResetFilters {
            get { return ResourceManager.GetString("SalesData_ResetFilters", resourceCulture); }
        }
        public static string SalesData_ResetFilter {
            get { return ResourceManager.GetString("SalesData_ResetFilter", resourceCulture); }
        }
        public static string SalesData_OnlyTopClients {
            get { return ResourceManager.GetString("SalesData_OnlyTopClients", resourceCulture); }
        }
        public static string SalesData_PlanVisits {
            get { return ResourceManager.GetString("SalesData_PlanVisits", resourceCulture); }
        }
        public static string SalesData_PickDay {
            get { return ResourceManager.GetString("SalesData_PickDay", resourceCulture); }
        }
        public static string SalesData_DayClosed {
            get { return ResourceManager.GetString("SalesData_DayClosed", resourceCulture); }
        }
        public static string SalesData_OpenPlanner {
            get { return ResourceManager.GetString("SalesData_OpenPlanner", resourceCulture); }
        }
        public static string SalesData_SavedFilters {
            get { return ResourceManager.GetString("SalesData_SavedFilters", resourceCulture); }
        }
        public static string SalesData_SharedFilter {
            get { return ResourceManager.GetString("SalesData_SharedFilter", resourceCulture); }
        }
        public static string SalesData_Save {
            get { return ResourceManager.GetString("SalesData_Save", resourceCulture); }
        }
        public static string SalesData_FilterName {
            get { return ResourceManager.GetString("SalesData_FilterName", resourceCulture); }
        }

        public static string ProductPrice_NoHistory {
            get { return ResourceManager.GetString("ProductPrice_NoHistory", resourceCulture); }
        }
        public static string ProductPrice_SelectProduct {
            get { return ResourceManager.GetString("ProductPrice_SelectProduct", resourceCulture); }
        }
        public static string ProductPrice_Since {
            get { return ResourceManager.GetString("ProductPrice_Since", resourceCulture); }
        }

        public static string Profiles_UnsavedChanges {
            get { return ResourceManager.GetString("Profiles_UnsavedChanges", resourceCulture); }
        }

        public static string TM_ShowRepresentative {
            get { return ResourceManager.GetString("TM_ShowRepresentative", resourceCulture); }
        }

        public static string Filter_ThisMonth {
            get { return ResourceManager.GetString("Filter_ThisMonth", resourceCulture); }
        }
        public static string Filter_ThisYear {
            get { return ResourceManager.GetString("Filter_ThisYear", resourceCulture); }
        }
        public static string Filter_Clear {
            get { return ResourceManager.GetString("Filter_Clear", resourceCulture); }
        }
        public static string Filter_Choose {
            get { return ResourceManager.GetString("Filter_Choose", resourceCulture); }
        }

        public static string MainSearch_NameAddress {
            get { return ResourceManager.GetString("MainSearch_NameAddress", resourceCulture); }
        }
        public static string MainSearch_AnyTime {
            get { return ResourceManager.GetString("MainSearch_AnyTime", resourceCulture); }
        }
        public static string MainSearch_LastVisit {
            get { return ResourceManager.GetString("MainSearch_LastVisit", resourceCulture); }
        }
        public static string MainSearch_AddCondition {
            get { return ResourceManager.GetString("MainSearch_AddCondition", resourceCulture); }
        }
    }
}
