namespace Dalnetix.SYTEVIA.Language {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class SYTEVIAStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SYTEVIAStrings() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalnetix.SYTEVIA.Language.SYTEVIAStrings", typeof(SYTEVIAStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AccountTileName {
            get { return ResourceManager.GetString("AccountTileName", resourceCulture); }
        }
        
        public static string InvestmentContract {
            get { return ResourceManager.GetString("InvestmentContract", resourceCulture); }
        }
        
        public static string AccountTileFooterText {
            get { return ResourceManager.GetString("AccountTileFooterText", resourceCulture); }
        }
        
        public static string ActiveTo {
            get { return ResourceManager.GetString("ActiveTo", resourceCulture); }
        }
		
		public static string AddElectronicNumber {
			get { return ResourceManager.GetString("AddElectronicNumber", resourceCulture); }
		}
        
        public static string AllClients {
            get { return ResourceManager.GetString("AllClients", resourceCulture); }
        }
        
        public static string AlreadyInStructure {
            get { return ResourceManager.GetString("AlreadyInStructure", resourceCulture); }
        }
        
        public static string AlternativeView {
            get { return ResourceManager.GetString("AlternativeView", resourceCulture); }
        }
        
        public static string Amount {
            get { return ResourceManager.GetString("Amount", resourceCulture); }
        }
        
        public static string And {
            get { return ResourceManager.GetString("And", resourceCulture); }
        }
        
        public static string AskForOU {
            get { return ResourceManager.GetString("AskForOU", resourceCulture); }
        }
        
        public static string AttachmentChangeDate {
            get { return ResourceManager.GetString("AttachmentChangeDate", resourceCulture); }
        }
        
        public static string Attachments {
            get { return ResourceManager.GetString("Attachments", resourceCulture); }
        }
        
        public static string AttachmentsNotFound {
            get { return ResourceManager.GetString("AttachmentsNotFound", resourceCulture); }
        }
        
        public static string BadlyFilledForm {
            get { return ResourceManager.GetString("BadlyFilledForm", resourceCulture); }
        }
        
        public static string BirthDate {
            get { return ResourceManager.GetString("BirthDate", resourceCulture); }
        }
        
        public static string BirthNumber {
            get { return ResourceManager.GetString("BirthNumber", resourceCulture); }
        }
        
        public static string BirthNumberMaxLength10 {
            get { return ResourceManager.GetString("BirthNumberMaxLength10", resourceCulture); }
        }
        
        public static string BtnForgotPassword {
            get { return ResourceManager.GetString("BtnForgotPassword", resourceCulture); }
        }
        
        public static string BtnLogin {
            get { return ResourceManager.GetString("BtnLogin", resourceCulture); }
        }
        
        public static string BtnSendEmail {
            get { return ResourceManager.GetString("BtnSendEmail", resourceCulture); }
        }
        
        public static string ChangePassword {
            get { return ResourceManager.GetString("ChangePassword", resourceCulture); }
        }
        
        public static string ChooseContractType {
            get { return ResourceManager.GetString("ChooseContractType", resourceCulture); }
        }
        
        public static string ClientOverview {
            get { return ResourceManager.GetString("ClientOverview", resourceCulture); }
        }
        
        public static string Clients {
            get { return ResourceManager.GetString("Clients", resourceCulture); }
        }
        
        public static string Close {
            get { return ResourceManager.GetString("Close", resourceCulture); }
        }
        
        public static string Commission {
            get { return ResourceManager.GetString("Commission", resourceCulture); }
        }
        
        public static string CommissionPaid {
            get { return ResourceManager.GetString("CommissionPaid", resourceCulture); }
        }
        
        public static string Confirm {
            get { return ResourceManager.GetString("Confirm", resourceCulture); }
        }
        
        public static string ConsultantTileName {
            get { return ResourceManager.GetString("ConsultantTileName", resourceCulture); }
        }
        
        public static string Contract {
            get { return ResourceManager.GetString("Contract", resourceCulture); }
        }
        
        public static string ContractAdd {
            get { return ResourceManager.GetString("ContractAdd", resourceCulture); }
        }
        
        public static string ContractMain {
            get { return ResourceManager.GetString("ContractMain", resourceCulture); }
        }
        
        public static string ContractNew {
            get { return ResourceManager.GetString("ContractNew", resourceCulture); }
        }
        
        public static string ContractNumber {
            get { return ResourceManager.GetString("ContractNumber", resourceCulture); }
        }
        
        public static string ContractOZ {
            get { return ResourceManager.GetString("ContractOZ", resourceCulture); }
        }
        
        public static string ContractProcessed {
            get { return ResourceManager.GetString("ContractProcessed", resourceCulture); }
        }
        
        public static string Contracts {
            get { return ResourceManager.GetString("Contracts", resourceCulture); }
        }
        
        public static string ContractSummary {
            get { return ResourceManager.GetString("ContractSummary", resourceCulture); }
        }
        
        public static string ContractTitle {
            get { return ResourceManager.GetString("ContractTitle", resourceCulture); }
        }
        
        public static string ContractType {
            get { return ResourceManager.GetString("ContractType", resourceCulture); }
        }
        
        public static string ContractWithdraw {
            get { return ResourceManager.GetString("ContractWithdraw", resourceCulture); }
        }
        
        public static string ContractWithdrawals {
            get { return ResourceManager.GetString("ContractWithdrawals", resourceCulture); }
        }
        
        public static string CreateContract {
            get { return ResourceManager.GetString("CreateContract", resourceCulture); }
        }
        
        public static string CreateNewPerson {
            get { return ResourceManager.GetString("CreateNewPerson", resourceCulture); }
        }
        
        public static string CreatePerson {
            get { return ResourceManager.GetString("CreatePerson", resourceCulture); }
        }
        
        public static string Date {
            get { return ResourceManager.GetString("Date", resourceCulture); }
        }
        
        public static string Detail {
            get { return ResourceManager.GetString("Detail", resourceCulture); }
        }
        
        public static string DetailTileName {
            get { return ResourceManager.GetString("DetailTileName", resourceCulture); }
        }
        
        public static string Documents {
            get { return ResourceManager.GetString("Documents", resourceCulture); }
        }
        
        public static string DocumentsTileName {
            get { return ResourceManager.GetString("DocumentsTileName", resourceCulture); }
        }
        
        public static string Download {
            get { return ResourceManager.GetString("Download", resourceCulture); }
        }
        
        public static string DuplicatePerson {
            get { return ResourceManager.GetString("DuplicatePerson", resourceCulture); }
        }
        
        public static string Email {
            get { return ResourceManager.GetString("Email", resourceCulture); }
        }
        
        public static string Empty {
            get { return ResourceManager.GetString("Empty", resourceCulture); }
        }
        
        public static string EMPTYField {
            get { return ResourceManager.GetString("EMPTYField", resourceCulture); }
        }
        
        public static string ErrCannotCreateContractNotAnAgent {
            get { return ResourceManager.GetString("ErrCannotCreateContractNotAnAgent", resourceCulture); }
        }
        
        public static string ErrDuplicateLogin {
            get { return ResourceManager.GetString("ErrDuplicateLogin", resourceCulture); }
        }
        
        public static string ErrorPage {
            get { return ResourceManager.GetString("ErrorPage", resourceCulture); }
        }
        
        public static string ErrorPageApology {
            get { return ResourceManager.GetString("ErrorPageApology", resourceCulture); }
        }
        
        public static string ErrorPageNotFound {
            get { return ResourceManager.GetString("ErrorPageNotFound", resourceCulture); }
        }
        
        public static string ErrorPageNotFoundApology {
            get { return ResourceManager.GetString("ErrorPageNotFoundApology", resourceCulture); }
        }
        
        public static string ErrorProcessing {
            get { return ResourceManager.GetString("ErrorProcessing", resourceCulture); }
        }
        
        public static string Evaluation {
            get { return ResourceManager.GetString("Evaluation", resourceCulture); }
        }
        
        public static string EvaluationNav {
            get { return ResourceManager.GetString("EvaluationNav", resourceCulture); }
        }
        
        public static string EvaluationTileName {
            get { return ResourceManager.GetString("EvaluationTileName", resourceCulture); }
        }
        
        public static string EvaluationTotal {
            get { return ResourceManager.GetString("EvaluationTotal", resourceCulture); }
        }
        
        public static string Female {
            get { return ResourceManager.GetString("Female", resourceCulture); }
        }
        
        public static string FillValidPhone {
            get { return ResourceManager.GetString("FillValidPhone", resourceCulture); }
        }
        
        public static string Filters {
            get { return ResourceManager.GetString("Filters", resourceCulture); }
        }
        
        public static string FindPerson {
            get { return ResourceManager.GetString("FindPerson", resourceCulture); }
        }
        
        public static string FirstName {
            get { return ResourceManager.GetString("FirstName", resourceCulture); }
        }
        
        public static string froglet_AccountTileName {
            get { return ResourceManager.GetString("froglet_AccountTileName", resourceCulture); }
        }
        
        public static string froglet_Contract {
            get { return ResourceManager.GetString("froglet_Contract", resourceCulture); }
        }
        
        public static string froglet_WelcomeSubtitle {
            get { return ResourceManager.GetString("froglet_WelcomeSubtitle", resourceCulture); }
        }
        
        public static string Gender {
            get { return ResourceManager.GetString("Gender", resourceCulture); }
        }
        
        public static string Home {
            get { return ResourceManager.GetString("Home", resourceCulture); }
        }
        
        public static string IncompleteWorkplace {
            get { return ResourceManager.GetString("IncompleteWorkplace", resourceCulture); }
        }
        
        public static string IncorrectPassword {
            get { return ResourceManager.GetString("IncorrectPassword", resourceCulture); }
        }
        
        public static string INVALID_BANK_CODEField {
            get { return ResourceManager.GetString("INVALID_BANK_CODEField", resourceCulture); }
        }
        
        public static string INVALID_IBANField {
            get { return ResourceManager.GetString("INVALID_IBANField", resourceCulture); }
        }
        
        public static string InvalidBirthNumber {
            get { return ResourceManager.GetString("InvalidBirthNumber", resourceCulture); }
        }
        
        public static string sytevia_WelcomeSubtitle {
            get { return ResourceManager.GetString("sytevia_WelcomeSubtitle", resourceCulture); }
        }
        
        public static string LoadingDataFromServer {
            get { return ResourceManager.GetString("LoadingDataFromServer", resourceCulture); }
        }
        
        public static string Login {
            get { return ResourceManager.GetString("Login", resourceCulture); }
        }
        
        public static string LoginName {
            get { return ResourceManager.GetString("LoginName", resourceCulture); }
        }
        
        public static string MailingAddress {
            get { return ResourceManager.GetString("MailingAddress", resourceCulture); }
        }
        
        public static string MailingAddressCity {
            get { return ResourceManager.GetString("MailingAddressCity", resourceCulture); }
        }
        
        public static string MailingAddressStreet {
            get { return ResourceManager.GetString("MailingAddressStreet", resourceCulture); }
        }
        
        public static string MailingAddressZIP {
            get { return ResourceManager.GetString("MailingAddressZIP", resourceCulture); }
        }
        
        public static string MailingResidenceCountry {
            get { return ResourceManager.GetString("MailingResidenceCountry", resourceCulture); }
        }
        
        public static string Male {
            get { return ResourceManager.GetString("Male", resourceCulture); }
        }
        
        public static string MenuChangePassword {
            get { return ResourceManager.GetString("MenuChangePassword", resourceCulture); }
        }
        
        public static string MenuLogout {
            get { return ResourceManager.GetString("MenuLogout", resourceCulture); }
        }
        
        public static string ModulIsNotActive {
            get { return ResourceManager.GetString("ModulIsNotActive", resourceCulture); }
        }
        
        public static string MustChangePassword {
            get { return ResourceManager.GetString("MustChangePassword", resourceCulture); }
        }
        
        public static string MyClients {
            get { return ResourceManager.GetString("MyClients", resourceCulture); }
        }
        
        public static string Name {
            get { return ResourceManager.GetString("Name", resourceCulture); }
        }
        
        public static string NewClientTile {
            get { return ResourceManager.GetString("NewClientTile", resourceCulture); }
        }
        
        public static string NewPassword {
            get { return ResourceManager.GetString("NewPassword", resourceCulture); }
        }
        
        public static string NewPerson {
            get { return ResourceManager.GetString("NewPerson", resourceCulture); }
        }
        
        public static string Notes {
            get { return ResourceManager.GetString("Notes", resourceCulture); }
        }
        
        public static string NotesNotFound {
            get { return ResourceManager.GetString("NotesNotFound", resourceCulture); }
        }
        
        public static string NotRegisteredEmail {
            get { return ResourceManager.GetString("NotRegisteredEmail", resourceCulture); }
        }
        
        public static string NotSet {
            get { return ResourceManager.GetString("NotSet", resourceCulture); }
        }
        
        public static string Of {
            get { return ResourceManager.GetString("Of", resourceCulture); }
        }
        
        public static string Own {
            get { return ResourceManager.GetString("Own", resourceCulture); }
        }
        
        public static string OZ {
            get { return ResourceManager.GetString("OZ", resourceCulture); }
        }
        
        public static string PageContractInfo {
            get { return ResourceManager.GetString("PageContractInfo", resourceCulture); }
        }
        
        public static string PasswordRecoveryAlreadyDone {
            get { return ResourceManager.GetString("PasswordRecoveryAlreadyDone", resourceCulture); }
        }
        
        public static string PasswordRecoveryDone {
            get { return ResourceManager.GetString("PasswordRecoveryDone", resourceCulture); }
        }
        
        public static string PasswordResetAlreadyRequested {
            get { return ResourceManager.GetString("PasswordResetAlreadyRequested", resourceCulture); }
        }
        
        public static string PasswordResetSent {
            get { return ResourceManager.GetString("PasswordResetSent", resourceCulture); }
        }
        
        public static string PasswordSuccesfullyChanged {
            get { return ResourceManager.GetString("PasswordSuccesfullyChanged", resourceCulture); }
        }
        
        public static string PernamentResidenceCity {
            get { return ResourceManager.GetString("PernamentResidenceCity", resourceCulture); }
        }
        
        public static string PernamentResidenceCountry {
            get { return ResourceManager.GetString("PernamentResidenceCountry", resourceCulture); }
        }
        
        public static string PernamentResidenceStreet {
            get { return ResourceManager.GetString("PernamentResidenceStreet", resourceCulture); }
        }
        
        public static string PernamentResidenceZIP {
            get { return ResourceManager.GetString("PernamentResidenceZIP", resourceCulture); }
        }
        
        public static string PersonUpdated {
            get { return ResourceManager.GetString("PersonUpdated", resourceCulture); }
        }
        
        public static string PhoneNumber {
            get { return ResourceManager.GetString("PhoneNumber", resourceCulture); }
        }
        
        public static string PleaseLogin {
            get { return ResourceManager.GetString("PleaseLogin", resourceCulture); }
        }
        
        public static string Print {
            get { return ResourceManager.GetString("Print", resourceCulture); }
        }
        
        public static string PrivateDataViewAgreementDeniedAndFailed {
            get { return ResourceManager.GetString("PrivateDataViewAgreementDeniedAndFailed", resourceCulture); }
        }
        
        public static string PrivateDataViewAgreementDeniedAndSaved {
            get { return ResourceManager.GetString("PrivateDataViewAgreementDeniedAndSaved", resourceCulture); }
        }
        
        public static string PrivateDataViewAgreementGrantedAndFailed {
            get { return ResourceManager.GetString("PrivateDataViewAgreementGrantedAndFailed", resourceCulture); }
        }
        
        public static string PrivateDataViewAgreementGrantedAndSaved {
            get { return ResourceManager.GetString("PrivateDataViewAgreementGrantedAndSaved", resourceCulture); }
        }
        
        public static string PrivateDataViewAgreementLabel {
            get { return ResourceManager.GetString("PrivateDataViewAgreementLabel", resourceCulture); }
        }
        
        public static string PrivateDataViewAgreementText {
            get { return ResourceManager.GetString("PrivateDataViewAgreementText", resourceCulture); }
        }
        
        public static string Processing {
            get { return ResourceManager.GetString("Processing", resourceCulture); }
        }
        
        public static string RecoverForgottenPassword {
            get { return ResourceManager.GetString("RecoverForgottenPassword", resourceCulture); }
        }
        
        public static string RecoverPasswordInfo {
            get { return ResourceManager.GetString("RecoverPasswordInfo", resourceCulture); }
        }
        
        public static string RefreshData {
            get { return ResourceManager.GetString("RefreshData", resourceCulture); }
        }
        
        public static string RememberPassword {
            get { return ResourceManager.GetString("RememberPassword", resourceCulture); }
        }
        
        public static string REQUIRED_REASON {
            get { return ResourceManager.GetString("REQUIRED_REASON", resourceCulture); }
        }
        
        public static string ResetPasswordDisplay {
            get { return ResourceManager.GetString("ResetPasswordDisplay", resourceCulture); }
        }
        
        public static string ResetPasswordLogin {
            get { return ResourceManager.GetString("ResetPasswordLogin", resourceCulture); }
        }
        
        public static string ReturnBackFromError {
            get { return ResourceManager.GetString("ReturnBackFromError", resourceCulture); }
        }
        
        public static string RoleWinClientContractsEdit {
            get { return ResourceManager.GetString("RoleWinClientContractsEdit", resourceCulture); }
        }
        
        public static string Save {
            get { return ResourceManager.GetString("Save", resourceCulture); }
        }
        
        public static string Search {
            get { return ResourceManager.GetString("Search", resourceCulture); }
        }
        
        public static string SearchPage {
            get { return ResourceManager.GetString("SearchPage", resourceCulture); }
        }
        
        public static string SelectAnAttachment {
            get { return ResourceManager.GetString("SelectAnAttachment", resourceCulture); }
        }
        
        public static string State {
            get { return ResourceManager.GetString("State", resourceCulture); }
        }
        
        public static string Success {
            get { return ResourceManager.GetString("Success", resourceCulture); }
        }
        
        public static string SureName {
            get { return ResourceManager.GetString("SureName", resourceCulture); }
        }
        
        public static string SystemError {
            get { return ResourceManager.GetString("SystemError", resourceCulture); }
        }
        
        public static string TableDateDisplay {
            get { return ResourceManager.GetString("TableDateDisplay", resourceCulture); }
        }
        
        public static string TableDcoumentDetail {
            get { return ResourceManager.GetString("TableDcoumentDetail", resourceCulture); }
        }
        
        public static string TableDocumentDate {
            get { return ResourceManager.GetString("TableDocumentDate", resourceCulture); }
        }
        
        public static string TableDocumentName {
            get { return ResourceManager.GetString("TableDocumentName", resourceCulture); }
        }
        
        public static string TableDocumentState {
            get { return ResourceManager.GetString("TableDocumentState", resourceCulture); }
        }
        
        public static string TableDocumentType {
            get { return ResourceManager.GetString("TableDocumentType", resourceCulture); }
        }
        
        public static string TableDocumentValue {
            get { return ResourceManager.GetString("TableDocumentValue", resourceCulture); }
        }
        
        public static string TableDownloadName {
            get { return ResourceManager.GetString("TableDownloadName", resourceCulture); }
        }
        
        public static string TableUpdateDate {
            get { return ResourceManager.GetString("TableUpdateDate", resourceCulture); }
        }
        
        public static string TableValue {
            get { return ResourceManager.GetString("TableValue", resourceCulture); }
        }
        
        public static string Template {
            get { return ResourceManager.GetString("Template", resourceCulture); }
        }
        
        public static string TitleAfter {
            get { return ResourceManager.GetString("TitleAfter", resourceCulture); }
        }
        
        public static string TitleBefore {
            get { return ResourceManager.GetString("TitleBefore", resourceCulture); }
        }
        
        public static string TitleForgotPassword {
            get { return ResourceManager.GetString("TitleForgotPassword", resourceCulture); }
        }
        
        public static string TitleLogin {
            get { return ResourceManager.GetString("TitleLogin", resourceCulture); }
        }
        
        public static string Updated {
            get { return ResourceManager.GetString("Updated", resourceCulture); }
        }
        
        public static string Upload {
            get { return ResourceManager.GetString("Upload", resourceCulture); }
        }
        
        public static string UserInformation {
            get { return ResourceManager.GetString("UserInformation", resourceCulture); }
        }
        
        public static string UserTileName {
            get { return ResourceManager.GetString("UserTileName", resourceCulture); }
        }
        
        public static string Welcome {
            get { return ResourceManager.GetString("Welcome", resourceCulture); }
        }

        public static string ChooseContractMain {
            get { return ResourceManager.GetString("ChooseContractMain", resourceCulture); }
        }

        public static string ChooseContractIC {
            get { return ResourceManager.GetString("ChooseContractIC", resourceCulture); }
        }
        
        public static string ChooseContractEmail {
            get { return ResourceManager.GetString("ChooseContractEmail", resourceCulture); }
        }
        
        public static string ChooseContractAN {
            get { return ResourceManager.GetString("ChooseContractAN", resourceCulture); }
        }
        
        public static string ChooseContractBC {
            get { return ResourceManager.GetString("ChooseContractBC", resourceCulture); }
        }
        
        public static string ChooseContractEtc {
            get { return ResourceManager.GetString("ChooseContractEtc", resourceCulture); }
        }

        public static string SMSAuth {
            get { return ResourceManager.GetString("SMSAuth", resourceCulture); }
        }

        public static string SMSAuthInfo {
            get { return ResourceManager.GetString("SMSAuthInfo", resourceCulture); }
        }

        public static string SMSAuthExpire {
            get { return ResourceManager.GetString("SMSAuthExpire", resourceCulture); }
        }

        public static string SMSAuthSend {
            get { return ResourceManager.GetString("SMSAuthSend", resourceCulture); }
        }
    }
}
