namespace Dalnetix.Resources.Strings {
    /// <summary>
    ///   Třída pro zobrazení stringů (Messages_cs) lokalizovaných někde jinde.
    /// </summary>
    // Tato třída byla vygenerována automaticky pomocí StronglyTypedResourceBuilder
    // třídou tak, jako to dělá nástroj ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člen, upravte svůj soubor .ResX a potom
    // znovu spusťte ResGen s parametrem /str nebo znovu sestavte svůj projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Messages_cs {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Messages_cs() {
        }
        
        /// <summary>
        ///   Vrací ukládaný odkaz ResourceManager použitý touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalnetix.Resources.Strings.Messages_cs", typeof(Messages_cs).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše nastavení CurrentUICulture aktuálního vlákna pro všechny
        ///   vyhledání prostředků pomocí této třídy s přetypováním.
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
        
        public static string errEmailHasIncorrectFormat {
            get {
                return ResourceManager.GetString("errEmailHasIncorrectFormat", resourceCulture);
            }
        }
        
        public static string errEmailIsRequired {
            get {
                return ResourceManager.GetString("errEmailIsRequired", resourceCulture);
            }
        }
        
        public static string errNameIsRequired {
            get {
                return ResourceManager.GetString("errNameIsRequired", resourceCulture);
            }
        }
        
        public static string errQuestionIsRequired {
            get {
                return ResourceManager.GetString("errQuestionIsRequired", resourceCulture);
            }
        }
        
        public static string fldEmail {
            get {
                return ResourceManager.GetString("fldEmail", resourceCulture);
            }
        }
        
        public static string fldName {
            get {
                return ResourceManager.GetString("fldName", resourceCulture);
            }
        }
        
        public static string fldPhone {
            get {
                return ResourceManager.GetString("fldPhone", resourceCulture);
            }
        }
        
        public static string fldQuestion {
            get {
                return ResourceManager.GetString("fldQuestion", resourceCulture);
            }
        }
        
        public static string menuActions {
            get {
                return ResourceManager.GetString("menuActions", resourceCulture);
            }
        }
        
        public static string menuAdmin {
            get {
                return ResourceManager.GetString("menuAdmin", resourceCulture);
            }
        }
        
        public static string menuContact {
            get {
                return ResourceManager.GetString("menuContact", resourceCulture);
            }
        }
        
        public static string menuCourses {
            get {
                return ResourceManager.GetString("menuCourses", resourceCulture);
            }
        }
        
        public static string menuLetters {
            get {
                return ResourceManager.GetString("menuLetters", resourceCulture);
            }
        }
        
        public static string menuMetodaRus {
            get {
                return ResourceManager.GetString("menuMetodaRus", resourceCulture);
            }
        }
        
        public static string menuQA {
            get {
                return ResourceManager.GetString("menuQA", resourceCulture);
            }
        }
        
        public static string menuReferences {
            get {
                return ResourceManager.GetString("menuReferences", resourceCulture);
            }
        }
        
        public static string menuTherapy {
            get {
                return ResourceManager.GetString("menuTherapy", resourceCulture);
            }
        }
        
        public static string errRegistrationFailed {
            get {
                return ResourceManager.GetString("errRegistrationFailed", resourceCulture);
            }
        }
        
        public static string menuHome {
            get {
                return ResourceManager.GetString("menuHome", resourceCulture);
            }
        }
        
        public static string txtAttendeeCount {
            get {
                return ResourceManager.GetString("txtAttendeeCount", resourceCulture);
            }
        }
        
        public static string txtCourcePlace {
            get {
                return ResourceManager.GetString("txtCourcePlace", resourceCulture);
            }
        }
        
        public static string txtEndDate {
            get {
                return ResourceManager.GetString("txtEndDate", resourceCulture);
            }
        }
        
        public static string txtPublishDate {
            get {
                return ResourceManager.GetString("txtPublishDate", resourceCulture);
            }
        }
        
        public static string txtStartDate {
            get {
                return ResourceManager.GetString("txtStartDate", resourceCulture);
            }
        }
        
        public static string txtTeachLang {
            get {
                return ResourceManager.GetString("txtTeachLang", resourceCulture);
            }
        }
        
        public static string errPhoneHasIncorrectFormat {
            get {
                return ResourceManager.GetString("errPhoneHasIncorrectFormat", resourceCulture);
            }
        }
        
        public static string errIncorrectLogin {
            get {
                return ResourceManager.GetString("errIncorrectLogin", resourceCulture);
            }
        }
        
        public static string errNotRegisteredEmail {
            get {
                return ResourceManager.GetString("errNotRegisteredEmail", resourceCulture);
            }
        }
        
        public static string errInvalidPassword {
            get {
                return ResourceManager.GetString("errInvalidPassword", resourceCulture);
            }
        }
        
        public static string btnAddActingAddress {
            get {
                return ResourceManager.GetString("btnAddActingAddress", resourceCulture);
            }
        }
        
        public static string btnBack {
            get {
                return ResourceManager.GetString("btnBack", resourceCulture);
            }
        }
        
        public static string btnCancel {
            get {
                return ResourceManager.GetString("btnCancel", resourceCulture);
            }
        }
        
        public static string btnChangePassword {
            get {
                return ResourceManager.GetString("btnChangePassword", resourceCulture);
            }
        }
        
        public static string btnChooseFiles {
            get {
                return ResourceManager.GetString("btnChooseFiles", resourceCulture);
            }
        }
        
        public static string btnConfirm {
            get {
                return ResourceManager.GetString("btnConfirm", resourceCulture);
            }
        }
        
        public static string btnCopyFacturalAddress {
            get {
                return ResourceManager.GetString("btnCopyFacturalAddress", resourceCulture);
            }
        }
        
        public static string btnCopyPostalAddress {
            get {
                return ResourceManager.GetString("btnCopyPostalAddress", resourceCulture);
            }
        }
        
        public static string btnDeleteSelected {
            get {
                return ResourceManager.GetString("btnDeleteSelected", resourceCulture);
            }
        }
        
        public static string btnForgotPassword {
            get {
                return ResourceManager.GetString("btnForgotPassword", resourceCulture);
            }
        }
        
        public static string btnLogin {
            get {
                return ResourceManager.GetString("btnLogin", resourceCulture);
            }
        }
        
        public static string btnLoginClick {
            get {
                return ResourceManager.GetString("btnLoginClick", resourceCulture);
            }
        }
        
        public static string btnLogout {
            get {
                return ResourceManager.GetString("btnLogout", resourceCulture);
            }
        }
        
        public static string btnRegister {
            get {
                return ResourceManager.GetString("btnRegister", resourceCulture);
            }
        }
        
        public static string btnSave {
            get {
                return ResourceManager.GetString("btnSave", resourceCulture);
            }
        }
        
        public static string btnSearch {
            get {
                return ResourceManager.GetString("btnSearch", resourceCulture);
            }
        }
        
        public static string btnSendEmail {
            get {
                return ResourceManager.GetString("btnSendEmail", resourceCulture);
            }
        }
        
        public static string btnUpload {
            get {
                return ResourceManager.GetString("btnUpload", resourceCulture);
            }
        }
        
        public static string copyright {
            get {
                return ResourceManager.GetString("copyright", resourceCulture);
            }
        }
        
        public static string errBirthDateIsRequired {
            get {
                return ResourceManager.GetString("errBirthDateIsRequired", resourceCulture);
            }
        }
        
        public static string errCityIsRequired {
            get {
                return ResourceManager.GetString("errCityIsRequired", resourceCulture);
            }
        }
        
        public static string errDistrictIsRequired {
            get {
                return ResourceManager.GetString("errDistrictIsRequired", resourceCulture);
            }
        }
        
        public static string errFileUploadError {
            get {
                return ResourceManager.GetString("errFileUploadError", resourceCulture);
            }
        }
        
        public static string errFirstNameIsRequired {
            get {
                return ResourceManager.GetString("errFirstNameIsRequired", resourceCulture);
            }
        }
        
        public static string errLastNameIsRequired {
            get {
                return ResourceManager.GetString("errLastNameIsRequired", resourceCulture);
            }
        }
        
        public static string errPhoneIsRequired {
            get {
                return ResourceManager.GetString("errPhoneIsRequired", resourceCulture);
            }
        }
        
        public static string errPictureNotFound {
            get {
                return ResourceManager.GetString("errPictureNotFound", resourceCulture);
            }
        }
        
        public static string errStateIsRequired {
            get {
                return ResourceManager.GetString("errStateIsRequired", resourceCulture);
            }
        }
        
        public static string errStreetIsRequired {
            get {
                return ResourceManager.GetString("errStreetIsRequired", resourceCulture);
            }
        }
        
        public static string errZipIsRequired {
            get {
                return ResourceManager.GetString("errZipIsRequired", resourceCulture);
            }
        }
        
        public static string fldAddress {
            get {
                return ResourceManager.GetString("fldAddress", resourceCulture);
            }
        }
        
        public static string fldBrithDate {
            get {
                return ResourceManager.GetString("fldBrithDate", resourceCulture);
            }
        }
        
        public static string fldCity {
            get {
                return ResourceManager.GetString("fldCity", resourceCulture);
            }
        }
        
        public static string fldCompany {
            get {
                return ResourceManager.GetString("fldCompany", resourceCulture);
            }
        }
        
        public static string fldCurrentPassword {
            get {
                return ResourceManager.GetString("fldCurrentPassword", resourceCulture);
            }
        }
        
        public static string fldDistrict {
            get {
                return ResourceManager.GetString("fldDistrict", resourceCulture);
            }
        }
        
        public static string fldFirstName {
            get {
                return ResourceManager.GetString("fldFirstName", resourceCulture);
            }
        }
        
        public static string fldIco {
            get {
                return ResourceManager.GetString("fldIco", resourceCulture);
            }
        }
        
        public static string fldLastName {
            get {
                return ResourceManager.GetString("fldLastName", resourceCulture);
            }
        }
        
        public static string fldLogin {
            get {
                return ResourceManager.GetString("fldLogin", resourceCulture);
            }
        }
        
        public static string fldNewPassword {
            get {
                return ResourceManager.GetString("fldNewPassword", resourceCulture);
            }
        }
        
        public static string fldNote {
            get {
                return ResourceManager.GetString("fldNote", resourceCulture);
            }
        }
        
        public static string fldPassword {
            get {
                return ResourceManager.GetString("fldPassword", resourceCulture);
            }
        }
        
        public static string fldPersonType {
            get {
                return ResourceManager.GetString("fldPersonType", resourceCulture);
            }
        }
        
        public static string fldPhoto {
            get {
                return ResourceManager.GetString("fldPhoto", resourceCulture);
            }
        }
        
        public static string fldRepeatPassword {
            get {
                return ResourceManager.GetString("fldRepeatPassword", resourceCulture);
            }
        }
        
        public static string fldState {
            get {
                return ResourceManager.GetString("fldState", resourceCulture);
            }
        }
        
        public static string fldStreet {
            get {
                return ResourceManager.GetString("fldStreet", resourceCulture);
            }
        }
        
        public static string fldVatNo {
            get {
                return ResourceManager.GetString("fldVatNo", resourceCulture);
            }
        }
        
        public static string fldZip {
            get {
                return ResourceManager.GetString("fldZip", resourceCulture);
            }
        }
        
        public static string jsDateFormat {
            get {
                return ResourceManager.GetString("jsDateFormat", resourceCulture);
            }
        }
        
        public static string lblAssistance {
            get {
                return ResourceManager.GetString("lblAssistance", resourceCulture);
            }
        }
        
        public static string lblCertificates {
            get {
                return ResourceManager.GetString("lblCertificates", resourceCulture);
            }
        }
        
        public static string lblDocuments {
            get {
                return ResourceManager.GetString("lblDocuments", resourceCulture);
            }
        }
        
        public static string lblEventDetail {
            get {
                return ResourceManager.GetString("lblEventDetail", resourceCulture);
            }
        }
        
        public static string lblPasswordChange {
            get {
                return ResourceManager.GetString("lblPasswordChange", resourceCulture);
            }
        }
        
        public static string lblYourPhoto {
            get {
                return ResourceManager.GetString("lblYourPhoto", resourceCulture);
            }
        }
        
        public static string menuAbsolvedEvents {
            get {
                return ResourceManager.GetString("menuAbsolvedEvents", resourceCulture);
            }
        }
        
        public static string menuAccounts {
            get {
                return ResourceManager.GetString("menuAccounts", resourceCulture);
            }
        }
        
        public static string menuAdditionalInfo {
            get {
                return ResourceManager.GetString("menuAdditionalInfo", resourceCulture);
            }
        }
        
        public static string menuAssistedOnEvents {
            get {
                return ResourceManager.GetString("menuAssistedOnEvents", resourceCulture);
            }
        }
        
        public static string menuAttendeeOnEvents {
            get {
                return ResourceManager.GetString("menuAttendeeOnEvents", resourceCulture);
            }
        }
        
        public static string menuAvailableEvents {
            get {
                return ResourceManager.GetString("menuAvailableEvents", resourceCulture);
            }
        }
        
        public static string menuBenefits {
            get {
                return ResourceManager.GetString("menuBenefits", resourceCulture);
            }
        }
        
        public static string menuCalendar {
            get {
                return ResourceManager.GetString("menuCalendar", resourceCulture);
            }
        }
        
        public static string menuChooseTerapist {
            get {
                return ResourceManager.GetString("menuChooseTerapist", resourceCulture);
            }
        }
        
        public static string menuCommission {
            get {
                return ResourceManager.GetString("menuCommission", resourceCulture);
            }
        }
        
        public static string menuCommissionSetting {
            get {
                return ResourceManager.GetString("menuCommissionSetting", resourceCulture);
            }
        }
        
        public static string menuContactInfo {
            get {
                return ResourceManager.GetString("menuContactInfo", resourceCulture);
            }
        }
        
        public static string menuContracts {
            get {
                return ResourceManager.GetString("menuContracts", resourceCulture);
            }
        }
        
        public static string menuEditUserInfo {
            get {
                return ResourceManager.GetString("menuEditUserInfo", resourceCulture);
            }
        }
        
        public static string menuEventTypeDetail {
            get {
                return ResourceManager.GetString("menuEventTypeDetail", resourceCulture);
            }
        }
        
        public static string menuExchangeRates {
            get {
                return ResourceManager.GetString("menuExchangeRates", resourceCulture);
            }
        }
        
        public static string menuGarants {
            get {
                return ResourceManager.GetString("menuGarants", resourceCulture);
            }
        }
        
        public static string menuHierarchy {
            get {
                return ResourceManager.GetString("menuHierarchy", resourceCulture);
            }
        }
        
        public static string menuMailingList {
            get {
                return ResourceManager.GetString("menuMailingList", resourceCulture);
            }
        }
        
        public static string menuPlaces {
            get {
                return ResourceManager.GetString("menuPlaces", resourceCulture);
            }
        }
        
        public static string menuUsers {
            get {
                return ResourceManager.GetString("menuUsers", resourceCulture);
            }
        }
        
        public static string msgChooseTerrapistInfo {
            get {
                return ResourceManager.GetString("msgChooseTerrapistInfo", resourceCulture);
            }
        }
        
        public static string msgConfirmFileDelete {
            get {
                return ResourceManager.GetString("msgConfirmFileDelete", resourceCulture);
            }
        }
        
        public static string msgEventRegister {
            get {
                return ResourceManager.GetString("msgEventRegister", resourceCulture);
            }
        }
        
        public static string msgFilesToDownload {
            get {
                return ResourceManager.GetString("msgFilesToDownload", resourceCulture);
            }
        }
        
        public static string msgMyEventPossibilities {
            get {
                return ResourceManager.GetString("msgMyEventPossibilities", resourceCulture);
            }
        }
        
        public static string msgMyEventState {
            get {
                return ResourceManager.GetString("msgMyEventState", resourceCulture);
            }
        }
        
        public static string msgNewsletterInfo {
            get {
                return ResourceManager.GetString("msgNewsletterInfo", resourceCulture);
            }
        }
        
        public static string msgNewUserPassword {
            get {
                return ResourceManager.GetString("msgNewUserPassword", resourceCulture);
            }
        }
        
        public static string msgOnlyAuthorizedCanRegisterEvent {
            get {
                return ResourceManager.GetString("msgOnlyAuthorizedCanRegisterEvent", resourceCulture);
            }
        }
        
        public static string msgPasswordChangedSuccessfully {
            get {
                return ResourceManager.GetString("msgPasswordChangedSuccessfully", resourceCulture);
            }
        }
        
        public static string msgPasswordRenewAgain {
            get {
                return ResourceManager.GetString("msgPasswordRenewAgain", resourceCulture);
            }
        }
        
        public static string msgPasswordRenewExpired {
            get {
                return ResourceManager.GetString("msgPasswordRenewExpired", resourceCulture);
            }
        }
        
        public static string msgPasswordRenewSuccess {
            get {
                return ResourceManager.GetString("msgPasswordRenewSuccess", resourceCulture);
            }
        }
        
        public static string msgPasswordResetAlreadyRequested {
            get {
                return ResourceManager.GetString("msgPasswordResetAlreadyRequested", resourceCulture);
            }
        }
        
        public static string msgPasswordResetSent {
            get {
                return ResourceManager.GetString("msgPasswordResetSent", resourceCulture);
            }
        }
        
        public static string msgRememberCredentials {
            get {
                return ResourceManager.GetString("msgRememberCredentials", resourceCulture);
            }
        }
        
        public static string titleWarning {
            get {
                return ResourceManager.GetString("titleWarning", resourceCulture);
            }
        }
        
        public static string txtEmpty {
            get {
                return ResourceManager.GetString("txtEmpty", resourceCulture);
            }
        }

        public static string btnBackToList {
            get {
                return ResourceManager.GetString("btnBackToList", resourceCulture);
            }
        }

        public static string btnCreateQuestion {
            get {
                return ResourceManager.GetString("btnCreateQuestion", resourceCulture);
            }
        }

        public static string btnMoreInfo {
            get {
                return ResourceManager.GetString("btnMoreInfo", resourceCulture);
            }
        }

        public static string btnSendQuestion {
            get {
                return ResourceManager.GetString("btnSendQuestion", resourceCulture);
            }
        }

        public static string btnShowFullText {
            get {
                return ResourceManager.GetString("btnShowFullText", resourceCulture);
            }
        }

        public static string fldWeb {
            get {
                return ResourceManager.GetString("fldWeb", resourceCulture);
            }
        }

        public static string lblAssistant {
            get {
                return ResourceManager.GetString("lblAssistant", resourceCulture);
            }
        }

        public static string lblDateOfEvent {
            get {
                return ResourceManager.GetString("lblDateOfEvent", resourceCulture);
            }
        }

        public static string lblMyClientResults {
            get {
                return ResourceManager.GetString("lblMyClientResults", resourceCulture);
            }
        }

        public static string lblNearestEvents {
            get {
                return ResourceManager.GetString("lblNearestEvents", resourceCulture);
            }
        }

        public static string lblNewsletterConfirm {
            get {
                return ResourceManager.GetString("lblNewsletterConfirm", resourceCulture);
            }
        }

        public static string lblWeAnswerYourQuestions {
            get {
                return ResourceManager.GetString("lblWeAnswerYourQuestions", resourceCulture);
            }
        }

        public static string lblWhatRusBringsToMe {
            get {
                return ResourceManager.GetString("lblWhatRusBringsToMe", resourceCulture);
            }
        }

        public static string menuAboutAuthor {
            get {
                return ResourceManager.GetString("menuAboutAuthor", resourceCulture);
            }
        }

        public static string menuAnsweredQuestions {
            get {
                return ResourceManager.GetString("menuAnsweredQuestions", resourceCulture);
            }
        }

        public static string menuDoctorThoughts {
            get {
                return ResourceManager.GetString("menuDoctorThoughts", resourceCulture);
            }
        }

        public static string menuGoldenPhrase {
            get {
                return ResourceManager.GetString("menuGoldenPhrase", resourceCulture);
            }
        }

        public static string menuInterestings {
            get {
                return ResourceManager.GetString("menuInterestings", resourceCulture);
            }
        }

        public static string menuReferencesAndExperience {
            get {
                return ResourceManager.GetString("menuReferencesAndExperience", resourceCulture);
            }
        }

        public static string menuTerapistEthicCodex {
            get {
                return ResourceManager.GetString("menuTerapistEthicCodex", resourceCulture);
            }
        }

        public static string menuTerapistList {
            get {
                return ResourceManager.GetString("menuTerapistList", resourceCulture);
            }
        }

        public static string menuVideos {
            get {
                return ResourceManager.GetString("menuVideos", resourceCulture);
            }
        }

        public static string menuWhoIsTerapis {
            get {
                return ResourceManager.GetString("menuWhoIsTerapis", resourceCulture);
            }
        }

        public static string msgLetterCopyright {
            get {
                return ResourceManager.GetString("msgLetterCopyright", resourceCulture);
            }
        }

        public static string msgVideoCopyright {
            get {
                return ResourceManager.GetString("msgVideoCopyright", resourceCulture);
            }
        }

        public static string txtNewsletterThanks {
            get {
                return ResourceManager.GetString("txtNewsletterThanks", resourceCulture);
            }
        }

        public static string txtSearchHint {
            get {
                return ResourceManager.GetString("txtSearchHint", resourceCulture);
            }
        }

        public static string btnClone {
            get {
                return ResourceManager.GetString("btnClone", resourceCulture);
            }
        }

        public static string btnCopyPlaceToEvent {
            get {
                return ResourceManager.GetString("btnCopyPlaceToEvent", resourceCulture);
            }
        }

        public static string btnDelete {
            get {
                return ResourceManager.GetString("btnDelete", resourceCulture);
            }
        }

        public static string btnEdit {
            get {
                return ResourceManager.GetString("btnEdit", resourceCulture);
            }
        }

        public static string btnExcelExport {
            get {
                return ResourceManager.GetString("btnExcelExport", resourceCulture);
            }
        }

        public static string btnExport {
            get {
                return ResourceManager.GetString("btnExport", resourceCulture);
            }
        }

        public static string fldAccount {
            get {
                return ResourceManager.GetString("fldAccount", resourceCulture);
            }
        }

        public static string fldAccountNumber {
            get {
                return ResourceManager.GetString("fldAccountNumber", resourceCulture);
            }
        }

        public static string fldAmount {
            get {
                return ResourceManager.GetString("fldAmount", resourceCulture);
            }
        }

        public static string fldAnnotation {
            get {
                return ResourceManager.GetString("fldAnnotation", resourceCulture);
            }
        }

        public static string fldAnswer {
            get {
                return ResourceManager.GetString("fldAnswer", resourceCulture);
            }
        }

        public static string fldAnswerAnnotation {
            get {
                return ResourceManager.GetString("fldAnswerAnnotation", resourceCulture);
            }
        }

        public static string fldAnswered {
            get {
                return ResourceManager.GetString("fldAnswered", resourceCulture);
            }
        }

        public static string fldBankCode {
            get {
                return ResourceManager.GetString("fldBankCode", resourceCulture);
            }
        }

        public static string fldContractNo {
            get {
                return ResourceManager.GetString("fldContractNo", resourceCulture);
            }
        }

        public static string fldCurrency {
            get {
                return ResourceManager.GetString("fldCurrency", resourceCulture);
            }
        }

        public static string fldCurrencyFrom {
            get {
                return ResourceManager.GetString("fldCurrencyFrom", resourceCulture);
            }
        }

        public static string fldCurrencyTo {
            get {
                return ResourceManager.GetString("fldCurrencyTo", resourceCulture);
            }
        }

        public static string fldDate {
            get {
                return ResourceManager.GetString("fldDate", resourceCulture);
            }
        }

        public static string fldDescription {
            get {
                return ResourceManager.GetString("fldDescription", resourceCulture);
            }
        }

        public static string fldDistricts {
            get {
                return ResourceManager.GetString("fldDistricts", resourceCulture);
            }
        }

        public static string fldEvent {
            get {
                return ResourceManager.GetString("fldEvent", resourceCulture);
            }
        }

        public static string fldEventType {
            get {
                return ResourceManager.GetString("fldEventType", resourceCulture);
            }
        }

        public static string fldFSMState {
            get {
                return ResourceManager.GetString("fldFSMState", resourceCulture);
            }
        }

        public static string fldGarant {
            get {
                return ResourceManager.GetString("fldGarant", resourceCulture);
            }
        }

        public static string fldGarantChange {
            get {
                return ResourceManager.GetString("fldGarantChange", resourceCulture);
            }
        }

        public static string fldIban {
            get {
                return ResourceManager.GetString("fldIban", resourceCulture);
            }
        }

        public static string fldLetter {
            get {
                return ResourceManager.GetString("fldLetter", resourceCulture);
            }
        }

        public static string fldLetterAnnotation {
            get {
                return ResourceManager.GetString("fldLetterAnnotation", resourceCulture);
            }
        }

        public static string fldLink {
            get {
                return ResourceManager.GetString("fldLink", resourceCulture);
            }
        }

        public static string fldObjectName {
            get {
                return ResourceManager.GetString("fldObjectName", resourceCulture);
            }
        }

        public static string fldOrder {
            get {
                return ResourceManager.GetString("fldOrder", resourceCulture);
            }
        }

        public static string fldPaid {
            get {
                return ResourceManager.GetString("fldPaid", resourceCulture);
            }
        }

        public static string fldPercentage {
            get {
                return ResourceManager.GetString("fldPercentage", resourceCulture);
            }
        }

        public static string fldPrice {
            get {
                return ResourceManager.GetString("fldPrice", resourceCulture);
            }
        }

        public static string fldProfile {
            get {
                return ResourceManager.GetString("fldProfile", resourceCulture);
            }
        }

        public static string fldPublic {
            get {
                return ResourceManager.GetString("fldPublic", resourceCulture);
            }
        }

        public static string fldPublished {
            get {
                return ResourceManager.GetString("fldPublished", resourceCulture);
            }
        }

        public static string fldQuestionAnnotation {
            get {
                return ResourceManager.GetString("fldQuestionAnnotation", resourceCulture);
            }
        }

        public static string fldReferenceState {
            get {
                return ResourceManager.GetString("fldReferenceState", resourceCulture);
            }
        }

        public static string fldRegisterDate {
            get {
                return ResourceManager.GetString("fldRegisterDate", resourceCulture);
            }
        }

        public static string fldSwift {
            get {
                return ResourceManager.GetString("fldSwift", resourceCulture);
            }
        }

        public static string fldUser {
            get {
                return ResourceManager.GetString("fldUser", resourceCulture);
            }
        }

        public static string fldValidFrom {
            get {
                return ResourceManager.GetString("fldValidFrom", resourceCulture);
            }
        }

        public static string fldValidTo {
            get {
                return ResourceManager.GetString("fldValidTo", resourceCulture);
            }
        }

        public static string fldValue {
            get {
                return ResourceManager.GetString("fldValue", resourceCulture);
            }
        }

        public static string menuEventAttendees {
            get {
                return ResourceManager.GetString("menuEventAttendees", resourceCulture);
            }
        }

        public static string menuGallery {
            get {
                return ResourceManager.GetString("menuGallery", resourceCulture);
            }
        }

        public static string menuPayments {
            get {
                return ResourceManager.GetString("menuPayments", resourceCulture);
            }
        }

        public static string msgSearchByLastNameHint {
            get {
                return ResourceManager.GetString("msgSearchByLastNameHint", resourceCulture);
            }
        }

        public static string msgWelcomeAdmin {
            get {
                return ResourceManager.GetString("msgWelcomeAdmin", resourceCulture);
            }
        }

        public static string txtAllow {
            get {
                return ResourceManager.GetString("txtAllow", resourceCulture);
            }
        }

        public static string txtDenied {
            get {
                return ResourceManager.GetString("txtDenied", resourceCulture);
            }
        }

        public static string txtDetail {
            get {
                return ResourceManager.GetString("txtDetail", resourceCulture);
            }
        }

        public static string txtFileGallery {
            get {
                return ResourceManager.GetString("txtFileGallery", resourceCulture);
            }
        }

        public static string txtNo {
            get {
                return ResourceManager.GetString("txtNo", resourceCulture);
            }
        }

        public static string txtPhotoGallery {
            get {
                return ResourceManager.GetString("txtPhotoGallery", resourceCulture);
            }
        }

        public static string txtYes {
            get {
                return ResourceManager.GetString("txtYes", resourceCulture);
            }
        }

        public static string txtEmptyState {
            get {
                return ResourceManager.GetString("txtEmptyState", resourceCulture);
            }
        }

        public static string errUnknownEmailAddress {
            get {
                return ResourceManager.GetString("errUnknownEmailAddress", resourceCulture);
            }
        }

        public static string btnChooseFile {
            get {
                return ResourceManager.GetString("btnChooseFile", resourceCulture);
            }
        }

        public static string errNewPasswordNotEqualToRepeated {
            get {
                return ResourceManager.GetString("errNewPasswordNotEqualToRepeated", resourceCulture);
            }
        }

        public static string errNewPasswordRequired {
            get {
                return ResourceManager.GetString("errNewPasswordRequired", resourceCulture);
            }
        }

        public static string errNewRepeatedPasswordRequired {
            get {
                return ResourceManager.GetString("errNewRepeatedPasswordRequired", resourceCulture);
            }
        }

        public static string errOriginalPasswordRequired {
            get {
                return ResourceManager.GetString("errOriginalPasswordRequired", resourceCulture);
            }
        }

        public static string errPasswordChanged {
            get {
                return ResourceManager.GetString("errPasswordChanged", resourceCulture);
            }
        }

        public static string errPasswordNotChanged {
            get {
                return ResourceManager.GetString("errPasswordNotChanged", resourceCulture);
            }
        }

        public static string menuEditPasswordInfo {
            get {
                return ResourceManager.GetString("menuEditPasswordInfo", resourceCulture);
            }
        }

        public static string menuEditPasswordUserInfo {
            get {
                return ResourceManager.GetString("menuEditPasswordUserInfo", resourceCulture);
            }
        }

        public static string fldInvalidDate {
            get {
                return ResourceManager.GetString("fldInvalidDate", resourceCulture);
            }
        }

        public static string txtCityHint {
            get {
                return ResourceManager.GetString("txtCityHint", resourceCulture);
            }
        }

        public static string txtEmailHint {
            get {
                return ResourceManager.GetString("txtEmailHint", resourceCulture);
            }
        }

        public static string txtFirstNameHint {
            get {
                return ResourceManager.GetString("txtFirstNameHint", resourceCulture);
            }
        }

        public static string txtLastNameHint {
            get {
                return ResourceManager.GetString("txtLastNameHint", resourceCulture);
            }
        }

        public static string txtRegCompanyHint {
            get {
                return ResourceManager.GetString("txtRegCompanyHint", resourceCulture);
            }
        }

        public static string txtRegDICHint {
            get {
                return ResourceManager.GetString("txtRegDICHint", resourceCulture);
            }
        }

        public static string txtRegICOHint {
            get {
                return ResourceManager.GetString("txtRegICOHint", resourceCulture);
            }
        }

        public static string txtRegNoteHint {
            get {
                return ResourceManager.GetString("txtRegNoteHint", resourceCulture);
            }
        }

        public static string txtStreetHint {
            get {
                return ResourceManager.GetString("txtStreetHint", resourceCulture);
            }
        }

        public static string txtZIPHint {
            get {
                return ResourceManager.GetString("txtZIPHint", resourceCulture);
            }
        }

        public static string errInvalidICO {
            get {
                return ResourceManager.GetString("errInvalidICO", resourceCulture);
            }
        }

        public static string errInvalidDIC {
            get {
                return ResourceManager.GetString("errInvalidDIC", resourceCulture);
            }
        }

        public static string txtEditUser {
            get {
                return ResourceManager.GetString("txtEditUser", resourceCulture);
            }
        }

        public static string errValidFromAfterTo {
            get {
                return ResourceManager.GetString("errValidFromAfterTo", resourceCulture);
            }
        }

        public static string txtFreePlaces {
            get {
                return ResourceManager.GetString("txtFreePlaces", resourceCulture);
            }
        }

        public static string txtRegisterMapNotFound {
            get {
                return ResourceManager.GetString("txtRegisterMapNotFound", resourceCulture);
            }
        }

        public static string txtRegisterMapToolTip {
            get {
                return ResourceManager.GetString("txtRegisterMapToolTip", resourceCulture);
            }
        }

        public static string fldAttendee {
            get {
                return ResourceManager.GetString("fldAttendee", resourceCulture);
            }
        }

        public static string fldAttendeeType {
            get {
                return ResourceManager.GetString("fldAttendeeType", resourceCulture);
            }
        }

        public static string fldComment {
            get {
                return ResourceManager.GetString("fldComment", resourceCulture);
            }
        }

        public static string fldProposedState {
            get {
                return ResourceManager.GetString("fldProposedState", resourceCulture);
            }
        }

        public static string fldPublicIt {
            get {
                return ResourceManager.GetString("fldPublicIt", resourceCulture);
            }
        }

        public static string menuComments {
            get {
                return ResourceManager.GetString("menuComments", resourceCulture);
            }
        }

        public static string menuEvaluation {
            get {
                return ResourceManager.GetString("menuEvaluation", resourceCulture);
            }
        }

        public static string menuEventClose {
            get {
                return ResourceManager.GetString("menuEventClose", resourceCulture);
            }
        }

        public static string menuEventDetail {
            get {
                return ResourceManager.GetString("menuEventDetail", resourceCulture);
            }
        }

        public static string menuEventFiles {
            get {
                return ResourceManager.GetString("menuEventFiles", resourceCulture);
            }
        }

        public static string menuOffice {
            get {
                return ResourceManager.GetString("menuOffice", resourceCulture);
            }
        }

        public static string txtAssistents {
            get {
                return ResourceManager.GetString("txtAssistents", resourceCulture);
            }
        }

        public static string txtAttendees {
            get {
                return ResourceManager.GetString("txtAttendees", resourceCulture);
            }
        }

        public static string txtCloseEventCannotClose {
            get {
                return ResourceManager.GetString("txtCloseEventCannotClose", resourceCulture);
            }
        }

        public static string txtCloseEventHeader {
            get {
                return ResourceManager.GetString("txtCloseEventHeader", resourceCulture);
            }
        }

        public static string txtCloseEventSuccess {
            get {
                return ResourceManager.GetString("txtCloseEventSuccess", resourceCulture);
            }
        }

        public static string txtComments {
            get {
                return ResourceManager.GetString("txtComments", resourceCulture);
            }
        }

        public static string txtEvaluationMenu {
            get {
                return ResourceManager.GetString("txtEvaluationMenu", resourceCulture);
            }
        }

        public static string txtEvaluationTableHeader {
            get {
                return ResourceManager.GetString("txtEvaluationTableHeader", resourceCulture);
            }
        }

        public static string txtEventDetailHeader {
            get {
                return ResourceManager.GetString("txtEventDetailHeader", resourceCulture);
            }
        }

        public static string txtFilesHeader {
            get {
                return ResourceManager.GetString("txtFilesHeader", resourceCulture);
            }
        }

        public static string txtGallery {
            get {
                return ResourceManager.GetString("txtGallery", resourceCulture);
            }
        }

        public static string txtLectors {
            get {
                return ResourceManager.GetString("txtLectors", resourceCulture);
            }
        }

        public static string txtNoComments {
            get {
                return ResourceManager.GetString("txtNoComments", resourceCulture);
            }
        }

        public static string txtAddressNotSet {
            get {
                return ResourceManager.GetString("txtAddressNotSet", resourceCulture);
            }
        }

        public static string txtRegisterMapFound {
            get {
                return ResourceManager.GetString("txtRegisterMapFound", resourceCulture);
            }
        }

        public static string errDateEndAfterDateStart {
            get {
                return ResourceManager.GetString("errDateEndAfterDateStart", resourceCulture);
            }
        }

        public static string errDateEndAfterToday {
            get {
                return ResourceManager.GetString("errDateEndAfterToday", resourceCulture);
            }
        }

        public static string errDateStartAfterToday {
            get {
                return ResourceManager.GetString("errDateStartAfterToday", resourceCulture);
            }
        }

        public static string errDateWarnAfterToday {
            get {
                return ResourceManager.GetString("errDateWarnAfterToday", resourceCulture);
            }
        }

        public static string errDateWarnBeforeStart {
            get {
                return ResourceManager.GetString("errDateWarnBeforeStart", resourceCulture);
            }
        }

        public static string errBirthDateIsInvalid {
            get {
                return ResourceManager.GetString("errBirthDateIsInvalid", resourceCulture);
            }
        }

        public static string msgHtmlNotAllowed {
            get {
                return ResourceManager.GetString("msgHtmlNotAllowed", resourceCulture);
            }
        }

        public static string fldBirthDateFormat {
            get {
                return ResourceManager.GetString("fldBirthDateFormat", resourceCulture);
            }
        }

        public static string btnRegisterClick {
            get {
                return ResourceManager.GetString("btnRegisterClick", resourceCulture);
            }
        }

        public static string menuMyCalendar {
            get {
                return ResourceManager.GetString("menuMyCalendar", resourceCulture);
            }
        }

        public static string btnHideMap {
            get {
                return ResourceManager.GetString("btnHideMap", resourceCulture);
            }
        }

        public static string btnShowMap {
            get {
                return ResourceManager.GetString("btnShowMap", resourceCulture);
            }
        }

        public static string fldSendQAEmail {
            get {
                return ResourceManager.GetString("fldSendQAEmail", resourceCulture);
            }
        }

        public static string btnSend {
            get {
                return ResourceManager.GetString("btnSend", resourceCulture);
            }
        }

        public static string fldNotPublished {
            get {
                return ResourceManager.GetString("fldNotPublished", resourceCulture);
            }
        }

        public static string btnRefresh {
            get {
                return ResourceManager.GetString("btnRefresh", resourceCulture);
            }
        }

        public static string menuPrintCertificate {
            get {
                return ResourceManager.GetString("menuPrintCertificate", resourceCulture);
            }
        }

        public static string nextPage {
            get {
                return ResourceManager.GetString("nextPage", resourceCulture);
            }
        }

        public static string previousPage {
            get {
                return ResourceManager.GetString("previousPage", resourceCulture);
            }
        }

        public static string scrollUp {
            get {
                return ResourceManager.GetString("scrollUp", resourceCulture);
            }
        }

        public static string errCommentIsRequired {
            get {
                return ResourceManager.GetString("errCommentIsRequired", resourceCulture);
            }
        }

        public static string errGarantChangeNotAllowed {
            get {
                return ResourceManager.GetString("errGarantChangeNotAllowed", resourceCulture);
            }
        }

        public static string errInvalidPasswordOnly {
            get {
                return ResourceManager.GetString("errInvalidPasswordOnly", resourceCulture);
            }
        }

        public static string lblKnihaTahak {
            get {
                return ResourceManager.GetString("lblKnihaTahak", resourceCulture);
            }
        }

        public static string menuGalleries {
            get {
                return ResourceManager.GetString("menuGalleries", resourceCulture);
            }
        }

        public static string fldGalleryType {
            get {
                return ResourceManager.GetString("fldGalleryType", resourceCulture);
            }
        }

        public static string fldFirstPaymentDate {
            get {
                return ResourceManager.GetString("fldFirstPaymentDate", resourceCulture);
            }
        }

        public static string fldGeoUnit {
            get {
                return ResourceManager.GetString("fldGeoUnit", resourceCulture);
            }
        }

        public static string fldPosition {
            get {
                return ResourceManager.GetString("fldPosition", resourceCulture);
            }
        }

        public static string fldTherapyPrice {
            get {
                return ResourceManager.GetString("fldTherapyPrice", resourceCulture);
            }
        }

        public static string lblWhyRUS {
            get {
                return ResourceManager.GetString("lblWhyRUS", resourceCulture);
            }
        }

        public static string errDuplicitEmail {
            get {
                return ResourceManager.GetString("errDuplicitEmail", resourceCulture);
            }
        }

        public static string fldLoginShort {
            get {
                return ResourceManager.GetString("fldLoginShort", resourceCulture);
            }
        }

        public static string menuBook {
            get {
                return ResourceManager.GetString("menuBook", resourceCulture);
            }
        }

        public static string menuLectorOnEvents {
            get {
                return ResourceManager.GetString("menuLectorOnEvents", resourceCulture);
            }
        }

        public static string menuMainLectorOnEvents {
            get {
                return ResourceManager.GetString("menuMainLectorOnEvents", resourceCulture);
            }
        }

        public static string menuGuestOnEvents {
            get {
                return ResourceManager.GetString("menuGuestOnEvents", resourceCulture);
            }
        }

        public static string menuBookAbout {
            get {
                return ResourceManager.GetString("menuBookAbout", resourceCulture);
            }
        }

        public static string fldTherapyLanguages {
            get {
                return ResourceManager.GetString("fldTherapyLanguages", resourceCulture);
            }
        }

        public static string lblMoreInfo {
            get {
                return ResourceManager.GetString("lblMoreInfo", resourceCulture);
            }
        }

        public static string txtIsAssistant {
            get {
                return ResourceManager.GetString("txtIsAssistant", resourceCulture);
            }
        }

        public static string txtIsLector {
            get {
                return ResourceManager.GetString("txtIsLector", resourceCulture);
            }
        }

        public static string fldVATPayee {
            get {
                return ResourceManager.GetString("fldVATPayee", resourceCulture);
            }
        }

        public static string menuExport {
            get {
                return ResourceManager.GetString("menuExport", resourceCulture);
            }
        }

        public static string msgExportsUsersFull {
            get {
                return ResourceManager.GetString("msgExportsUsersFull", resourceCulture);
            }
        }

        public static string msgExportsUsersIncrement {
            get {
                return ResourceManager.GetString("msgExportsUsersIncrement", resourceCulture);
            }
        }

        public static string msgFinancialExports {
            get {
                return ResourceManager.GetString("msgFinancialExports", resourceCulture);
            }
        }

        public static string txtRegVATPayeeHint {
            get {
                return ResourceManager.GetString("txtRegVATPayeeHint", resourceCulture);
            }
        }

        public static string btnUsersExcelExportName {
            get {
                return ResourceManager.GetString("btnUsersExcelExportName", resourceCulture);
            }
        }

        public static string fldLastEventDate {
            get {
                return ResourceManager.GetString("fldLastEventDate", resourceCulture);
            }
        }

        public static string fldLastEventName {
            get {
                return ResourceManager.GetString("fldLastEventName", resourceCulture);
            }
        }

        public static string errDuplcitValue {
            get {
                return ResourceManager.GetString("errDuplcitValue", resourceCulture);
            }
        }

        public static string lblGarant {
            get {
                return ResourceManager.GetString("lblGarant", resourceCulture);
            }
        }

        public static string lblCooperationContract {
            get {
                return ResourceManager.GetString("lblCooperationContract", resourceCulture);
            }
        }

        public static string lblDownloadCooperationContract {
            get {
                return ResourceManager.GetString("lblDownloadCooperationContract", resourceCulture);
            }
        }

        public static string menuContractCommissions {
            get {
                return ResourceManager.GetString("menuContractCommissions", resourceCulture);
            }
        }

        public static string txtIsTerapeutist {
            get {
                return ResourceManager.GetString("txtIsTerapeutist", resourceCulture);
            }
        }

        public static string fldActive {
            get {
                return ResourceManager.GetString("fldActive", resourceCulture);
            }
        }

        public static string fldOouAccept {
            get {
                return ResourceManager.GetString("fldOouAccept", resourceCulture);
            }
        }

        public static string errAccountLockedUntil {
            get {
                return ResourceManager.GetString("errAccountLockedUntil", resourceCulture);
            }
        }

        public static string fldFunction {
            get {
                return ResourceManager.GetString("fldFunction", resourceCulture);
            }
        }

        public static string txtRusLevel {
            get {
                return ResourceManager.GetString("txtRusLevel", resourceCulture);
            }
        }

        public static string LoginName {
            get {
                return ResourceManager.GetString("LoginName", resourceCulture);
            }
        }

        public static string LoginNameError {
            get {
                return ResourceManager.GetString("LoginNameError", resourceCulture);
            }
        }

        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }

        public static string PasswordError {
            get {
                return ResourceManager.GetString("PasswordError", resourceCulture);
            }
        }

        public static string RememberMe {
            get {
                return ResourceManager.GetString("RememberMe", resourceCulture);
            }
        }

        public static string EmailError {
            get {
                return ResourceManager.GetString("EmailError", resourceCulture);
            }
        }

        public static string EmailErrorWrongFormat {
            get {
                return ResourceManager.GetString("EmailErrorWrongFormat", resourceCulture);
            }
        }

        public static string YourEmail {
            get {
                return ResourceManager.GetString("YourEmail", resourceCulture);
            }
        }

        public static string genderItemFemale {
            get {
                return ResourceManager.GetString("genderItemFemale", resourceCulture);
            }
        }

        public static string genderItemMale {
            get {
                return ResourceManager.GetString("genderItemMale", resourceCulture);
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

        public static string to_history_DISCOUNT3_0653 {
            get {
                return ResourceManager.GetString("to_history_DISCOUNT3_0653", resourceCulture);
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

        public static string to_history_DISTRIBUTORCODE_0651 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTORCODE_0651", resourceCulture);
            }
        }

        public static string to_history_DISTRIBUTOR_ACTION_CODE2_0653 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTOR_ACTION_CODE2_0653", resourceCulture);
            }
        }

        public static string to_history_DISTRIBUTOR_ACTION_CODE_0653 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTOR_ACTION_CODE_0653", resourceCulture);
            }
        }

        public static string to_history_DISTRIBUTOR_TONUMBER_0651 {
            get {
                return ResourceManager.GetString("to_history_DISTRIBUTOR_TONUMBER_0651", resourceCulture);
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

        public static string to_history_NOTE2_0651 {
            get {
                return ResourceManager.GetString("to_history_NOTE2_0651", resourceCulture);
            }
        }

        public static string to_history_NOTE_0651 {
            get {
                return ResourceManager.GetString("to_history_NOTE_0651", resourceCulture);
            }
        }

        public static string to_history_PAYMENTDUEDATE_0651 {
            get {
                return ResourceManager.GetString("to_history_PAYMENTDUEDATE_0651", resourceCulture);
            }
        }

        public static string to_history_PHARMACISTNAME_0651 {
            get {
                return ResourceManager.GetString("to_history_PHARMACISTNAME_0651", resourceCulture);
            }
        }

        public static string to_history_PHARMACIST_EMAIL_0651 {
            get {
                return ResourceManager.GetString("to_history_PHARMACIST_EMAIL_0651", resourceCulture);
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

        public static string to_history_PROFITABILITY_0651 {
            get {
                return ResourceManager.GetString("to_history_PROFITABILITY_0651", resourceCulture);
            }
        }

        public static string to_history_PROFIT_0653 {
            get {
                return ResourceManager.GetString("to_history_PROFIT_0653", resourceCulture);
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

        public static string msgOrderEnoughStockValidator_LowStockOnProduct {
            get {
                return ResourceManager.GetString("msgOrderEnoughStockValidator_LowStockOnProduct", resourceCulture);
            }
        }

        public static string msgOrderEnoughStockValidator_CouldNotCheckStockOnTheServer {
            get {
                return ResourceManager.GetString("msgOrderEnoughStockValidator_CouldNotCheckStockOnTheServer", resourceCulture);
            }
        }

        public static string msgOrderEnoughStockValidator_ProductNotFound {
            get {
                return ResourceManager.GetString("msgOrderEnoughStockValidator_ProductNotFound", resourceCulture);
            }
        }
    }
}
