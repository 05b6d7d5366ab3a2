namespace Dalnetix.Resources.SR {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Messages() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalnetix.Resources.SR.Messages", typeof(Messages).Assembly);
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

        public static string Created {
            get {
                return ResourceManager.GetString("Created", resourceCulture);
            }
        }
        
        public static string DSDuplicateActivityForInstitution {
            get {
                return ResourceManager.GetString("DSDuplicateActivityForInstitution", resourceCulture);
            }
        }
        
        public static string err_ActOverLimit {
            get {
                return ResourceManager.GetString("err_ActOverLimit", resourceCulture);
            }
        }
        
        public static string errDigisignAction_AllEmbeddedSignersHaveSignedButEnvelopeHasNotBeenYetCompleted {
            get {
                return ResourceManager.GetString("errDigisignAction_AllEmbeddedSignersHaveSignedButEnvelopeHasNotBeenYetCompleted", resourceCulture);
            }
        }
        
        public static string errDigisignAction_DigisignAPI_NotAvailable {
            get {
                return ResourceManager.GetString("errDigisignAction_DigisignAPI_NotAvailable", resourceCulture);
            }
        }
        
        public static string errDigisignAction_DigisignEnvelopeFailedToCancel {
            get {
                return ResourceManager.GetString("errDigisignAction_DigisignEnvelopeFailedToCancel", resourceCulture);
            }
        }
        
        public static string errDigisignAction_DigisignEnvelopeFailedToSend {
            get {
                return ResourceManager.GetString("errDigisignAction_DigisignEnvelopeFailedToSend", resourceCulture);
            }
        }
        
        public static string errDigisignAction_DigisignTemplateSettingsNotFound {
            get {
                return ResourceManager.GetString("errDigisignAction_DigisignTemplateSettingsNotFound", resourceCulture);
            }
        }
        
        public static string errDigisignAction_EnvelopeCFKeyNotconfigured {
            get {
                return ResourceManager.GetString("errDigisignAction_EnvelopeCFKeyNotconfigured", resourceCulture);
            }
        }
        
        public static string errDigisignAction_EnvelopeSignDateCFKeyNotconfigured {
            get {
                return ResourceManager.GetString("errDigisignAction_EnvelopeSignDateCFKeyNotconfigured", resourceCulture);
            }
        }
        
        public static string errDigisignAction_NoMatchingDocumentsToSign {
            get {
                return ResourceManager.GetString("errDigisignAction_NoMatchingDocumentsToSign", resourceCulture);
            }
        }
        
        public static string errDigisignAction_RecipientsWithoutEmail {
            get {
                return ResourceManager.GetString("errDigisignAction_RecipientsWithoutEmail", resourceCulture);
            }
        }
        
        public static string errDigisignAction_RecipientsWithoutMobile {
            get {
                return ResourceManager.GetString("errDigisignAction_RecipientsWithoutMobile", resourceCulture);
            }
        }
        
        public static string errDigisignApiClient_DigisignTemplateNotFound {
            get {
                return ResourceManager.GetString("errDigisignApiClient_DigisignTemplateNotFound", resourceCulture);
            }
        }
        
        public static string errDigisignApiClient_FailedToCreatePlaceholder {
            get {
                return ResourceManager.GetString("errDigisignApiClient_FailedToCreatePlaceholder", resourceCulture);
            }
        }
        
        public static string errDigisignApiClient_FailedToMatchCRMAttachments {
            get {
                return ResourceManager.GetString("errDigisignApiClient_FailedToMatchCRMAttachments", resourceCulture);
            }
        }
        
        public static string errDigisignApiClient_FailedToMatchTemplateDocuments {
            get {
                return ResourceManager.GetString("errDigisignApiClient_FailedToMatchTemplateDocuments", resourceCulture);
            }
        }
        
        public static string errDigisignApiClient_FailedToSendEnvelope {
            get {
                return ResourceManager.GetString("errDigisignApiClient_FailedToSendEnvelope", resourceCulture);
            }
        }
        
        public static string errDigisignApiClient_FailedToUpdateRecipient {
            get {
                return ResourceManager.GetString("errDigisignApiClient_FailedToUpdateRecipient", resourceCulture);
            }
        }
        
        public static string error_ActClosed {
            get {
                return ResourceManager.GetString("error_ActClosed", resourceCulture);
            }
        }
        
        public static string error_ActCount {
            get {
                return ResourceManager.GetString("error_ActCount", resourceCulture);
            }
        }
        
        public static string error_activityClosed {
            get {
                return ResourceManager.GetString("error_activityClosed", resourceCulture);
            }
        }
        
        public static string error_activityinweekend {
            get {
                return ResourceManager.GetString("error_activityinweekend", resourceCulture);
            }
        }
        
        public static string error_ActivityWithoutNote {
            get {
                return ResourceManager.GetString("error_ActivityWithoutNote", resourceCulture);
            }
        }
        
        public static string error_ActNotFinalState {
            get {
                return ResourceManager.GetString("error_ActNotFinalState", resourceCulture);
            }
        }
        
        public static string error_BP_budgetExceeded {
            get {
                return ResourceManager.GetString("error_BP_budgetExceeded", resourceCulture);
            }
        }
        
        public static string error_BP_maxBonusExceeded {
            get {
                return ResourceManager.GetString("error_BP_maxBonusExceeded", resourceCulture);
            }
        }
        
        public static string error_CarNotValid {
            get {
                return ResourceManager.GetString("error_CarNotValid", resourceCulture);
            }
        }
        
        public static string error_Closed {
            get {
                return ResourceManager.GetString("error_Closed", resourceCulture);
            }
        }
        
        public static string error_CreateTOForbidden {
            get {
                return ResourceManager.GetString("error_CreateTOForbidden", resourceCulture);
            }
        }
        
        public static string error_DateClosed {
            get {
                return ResourceManager.GetString("error_DateClosed", resourceCulture);
            }
        }
        
        public static string error_DateFuture {
            get {
                return ResourceManager.GetString("error_DateFuture", resourceCulture);
            }
        }
        
        public static string error_DayCoverageByActivitiesValidator {
            get {
                return ResourceManager.GetString("error_DayCoverageByActivitiesValidator", resourceCulture);
            }
        }
        
        public static string error_DiaryClosed {
            get {
                return ResourceManager.GetString("error_DiaryClosed", resourceCulture);
            }
        }
        
        public static string error_DS_duplicate_product {
            get {
                return ResourceManager.GetString("error_DS_duplicate_product", resourceCulture);
            }
        }
        
        public static string error_DS_expired_product {
            get {
                return ResourceManager.GetString("error_DS_expired_product", resourceCulture);
            }
        }
        
        public static string error_DuplicateOrder {
            get {
                return ResourceManager.GetString("error_DuplicateOrder", resourceCulture);
            }
        }
        
        public static string error_emailDuplicate {
            get {
                return ResourceManager.GetString("error_emailDuplicate", resourceCulture);
            }
        }
        
        public static string error_emailFormat {
            get {
                return ResourceManager.GetString("error_emailFormat", resourceCulture);
            }
        }
        
        public static string error_emailMissing {
            get {
                return ResourceManager.GetString("error_emailMissing", resourceCulture);
            }
        }
        
        public static string error_FOD {
            get {
                return ResourceManager.GetString("error_FOD", resourceCulture);
            }
        }
        
        public static string error_FullDayCheckValidator {
            get {
                return ResourceManager.GetString("error_FullDayCheckValidator", resourceCulture);
            }
        }
        
        public static string error_Future {
            get {
                return ResourceManager.GetString("error_Future", resourceCulture);
            }
        }
        
        public static string error_GPS {
            get {
                return ResourceManager.GetString("error_GPS", resourceCulture);
            }
        }
        
        public static string error_HalfDayCheckValidator {
            get {
                return ResourceManager.GetString("error_HalfDayCheckValidator", resourceCulture);
            }
        }
        
        public static string error_Holiday {
            get {
                return ResourceManager.GetString("error_Holiday", resourceCulture);
            }
        }
        
        public static string error_invalidActionWithHint {
            get {
                return ResourceManager.GetString("error_invalidActionWithHint", resourceCulture);
            }
        }
        
        public static string error_linkexist {
            get {
                return ResourceManager.GetString("error_linkexist", resourceCulture);
            }
        }
        
        public static string error_MaxProductPiecesFromRepPerDateRangeValidator {
            get {
                return ResourceManager.GetString("error_MaxProductPiecesFromRepPerDateRangeValidator", resourceCulture);
            }
        }
        
        public static string error_multiday {
            get {
                return ResourceManager.GetString("error_multiday", resourceCulture);
            }
        }
        
        public static string error_noactivity {
            get {
                return ResourceManager.GetString("error_noactivity", resourceCulture);
            }
        }
        
        public static string error_noContractEntryFilled {
            get {
                return ResourceManager.GetString("error_noContractEntryFilled", resourceCulture);
            }
        }
        
        public static string error_noemail {
            get {
                return ResourceManager.GetString("error_noemail", resourceCulture);
            }
        }
        
        public static string error_NotClosed {
            get {
                return ResourceManager.GetString("error_NotClosed", resourceCulture);
            }
        }
        
        public static string error_OrderInThePast {
            get {
                return ResourceManager.GetString("error_OrderInThePast", resourceCulture);
            }
        }
        
        public static string error_patienttype {
            get {
                return ResourceManager.GetString("error_patienttype", resourceCulture);
            }
        }
        
        public static string error_PregabalinAtLeastOne {
            get {
                return ResourceManager.GetString("error_PregabalinAtLeastOne", resourceCulture);
            }
        }
        
        public static string error_PreVisitCheckValidator {
            get {
                return ResourceManager.GetString("error_PreVisitCheckValidator", resourceCulture);
            }
        }
        
        public static string error_ReadOnlyProfile {
            get {
                return ResourceManager.GetString("error_ReadOnlyProfile", resourceCulture);
            }
        }
        
        public static string error_ReadOnlyUserProfile {
            get {
                return ResourceManager.GetString("error_ReadOnlyUserProfile", resourceCulture);
            }
        }
        
        public static string error_relationToSelf {
            get {
                return ResourceManager.GetString("error_relationToSelf", resourceCulture);
            }
        }
        
        public static string error_reportNotAuthorized {
            get {
                return ResourceManager.GetString("error_reportNotAuthorized", resourceCulture);
            }
        }
        
        public static string error_reportNotFound {
            get {
                return ResourceManager.GetString("error_reportNotFound", resourceCulture);
            }
        }
        
        public static string error_SalesDiscountNotValid {
            get {
                return ResourceManager.GetString("error_SalesDiscountNotValid", resourceCulture);
            }
        }
        
        public static string error_stateAllowDeleteWhItem {
            get {
                return ResourceManager.GetString("error_stateAllowDeleteWhItem", resourceCulture);
            }
        }
        
        public static string error_stockLimit {
            get {
                return ResourceManager.GetString("error_stockLimit", resourceCulture);
            }
        }
        
        public static string error_targetdeleted {
            get {
                return ResourceManager.GetString("error_targetdeleted", resourceCulture);
            }
        }
        
        public static string error_TemplateNotValid {
            get {
                return ResourceManager.GetString("error_TemplateNotValid", resourceCulture);
            }
        }
        
        public static string error_TOPreconditionValidator {
            get {
                return ResourceManager.GetString("error_TOPreconditionValidator", resourceCulture);
            }
        }
        
        public static string error_Week {
            get {
                return ResourceManager.GetString("error_Week", resourceCulture);
            }
        }
        
        public static string error_whFutureDate {
            get {
                return ResourceManager.GetString("error_whFutureDate", resourceCulture);
            }
        }
        
        public static string errSetFieldAction_ExpressionCalculationFailed {
            get {
                return ResourceManager.GetString("errSetFieldAction_ExpressionCalculationFailed", resourceCulture);
            }
        }
        
        public static string errSetFieldAction_FieldNotFound {
            get {
                return ResourceManager.GetString("errSetFieldAction_FieldNotFound", resourceCulture);
            }
        }

        public static string errTargetFromDatabaseMaxOccurenceInCalendarYearValidator {
            get {
                return ResourceManager.GetString("errTargetFromDatabaseMaxOccurenceInCalendarYearValidator", resourceCulture);
            }
        }

        public static string history_ADDLINE1_0011 {
            get {
                return ResourceManager.GetString("history_ADDLINE1_0011", resourceCulture);
            }
        }
        
        public static string history_AMOUNT_3140 {
            get {
                return ResourceManager.GetString("history_AMOUNT_3140", resourceCulture);
            }
        }
        
        public static string history_BIRTHDATE_0010 {
            get {
                return ResourceManager.GetString("history_BIRTHDATE_0010", resourceCulture);
            }
        }
        
        public static string history_CITY_0011 {
            get {
                return ResourceManager.GetString("history_CITY_0011", resourceCulture);
            }
        }
        
        public static string history_COMMISSIONBASE_3140 {
            get {
                return ResourceManager.GetString("history_COMMISSIONBASE_3140", resourceCulture);
            }
        }
        
        public static string history_ContractDomain {
            get {
                return ResourceManager.GetString("history_ContractDomain", resourceCulture);
            }
        }
        
        public static string history_DESCRIPTION_0950 {
            get {
                return ResourceManager.GetString("history_DESCRIPTION_0950", resourceCulture);
            }
        }
        
        public static string history_DIC_0012 {
            get {
                return ResourceManager.GetString("history_DIC_0012", resourceCulture);
            }
        }
        
        public static string history_DUEDATE_0950 {
            get {
                return ResourceManager.GetString("history_DUEDATE_0950", resourceCulture);
            }
        }
        
        public static string history_EMAIL_0090 {
            get {
                return ResourceManager.GetString("history_EMAIL_0090", resourceCulture);
            }
        }
        
        public static string history_EMAILHOME_0011 {
            get {
                return ResourceManager.GetString("history_EMAILHOME_0011", resourceCulture);
            }
        }
        
        public static string history_EMAILWORK_0011 {
            get {
                return ResourceManager.GetString("history_EMAILWORK_0011", resourceCulture);
            }
        }

        public static string history_envelopeCompleted {
            get {
                return ResourceManager.GetString("history_envelopeCompleted", resourceCulture);
            }
        }

        public static string history_FNAME_0010 {
            get {
                return ResourceManager.GetString("history_FNAME_0010", resourceCulture);
            }
        }
        
        public static string history_GENDER_0010 {
            get {
                return ResourceManager.GetString("history_GENDER_0010", resourceCulture);
            }
        }
        
        public static string history_IBAN_0012 {
            get {
                return ResourceManager.GetString("history_IBAN_0012", resourceCulture);
            }
        }
        
        public static string history_ICO_0012 {
            get {
                return ResourceManager.GetString("history_ICO_0012", resourceCulture);
            }
        }
        
        public static string history_ID_0023_ATTENDEESTATUS {
            get {
                return ResourceManager.GetString("history_ID_0023_ATTENDEESTATUS", resourceCulture);
            }
        }
        
        public static string history_ID_0023_COSTATETYPE {
            get {
                return ResourceManager.GetString("history_ID_0023_COSTATETYPE", resourceCulture);
            }
        }
        
        public static string history_ID_0023_INSTTYPE {
            get {
                return ResourceManager.GetString("history_ID_0023_INSTTYPE", resourceCulture);
            }
        }
        
        public static string history_ID_0023_PRIORITY {
            get {
                return ResourceManager.GetString("history_ID_0023_PRIORITY", resourceCulture);
            }
        }
        
        public static string history_ID_0023_STATE {
            get {
                return ResourceManager.GetString("history_ID_0023_STATE", resourceCulture);
            }
        }
        
        public static string history_ID_0090_OWNER {
            get {
                return ResourceManager.GetString("history_ID_0090_OWNER", resourceCulture);
            }
        }
        
        public static string history_ID_0110_COUNTRY {
            get {
                return ResourceManager.GetString("history_ID_0110_COUNTRY", resourceCulture);
            }
        }
        
        public static string history_INCIDENT_0651 {
            get {
                return ResourceManager.GetString("history_INCIDENT_0651", resourceCulture);
            }
        }
        
        public static string history_ISACTIVE_0011 {
            get {
                return ResourceManager.GetString("history_ISACTIVE_0011", resourceCulture);
            }
        }
        
        public static string history_LNAME_0010 {
            get {
                return ResourceManager.GetString("history_LNAME_0010", resourceCulture);
            }
        }
        
        public static string history_LOGIN_0090 {
            get {
                return ResourceManager.GetString("history_LOGIN_0090", resourceCulture);
            }
        }
        
        public static string history_NAME_0012 {
            get {
                return ResourceManager.GetString("history_NAME_0012", resourceCulture);
            }
        }
        
        public static string history_NAME_0090 {
            get {
                return ResourceManager.GetString("history_NAME_0090", resourceCulture);
            }
        }
        
        public static string history_NAME_3131 {
            get {
                return ResourceManager.GetString("history_NAME_3131", resourceCulture);
            }
        }
        
        public static string history_PHONE_0090 {
            get {
                return ResourceManager.GetString("history_PHONE_0090", resourceCulture);
            }
        }
        
        public static string history_PHONECELL_0011 {
            get {
                return ResourceManager.GetString("history_PHONECELL_0011", resourceCulture);
            }
        }
        
        public static string history_PHONEWORK1_0011 {
            get {
                return ResourceManager.GetString("history_PHONEWORK1_0011", resourceCulture);
            }
        }
        
        public static string history_RC_0010 {
            get {
                return ResourceManager.GetString("history_RC_0010", resourceCulture);
            }
        }
        
        public static string history_recipientAuthFailed {
            get {
                return ResourceManager.GetString("history_recipientAuthFailed", resourceCulture);
            }
        }
        
        public static string history_recipientCancelled {
            get {
                return ResourceManager.GetString("history_recipientCancelled", resourceCulture);
            }
        }
        
        public static string history_recipientDeclined {
            get {
                return ResourceManager.GetString("history_recipientDeclined", resourceCulture);
            }
        }
        
        public static string history_recipientDelivered {
            get {
                return ResourceManager.GetString("history_recipientDelivered", resourceCulture);
            }
        }
        
        public static string history_recipientDisapproved {
            get {
                return ResourceManager.GetString("history_recipientDisapproved", resourceCulture);
            }
        }
        
        public static string history_recipientDownloaded {
            get {
                return ResourceManager.GetString("history_recipientDownloaded", resourceCulture);
            }
        }
        
        public static string history_recipientNonDelivered {
            get {
                return ResourceManager.GetString("history_recipientNonDelivered", resourceCulture);
            }
        }
        
        public static string history_recipientSent {
            get {
                return ResourceManager.GetString("history_recipientSent", resourceCulture);
            }
        }
        
        public static string history_recipientSigned {
            get {
                return ResourceManager.GetString("history_recipientSigned", resourceCulture);
            }
        }
        
        public static string history_RESOLVED_0950 {
            get {
                return ResourceManager.GetString("history_RESOLVED_0950", resourceCulture);
            }
        }

        public static string history_TaskAssignmentCreated {
            get {
                return ResourceManager.GetString("history_TaskAssignmentCreated", resourceCulture);
            }
        }

        public static string history_TaskAssignmentUpdated {
            get {
                return ResourceManager.GetString("history_TaskAssignmentUpdated", resourceCulture);
            }
        }

        public static string history_TaskCommentCreated {
            get {
                return ResourceManager.GetString("history_TaskCommentCreated", resourceCulture);
            }
        }

        public static string history_TaskCommentUpdated {
            get {
                return ResourceManager.GetString("history_TaskCommentUpdated", resourceCulture);
            }
        }

        public static string history_TaskDom {
            get {
                return ResourceManager.GetString("history_TaskDom", resourceCulture);
            }
        }

        public static string history_TaskLinkCreated {
            get {
                return ResourceManager.GetString("history_TaskLinkCreated", resourceCulture);
            }
        }
        
        public static string history_TaskLinkDeleted {
            get {
                return ResourceManager.GetString("history_TaskLinkDeleted", resourceCulture);
            }
        }

        public static string history_TaskLinkUpdated {
            get {
                return ResourceManager.GetString("history_TaskLinkUpdated", resourceCulture);
            }
        }

        public static string history_TEXTPLAIN_0070 {
            get {
                return ResourceManager.GetString("history_TEXTPLAIN_0070", resourceCulture);
            }
        }
        
        public static string history_TITLE_0950 {
            get {
                return ResourceManager.GetString("history_TITLE_0950", resourceCulture);
            }
        }
        
        public static string history_TITLE1_0010 {
            get {
                return ResourceManager.GetString("history_TITLE1_0010", resourceCulture);
            }
        }
        
        public static string history_TITLE2_0010 {
            get {
                return ResourceManager.GetString("history_TITLE2_0010", resourceCulture);
            }
        }
        
        public static string history_ZIP_0011 {
            get {
                return ResourceManager.GetString("history_ZIP_0011", resourceCulture);
            }
        }
        
        public static string InvalidUserName {
            get {
                return ResourceManager.GetString("InvalidUserName", resourceCulture);
            }
        }
        
        public static string msg_errlogin {
            get {
                return ResourceManager.GetString("msg_errlogin", resourceCulture);
            }
        }
        
        public static string msg_notg {
            get {
                return ResourceManager.GetString("msg_notg", resourceCulture);
            }
        }
        
        public static string msg_notspp {
            get {
                return ResourceManager.GetString("msg_notspp", resourceCulture);
            }
        }
        
        public static string msg_ordersynchronized {
            get {
                return ResourceManager.GetString("msg_ordersynchronized", resourceCulture);
            }
        }
        
        public static string msg_savecrchanges {
            get {
                return ResourceManager.GetString("msg_savecrchanges", resourceCulture);
            }
        }
        
        public static string msg_saveorderchanges {
            get {
                return ResourceManager.GetString("msg_saveorderchanges", resourceCulture);
            }
        }
        
        public static string msg_usebrw {
            get {
                return ResourceManager.GetString("msg_usebrw", resourceCulture);
            }
        }
        
        public static string msgAccountLocked {
            get {
                return ResourceManager.GetString("msgAccountLocked", resourceCulture);
            }
        }
        
        public static string msgActivityCount {
            get {
                return ResourceManager.GetString("msgActivityCount", resourceCulture);
            }
        }
        
        public static string msgActivityCountDescription {
            get {
                return ResourceManager.GetString("msgActivityCountDescription", resourceCulture);
            }
        }
        
        public static string msgBulkCopyProfiles {
            get {
                return ResourceManager.GetString("msgBulkCopyProfiles", resourceCulture);
            }
        }
        
        public static string msgCPAutoRejected {
            get {
                return ResourceManager.GetString("msgCPAutoRejected", resourceCulture);
            }
        }
        
        public static string msgDeviceNotAuthorized {
            get {
                return ResourceManager.GetString("msgDeviceNotAuthorized", resourceCulture);
            }
        }
        
        public static string msgDigisignCancelEnvelopeEmailBody {
            get {
                return ResourceManager.GetString("msgDigisignCancelEnvelopeEmailBody", resourceCulture);
            }
        }
        
        public static string msgInstitutionActivityCount {
            get {
                return ResourceManager.GetString("msgInstitutionActivityCount", resourceCulture);
            }
        }
        
        public static string msgInvalidEmail {
            get {
                return ResourceManager.GetString("msgInvalidEmail", resourceCulture);
            }
        }
        
        public static string msgInvalidSignature {
            get {
                return ResourceManager.GetString("msgInvalidSignature", resourceCulture);
            }
        }
        
        public static string msgMustChangePassword {
            get {
                return ResourceManager.GetString("msgMustChangePassword", resourceCulture);
            }
        }
        
        public static string msgOrderCount {
            get {
                return ResourceManager.GetString("msgOrderCount", resourceCulture);
            }
        }
        
        public static string msgOrderCountDescription {
            get {
                return ResourceManager.GetString("msgOrderCountDescription", resourceCulture);
            }
        }
        
        public static string msgOrderCustomTotal {
            get {
                return ResourceManager.GetString("msgOrderCustomTotal", resourceCulture);
            }
        }
        
        public static string msgOrderCustomTotalDiscount {
            get {
                return ResourceManager.GetString("msgOrderCustomTotalDiscount", resourceCulture);
            }
        }
        
        public static string msgOrderCustomTotalFreePcs {
            get {
                return ResourceManager.GetString("msgOrderCustomTotalFreePcs", resourceCulture);
            }
        }
        
        public static string msgOrderCustomTotalNetPrice {
            get {
                return ResourceManager.GetString("msgOrderCustomTotalNetPrice", resourceCulture);
            }
        }
        
        public static string msgOrderTotal {
            get {
                return ResourceManager.GetString("msgOrderTotal", resourceCulture);
            }
        }
        
        public static string msgOtherActivityCount {
            get {
                return ResourceManager.GetString("msgOtherActivityCount", resourceCulture);
            }
        }
        
        public static string msgPasswordLoginDisabled {
            get {
                return ResourceManager.GetString("msgPasswordLoginDisabled", resourceCulture);
            }
        }
        
        public static string msgPasswordChangeDisabled {
            get {
                return ResourceManager.GetString("msgPasswordChangeDisabled", resourceCulture);
            }
        }
        
        public static string msgPasswordChangeError {
            get {
                return ResourceManager.GetString("msgPasswordChangeError", resourceCulture);
            }
        }
        
        public static string msgPasswordExpiration {
            get {
                return ResourceManager.GetString("msgPasswordExpiration", resourceCulture);
            }
        }
        
        public static string msgPasswordHistory {
            get {
                return ResourceManager.GetString("msgPasswordHistory", resourceCulture);
            }
        }
        
        public static string msgPasswordResetDisabled {
            get {
                return ResourceManager.GetString("msgPasswordResetDisabled", resourceCulture);
            }
        }
        
        public static string msgPasswordTooSimple {
            get {
                return ResourceManager.GetString("msgPasswordTooSimple", resourceCulture);
            }
        }
        
        public static string msgPasswordWarnExpiration {
            get {
                return ResourceManager.GetString("msgPasswordWarnExpiration", resourceCulture);
            }
        }
        
        public static string msgPersonActivityCount {
            get {
                return ResourceManager.GetString("msgPersonActivityCount", resourceCulture);
            }
        }
        
        public static string msgProductNotFound {
            get {
                return ResourceManager.GetString("msgProductNotFound", resourceCulture);
            }
        }
        
        public static string msgPwdChangeConfirm {
            get {
                return ResourceManager.GetString("msgPwdChangeConfirm", resourceCulture);
            }
        }
        
        public static string msgSyncTooManyItems {
            get {
                return ResourceManager.GetString("msgSyncTooManyItems", resourceCulture);
            }
        }
        
        public static string msgTrackingDiaryCount {
            get {
                return ResourceManager.GetString("msgTrackingDiaryCount", resourceCulture);
            }
        }
        
        public static string msgTrackingDiaryCountDescription {
            get {
                return ResourceManager.GetString("msgTrackingDiaryCountDescription", resourceCulture);
            }
        }
        
        public static string msgWrongPassword {
            get {
                return ResourceManager.GetString("msgWrongPassword", resourceCulture);
            }
        }
        
        public static string PasswordMismatch {
            get {
                return ResourceManager.GetString("PasswordMismatch", resourceCulture);
            }
        }
        
        public static string PasswordRequireLower {
            get {
                return ResourceManager.GetString("PasswordRequireLower", resourceCulture);
            }
        }
        
        public static string PasswordRequireNonLetterOrDigit {
            get {
                return ResourceManager.GetString("PasswordRequireNonLetterOrDigit", resourceCulture);
            }
        }
        
        public static string PasswordRequiresDigit {
            get {
                return ResourceManager.GetString("PasswordRequiresDigit", resourceCulture);
            }
        }
        
        public static string PasswordRequiresUniqueChars {
            get {
                return ResourceManager.GetString("PasswordRequiresUniqueChars", resourceCulture);
            }
        }
        
        public static string PasswordRequiresUpper {
            get {
                return ResourceManager.GetString("PasswordRequiresUpper", resourceCulture);
            }
        }
        
        public static string PasswordTooShort {
            get {
                return ResourceManager.GetString("PasswordTooShort", resourceCulture);
            }
        }
        
        public static string relation_influencerDirectName {
            get {
                return ResourceManager.GetString("relation_influencerDirectName", resourceCulture);
            }
        }
        
        public static string relation_influencerReversedName {
            get {
                return ResourceManager.GetString("relation_influencerReversedName", resourceCulture);
            }
        }
        
        public static string warning_activityinweekend {
            get {
                return ResourceManager.GetString("warning_activityinweekend", resourceCulture);
            }
        }
        
        public static string warning_DayMaxActivityDurationValidator {
            get {
                return ResourceManager.GetString("warning_DayMaxActivityDurationValidator", resourceCulture);
            }
        }
        
        public static string warning_FullDayCheckValidator {
            get {
                return ResourceManager.GetString("warning_FullDayCheckValidator", resourceCulture);
            }
        }
        
        public static string warning_HalfDayCheckValidator {
            get {
                return ResourceManager.GetString("warning_HalfDayCheckValidator", resourceCulture);
            }
        }
        
        public static string warning_MaxExpensePerPersonInDateRangeValidatorQ_2000 {
            get {
                return ResourceManager.GetString("warning_MaxExpensePerPersonInDateRangeValidatorQ_2000", resourceCulture);
            }
        }
        
        public static string warning_MaxExpensePerPersonInDateRangeValidatorY_5000 {
            get {
                return ResourceManager.GetString("warning_MaxExpensePerPersonInDateRangeValidatorY_5000", resourceCulture);
            }
        }
        
        public static string warning_OneActivityPerDay {
            get {
                return ResourceManager.GetString("warning_OneActivityPerDay", resourceCulture);
            }
        }
    }
}
