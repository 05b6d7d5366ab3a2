namespace dalnetix.Client.Win.SharedStrings.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        ///   Looks up a localized string similar to For easier verification and repetition usage, please describe below changes you are requestion, for which institutions and inside what activities.
        /// </summary>
        public static string UR_ReportDuplicityInstitution_ToolTip {
            get {
                // The key passed to GetString must match the resource name exactly, including
                // case, because ResourceManager lookups are case-sensitive by default. If the key
                // is absent from every culture's resources, GetString returns null rather than
                // throwing, so a typo here only shows up as a blank tooltip.
                return ResourceManager.GetString("UR_ReportDuplicityInstitution_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplikát - osoba.
        /// </summary>
        public static string UR_ReportDuplicityPerson {
            get {
                // Every getter calls GetString on each access instead of keeping the result. A
                // change to the culture used for lookup therefore shows up on the next read.
                return ResourceManager.GetString("UR_ReportDuplicityPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For easier verification and repetition usage, please describe below changes you are requestion, for which persons and inside what activities.
        /// </summary>
        public static string UR_ReportDuplicityPerson_ToolTip {
            get {
                return ResourceManager.GetString("UR_ReportDuplicityPerson_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing KSE data.
        /// </summary>
        public static string UR_ReportMissingSales {
            get {
                return ResourceManager.GetString("UR_ReportMissingSales", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to As you had visits beyond your allowed limits, missing data needs to be provided (WD price, external sales).
        /// </summary>
        public static string UR_ReportMissingSales_ToolTip {
            // The tooltip explains why the missing-sales request exists: visits beyond the allowed
            // limits.
            get {
                return ResourceManager.GetString("UR_ReportMissingSales_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit the Request.
        /// </summary>
        public static string UR_SUBMIT_LBL {
            get {
                return ResourceManager.GetString("UR_SUBMIT_LBL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select update request type.
        /// </summary>
        public static string UR_TypeSelFRM {
            get {
                return ResourceManager.GetString("UR_TypeSelFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity Owner.
        /// </summary>
        public static string urActivityOwner {
            get {
                return ResourceManager.GetString("urActivityOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Closed.
        /// </summary>
        public static string urDateClosed {
            get {
                return ResourceManager.GetString("urDateClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date Created.
        /// </summary>
        public static string urDateCreated {
            get {
                return ResourceManager.GetString("urDateCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note.
        /// </summary>
        public static string urNote {
            get {
                return ResourceManager.GetString("urNote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string urOwner {
            get {
                return ResourceManager.GetString("urOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string urState {
            get {
                return ResourceManager.GetString("urState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Planned Date.
        /// </summary>
        public static string urVisitDate {
            get {
                return ResourceManager.GetString("urVisitDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data from eRD.
        /// </summary>
        public static string usePersonsCache {
            get {
                return ResourceManager.GetString("usePersonsCache", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property has no doc comment, but its lookup works like every other property here.
        /// </summary>
        public static string User_Last_Checkin {
            get {
                return ResourceManager.GetString("User_Last_Checkin", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text comes from the resource file only and is looked up on each access, so the value
        /// for the current culture is never cached.
        /// </summary>
        public static string User_Last_Sync {
            get {
                return ResourceManager.GetString("User_Last_Sync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity Frequency.
        /// </summary>
        public static string UserActivityFrequency {
            get {
                return ResourceManager.GetString("UserActivityFrequency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New User Update Request.
        /// </summary>
        public static string UserUpdateRequest_frmCaption {
            get {
                return ResourceManager.GetString("UserUpdateRequest_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string UserVO {
            get {
                return ResourceManager.GetString("UserVO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm&lt;br/&gt;completion.
        /// </summary>
        public static string valCaptionConfirmComplete {
            // The value contains an HTML line break tag, so it is meant for a control that renders
            // that markup. A plain Windows Forms label or message box would show the tag
            // characters as they are.
            get {
                return ResourceManager.GetString("valCaptionConfirmComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm&lt;br/&gt;deletion.
        /// </summary>
        public static string valCaptionConfirmDelete {
            get {
                return ResourceManager.GetString("valCaptionConfirmDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected item doesn&apos;t exist on list.{0}Please select again.
        /// </summary>
        public static string valComboItemNotOnList {
            // The text contains {0} where the separator goes, between the sentence and "Please
            // select again". The caller supplies it, for example Environment.NewLine. Showing the
            // string without formatting leaves a literal "{0}" in the message.
            get {
                return ResourceManager.GetString("valComboItemNotOnList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The duration can not be less than one hour.
        /// </summary>
        public static string valDuration {
            // The one-hour minimum is stated in the message only. Any check that raises it has to
            // match this text.
            get {
                return ResourceManager.GetString("valDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hotline Email is missing.
        /// </summary>
        public static string valHotlineEmail {
            get {
                return ResourceManager.GetString("valHotlineEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment has to be provided!.
        /// </summary>
        public static string validationErrorAttachmentMustBeProvided {
            get {
                return ResourceManager.GetString("validationErrorAttachmentMustBeProvided", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attachment has to be provided when G2N type is {0} and state is {1}!.
        /// </summary>
        public static string validationErrorAttachmentMustBeProvidedWhenFieldValuesAreMet {
            // The text has two placeholders, {0} for the G2N type and {1} for the state, in that
            // order. Callers must pass both arguments to string.Format. Too few arguments throws
            // FormatException, and a translation that reorders or drops a placeholder changes
            // which value appears where. Example: type "A" and state "Closed" give "...when G2N
            // type is A and state is Closed!".
            get {
                return ResourceManager.GetString("validationErrorAttachmentMustBeProvidedWhenFieldValuesAreMet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the amount in CZK.
        /// </summary>
        public static string valmsgAmount {
            // The currency is written into the text itself. Switching currency means editing each
            // translation, because nothing is passed in as an argument.
            get {
                return ResourceManager.GetString("valmsgAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation.
        /// </summary>
        public static string valMsgboxTitle {
            get {
                return ResourceManager.GetString("valMsgboxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify contract.
        /// </summary>
        public static string valmsgCommissionContractMissing {
            get {
                return ResourceManager.GetString("valmsgCommissionContractMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify date.
        /// </summary>
        public static string valmsgCommissionDateMissing {
            get {
                return ResourceManager.GetString("valmsgCommissionDateMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm&lt;br/&gt;completion.
        /// </summary>
        public static string valmsgCompletionConfirm {
            // The text matches valCaptionConfirmComplete, but it is a separate key that can be
            // localized differently.
            get {
                return ResourceManager.GetString("valmsgCompletionConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify cost center.
        /// </summary>
        public static string valmsgCostCenter {
            get {
                return ResourceManager.GetString("valmsgCostCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the date.
        /// </summary>
        public static string valmsgDate {
            get {
                return ResourceManager.GetString("valmsgDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm&lt;br/&gt;deletion.
        /// </summary>
        public static string valmsgDelConfirm {
            // The text matches valCaptionConfirmDelete, but it is a separate key that can be
            // localized differently.
            get {
                return ResourceManager.GetString("valmsgDelConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the description.
        /// </summary>
        public static string valmsgDescr {
            get {
                return ResourceManager.GetString("valmsgDescr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the due date.
        /// </summary>
        public static string valmsgDueDate {
            get {
                return ResourceManager.GetString("valmsgDueDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify geo unit.
        /// </summary>
        public static string valmsgGeoUnit {
            get {
                return ResourceManager.GetString("valmsgGeoUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the document number.
        /// </summary>
        public static string valmsgInvNo {
            get {
                return ResourceManager.GetString("valmsgInvNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the max. amount.
        /// </summary>
        public static string valmsgMaxAmount {
            get {
                return ResourceManager.GetString("valmsgMaxAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The maximum amount for this target has been exceeded.
        /// </summary>
        public static string valmsgMaxAmountForTarget {
            get {
                return ResourceManager.GetString("valmsgMaxAmountForTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The amount for this {0} exceeded the maximum amount per person..
        /// </summary>
        public static string valmsgMaxAmountPerPerson {
            // {0} is the kind of item whose amount exceeded the per-person maximum. It is inserted
            // into the middle of the sentence, so the argument should be a noun that fits "The
            // amount for this ___".
            get {
                return ResourceManager.GetString("valmsgMaxAmountPerPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the net amount.
        /// </summary>
        public static string valmsgNetAmount {
            get {
                return ResourceManager.GetString("valmsgNetAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the supplier VAT identification number.
        /// </summary>
        public static string valmsgNIP {
            get {
                return ResourceManager.GetString("valmsgNIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the payment type.
        /// </summary>
        public static string valmsgPaymentType {
            get {
                return ResourceManager.GetString("valmsgPaymentType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify car.
        /// </summary>
        public static string valmsgSelectCar {
            get {
                return ResourceManager.GetString("valmsgSelectCar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please selec description.
        /// </summary>
        public static string valmsgSelectDescription {
            get {
                return ResourceManager.GetString("valmsgSelectDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the supplier.
        /// </summary>
        public static string valmsgSupplier {
            get {
                return ResourceManager.GetString("valmsgSupplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the supplier name.
        /// </summary>
        public static string valmsgSupplierName {
            get {
                return ResourceManager.GetString("valmsgSupplierName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Please specify the supplier number.
        /// </summary>
        public static string valmsgSupplierNo {
            // The value starts with a leading space, and that space appears in whatever displays
            // it.
            get {
                return ResourceManager.GetString("valmsgSupplierNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify a target.
        /// </summary>
        public static string valMsgTargetIsMandatory {
            get {
                return ResourceManager.GetString("valMsgTargetIsMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify type.
        /// </summary>
        public static string valmsgType {
            get {
                return ResourceManager.GetString("valmsgType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the VAT type.
        /// </summary>
        public static string valmsgVAT {
            get {
                return ResourceManager.GetString("valmsgVAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string valNo {
            get {
                return ResourceManager.GetString("valNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the expense type.
        /// </summary>
        public static string valNoType {
            get {
                return ResourceManager.GetString("valNoType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify the VAT rate.
        /// </summary>
        public static string valNoVAT {
            get {
                return ResourceManager.GetString("valNoVAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify activity type.
        /// </summary>
        public static string valPLActivityType {
            get {
                return ResourceManager.GetString("valPLActivityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify end time.
        /// </summary>
        public static string valTimeEnd {
            get {
                return ResourceManager.GetString("valTimeEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify start time.
        /// </summary>
        public static string valTimeStart {
            get {
                return ResourceManager.GetString("valTimeStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to valYes.
        /// </summary>
        public static string valYes {
            // The stored text is the key name itself, so whatever shows it displays "valYes" until
            // a translation supplies real wording.
            get {
                return ResourceManager.GetString("valYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verified - To Be Approved.
        /// </summary>
        public static string VERIFIED_TOBEAPPROVED {
            get {
                return ResourceManager.GetString("VERIFIED_TOBEAPPROVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Institution Visits.
        /// </summary>
        public static string VISIT_INSTITUTION_COUNT {
            get {
                return ResourceManager.GetString("VISIT_INSTITUTION_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person Visits.
        /// </summary>
        public static string VISIT_PERSON_COUNT {
            get {
                return ResourceManager.GetString("VISIT_PERSON_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visits.
        /// </summary>
        public static string VisitCount {
            get {
                return ResourceManager.GetString("VisitCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Institution VC.
        /// </summary>
        public static string VISITED_INSTITUTON_COUNT {
            get {
                return ResourceManager.GetString("VISITED_INSTITUTON_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Persons VC.
        /// </summary>
        public static string VISITED_PERSON_COUNT {
            get {
                return ResourceManager.GetString("VISITED_PERSON_COUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visited By.
        /// </summary>
        public static string VisitedBy {
            get {
                return ResourceManager.GetString("VisitedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction Number Changer.
        /// </summary>
        public static string WarehouseTransactionNumberChangerFRM_frmCaption {
            get {
                return ResourceManager.GetString("WarehouseTransactionNumberChangerFRM_frmCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more of your targets have been changed on the server. Please update or remove your targets to be able to submit this report again..
        /// </summary>
        public static string warnContractHasChangedOnServerMulti {
            get {
                return ResourceManager.GetString("warnContractHasChangedOnServerMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are not confirmed warehouse transactions: {0}..
        /// </summary>
        public static string warnNotConfirmedWhTransactions {
            // {0} receives the list or count of unconfirmed warehouse transactions. Whatever the
            // caller passes is shown directly before the closing period.
            get {
                return ResourceManager.GetString("warnNotConfirmedWhTransactions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  + It have to be empty before remove..
        /// </summary>
        public static string WarnOrderNotEmpty {
            // The value starts with a space and a "+", so it is meant to be appended to another
            // message. Shown on its own, it begins with those characters.
            get {
                return ResourceManager.GetString("WarnOrderNotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} target(s) were visited too often from database. You can not visit the same target within {1} days. Please remove target(s) from the list and save the report again. Thank you.
        /// </summary>
        public static string warnTooFrequentTargetsFromDatabase {
            // The text has two placeholders: {0} is the count of targets and {1} is the number of
            // days. With 3 and 14 it reads "3 target(s) were visited too often from database. You
            // can not visit the same target within 14 days...". If the arguments are swapped, the
            // message still formats but shows the wrong numbers.
            get {
                return ResourceManager.GetString("warnTooFrequentTargetsFromDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week.
        /// </summary>
        public static string week {
            get {
                return ResourceManager.GetString("week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Central&lt;br&gt;warehouses.
        /// </summary>
        public static string WH_CENTRAL {
            // The "<br>" inside the value splits the caption over two lines only where the control
            // interprets HTML. Anywhere else the tag text appears verbatim.
            get {
                return ResourceManager.GetString("WH_CENTRAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Personal&lt;br&gt;Warehouse.
        /// </summary>
        public static string WH_PERSONAL {
            get {
                return ResourceManager.GetString("WH_PERSONAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A.&lt;br&gt;reps.
        /// </summary>
        public static string whAddAllReps {
            get {
                return ResourceManager.GetString("whAddAllReps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to S.&lt;br&gt;child.
        /// </summary>
        public static string whAddInferior {
            get {
                return ResourceManager.GetString("whAddInferior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to O.&lt;br&gt;product.
        /// </summary>
        public static string whAddItem {
            get {
                return ResourceManager.GetString("whAddItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add&lt;br&gt;rep.
        /// </summary>
        public static string whAddRep {
            get {
                return ResourceManager.GetString("whAddRep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add&lt;br&gt;all.
        /// </summary>
        public static string whAddToAll {
            get {
                return ResourceManager.GetString("whAddToAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer&lt;br&gt;A to Sel..
        /// </summary>
        public static string whAddToSelected {
            get {
                return ResourceManager.GetString("whAddToSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add&lt;br&gt;W.H..
        /// </summary>
        public static string whAddWH {
            get {
                return ResourceManager.GetString("whAddWH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount.
        /// </summary>
        public static string whAmount {
            get {
                return ResourceManager.GetString("whAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance.
        /// </summary>
        public static string whBalance {
            get {
                return ResourceManager.GetString("whBalance", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property has no doc comment. Its text can only be seen in the resource file.
        /// </summary>
        public static string whCheckNewWH {
            get {
                return ResourceManager.GetString("whCheckNewWH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose.
        /// </summary>
        public static string whchoose {
            get {
                return ResourceManager.GetString("whchoose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing.
        /// </summary>
        public static string whCloseWarehouse {
            get {
                return ResourceManager.GetString("whCloseWarehouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing.
        /// </summary>
        public static string whCloseWarehouseFRM {
            // The same "Closing" text is stored under several keys: this one, whCloseWarehouse,
            // whClosingTransfer and WhOperation_Closing. Translators can make them differ, so pick
            // the key that matches the context rather than reusing one of the others.
            get {
                return ResourceManager.GetString("whCloseWarehouseFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing.
        /// </summary>
        public static string whClosingTransfer {
            get {
                return ResourceManager.GetString("whClosingTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accept.
        /// </summary>
        public static string whcmdAccept {
            get {
                return ResourceManager.GetString("whcmdAccept", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reject.
        /// </summary>
        public static string whcmdReject {
            get {
                return ResourceManager.GetString("whcmdReject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit.
        /// </summary>
        public static string whcmdTransfer {
            get {
                return ResourceManager.GetString("whcmdTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Batches.
        /// </summary>
        public static string whctBatch {
            get {
                return ResourceManager.GetString("whctBatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tran.
        /// </summary>
        public static string whctSummary {
            get {
                return ResourceManager.GetString("whctSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string whctSummary2 {
            // whctSummary holds "Tran" and this key holds "Summary", so the name suffix does not
            // mean the two keys share a meaning.
            get {
                return ResourceManager.GetString("whctSummary2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse.
        /// </summary>
        public static string whctSWarehouse {
            get {
                return ResourceManager.GetString("whctSWarehouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transactions.
        /// </summary>
        public static string whctTransactions {
            get {
                return ResourceManager.GetString("whctTransactions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouse.
        /// </summary>
        public static string whctWarehouse {
            get {
                return ResourceManager.GetString("whctWarehouse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From:.
        /// </summary>
        public static string whDateFrom {
            get {
                return ResourceManager.GetString("whDateFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To:.
        /// </summary>
        public static string whDateTo {
            get {
                return ResourceManager.GetString("whDateTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete&lt;br&gt;rep.
        /// </summary>
        public static string whDelRep {
            get {
                return ResourceManager.GetString("whDelRep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete&lt;br&gt;W.H..
        /// </summary>
        public static string whDelWH {
            get {
                return ResourceManager.GetString("whDelWH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inventory.
        /// </summary>
        public static string whFRM {
            get {
                return ResourceManager.GetString("whFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Amount transfer.
        /// </summary>
        public static string whgrdAmountTransfer {
            get {
                return ResourceManager.GetString("whgrdAmountTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IV.
        /// </summary>
        public static string whgrdApril {
            get {
                return ResourceManager.GetString("whgrdApril", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VIII.
        /// </summary>
        public static string whgrdAugust {
            get {
                return ResourceManager.GetString("whgrdAugust", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to #.
        /// </summary>
        public static string whgrdBatchNo {
            get {
                return ResourceManager.GetString("whgrdBatchNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brand.
        /// </summary>
        public static string whgrdBrandName {
            get {
                return ResourceManager.GetString("whgrdBrandName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brand Type.
        /// </summary>
        public static string whgrdBrandTypeName {
            get {
                return ResourceManager.GetString("whgrdBrandTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checkpoint date.
        /// </summary>
        public static string whgrdCheckpointDate {
            get {
                return ResourceManager.GetString("whgrdCheckpointDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create date.
        /// </summary>
        public static string whgrdCreateDate {
            get {
                return ResourceManager.GetString("whgrdCreateDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XII.
        /// </summary>
        public static string whgrdDecember {
            get {
                return ResourceManager.GetString("whgrdDecember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination.
        /// </summary>
        public static string whgrdDestination {
            get {
                return ResourceManager.GetString("whgrdDestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosage.
        /// </summary>
        public static string whgrdDosage {
            get {
                return ResourceManager.GetString("whgrdDosage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dosage form.
        /// </summary>
        public static string whgrdDosageForm {
            get {
                return ResourceManager.GetString("whgrdDosageForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exp.date.
        /// </summary>
        public static string whgrdExpDate {
            get {
                return ResourceManager.GetString("whgrdExpDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to II.
        /// </summary>
        public static string whgrdFebruary {
            get {
                return ResourceManager.GetString("whgrdFebruary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID1.
        /// </summary>
        public static string whgrdIdNo1 {
            get {
                return ResourceManager.GetString("whgrdIdNo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID2.
        /// </summary>
        public static string whgrdIdNo2 {
            get {
                return ResourceManager.GetString("whgrdIdNo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID3.
        /// </summary>
        public static string whgrdIdNo3 {
            get {
                return ResourceManager.GetString("whgrdIdNo3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I.
        /// </summary>
        public static string whgrdJanuary {
            get {
                return ResourceManager.GetString("whgrdJanuary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VII.
        /// </summary>
        public static string whgrdJuly {
            get {
                return ResourceManager.GetString("whgrdJuly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VI.
        /// </summary>
        public static string whgrdJune {
            get {
                return ResourceManager.GetString("whgrdJune", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to III.
        /// </summary>
        public static string whgrdMarch {
            get {
                return ResourceManager.GetString("whgrdMarch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to V.
        /// </summary>
        public static string whgrdMay {
            get {
                return ResourceManager.GetString("whgrdMay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to @New Initial Amount.
        /// </summary>
        public static string whgrdNewInitialAmount {
            // The leading "@" is part of the stored value and is shown as it is in the grid
            // header.
            get {
                return ResourceManager.GetString("whgrdNewInitialAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XI.
        /// </summary>
        public static string whgrdNovember {
            get {
                return ResourceManager.GetString("whgrdNovember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        public static string whgrdOctober {
            get {
                return ResourceManager.GetString("whgrdOctober", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation.
        /// </summary>
        public static string whgrdOperation {
            get {
                return ResourceManager.GetString("whgrdOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Package.
        /// </summary>
        public static string whgrdPackage {
            get {
                return ResourceManager.GetString("whgrdPackage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Name.
        /// </summary>
        public static string whgrdProductName {
            get {
                return ResourceManager.GetString("whgrdProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Type.
        /// </summary>
        public static string whgrdProductTypeName {
            get {
                return ResourceManager.GetString("whgrdProductTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SAP No.
        /// </summary>
        public static string whgrdSapNumber {
            get {
                return ResourceManager.GetString("whgrdSapNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IX.
        /// </summary>
        public static string whgrdSeptember {
            get {
                return ResourceManager.GetString("whgrdSeptember", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source.
        /// </summary>
        public static string whgrdSource {
            get {
                return ResourceManager.GetString("whgrdSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detail.
        /// </summary>
        public static string whgrpDetail {
            get {
                return ResourceManager.GetString("whgrpDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product.
        /// </summary>
        public static string whgrpProduct {
            get {
                return ResourceManager.GetString("whgrpProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Items.
        /// </summary>
        public static string whgrpProductItems {
            get {
                return ResourceManager.GetString("whgrpProductItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string whgrpSummary {
            get {
                return ResourceManager.GetString("whgrpSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer Detail.
        /// </summary>
        public static string whgrpTransferDetail {
            get {
                return ResourceManager.GetString("whgrpTransferDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer Products.
        /// </summary>
        public static string whgrpTransferProducts {
            get {
                return ResourceManager.GetString("whgrpTransferProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial&lt;br/&gt;amount.
        /// </summary>
        public static string whInitialAmount {
            get {
                return ResourceManager.GetString("whInitialAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inventory.
        /// </summary>
        public static string whInvent {
            get {
                return ResourceManager.GetString("whInvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inventory.
        /// </summary>
        public static string whInventFRM {
            // "Inventory" also appears under whFRM, whInvent and WhOperation_Inventory. Each key
            // can be translated separately.
            get {
                return ResourceManager.GetString("whInventFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Batches.
        /// </summary>
        public static string whlbDesc1 {
            get {
                return ResourceManager.GetString("whlbDesc1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products.
        /// </summary>
        public static string whlbDesc2 {
            get {
                return ResourceManager.GetString("whlbDesc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caption:.
        /// </summary>
        public static string whlblCaption {
            get {
                return ResourceManager.GetString("whlblCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aditional.&lt;br&gt;description.
        /// </summary>
        public static string whlblDesc2 {
            get {
                return ResourceManager.GetString("whlblDesc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static string whlblName {
            get {
                return ResourceManager.GetString("whlblName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not selected.
        /// </summary>
        public static string whlblNotSelected {
            get {
                return ResourceManager.GetString("whlblNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization Unit.
        /// </summary>
        public static string whlblOrgUnit {
            get {
                return ResourceManager.GetString("whlblOrgUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner.
        /// </summary>
        public static string whlblOwner {
            get {
                return ResourceManager.GetString("whlblOwner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type:.
        /// </summary>
        public static string whlblType {
            get {
                return ResourceManager.GetString("whlblType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You haven&apos;t chosen anything.
        /// </summary>
        public static string whmbNotChoosed {
            get {
                return ResourceManager.GetString("whmbNotChoosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing to submit.
        /// </summary>
        public static string whmbNothing {
            get {
                return ResourceManager.GetString("whmbNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have not enough rights.
        /// </summary>
        public static string whmbNotRights {
            get {
                return ResourceManager.GetString("whmbNotRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot transfer product to same person.
        /// </summary>
        public static string whmbNotSame {
            get {
                return ResourceManager.GetString("whmbNotSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You haven&apos;t choosed any target!.
        /// </summary>
        public static string whmbNotTarget {
            get {
                return ResourceManager.GetString("whmbNotTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more selected warehouse doesn&apos;t have sufficient stocks.
        /// </summary>
        public static string whmbSomeHaveNothing {
            get {
                return ResourceManager.GetString("whmbSomeHaveNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are products with expired date.{0}For confirm must produce the source: open.
        /// </summary>
        public static string whMsgCantTransferExpirated {
            // {0} splits the two sentences, just as in valComboItemNotOnList. The caller has to
            // format it with a line break or another separator before displaying it.
            get {
                return ResourceManager.GetString("whMsgCantTransferExpirated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warehouses were successfully closed..
        /// </summary>
        public static string whMsgClosed {
            get {
                return ResourceManager.GetString("whMsgClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least five products.
        /// </summary>
        public static string whMsgFiveItems {
            // The minimum of five products is written into the text. It has to be kept in step by
            // hand with whatever check displays this message.
            get {
                return ResourceManager.GetString("whMsgFiveItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source inventory must be from the last 5 years..
        /// </summary>
        public static string whMsgMaxFiveYear {
            // The five-year limit appears only in this text. Changing the rule elsewhere will not
            // update this message.
            get {
                return ResourceManager.GetString("whMsgMaxFiveYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product amount cannot be negative.
        /// </summary>
        public static string whMsgNegativeValue {
            get {
                return ResourceManager.GetString("whMsgNegativeValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inventory for sent date doesn&apos;t exist!.
        /// </summary>
        public static string whMsgNotExist {
            get {
                return ResourceManager.GetString("whMsgNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This field supports only number.
        /// </summary>
        public static string whMsgOnlyNumbers {
            get {
                return ResourceManager.GetString("whMsgOnlyNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more selected warehouse amount is higher than source warehouse value..
        /// </summary>
        public static string whMsgOverValue {
            get {
                return ResourceManager.GetString("whMsgOverValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more product amount are higher than amount in source warehouse..
        /// </summary>
        public static string whMsgOverValueForProducts {
            get {
                return ResourceManager.GetString("whMsgOverValueForProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source inventory must be newer than destination inventory..
        /// </summary>
        public static string whMsgPeriodErr {
            get {
                return ResourceManager.GetString("whMsgPeriodErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to It&apos;s not possible create any transaction.{0}Please let manager to close warehouse of your colleagues (your inferiors).
        /// </summary>
        public static string whMsgTrnNoCreated {
            // {0} sits between the two sentences and is filled in by the caller, usually with a
            // line break. An unformatted string shows the braces literally.
            get {
                return ResourceManager.GetString("whMsgTrnNoCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The warehouses will be closed after transfering. Continue to operation?.
        /// </summary>
        public static string whMsgWillClose {
            get {
                return ResourceManager.GetString("whMsgWillClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi.&lt;br&gt;transfer.
        /// </summary>
        public static string whMultiTransfer {
            get {
                return ResourceManager.GetString("whMultiTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multitransfer.
        /// </summary>
        public static string whMultiTransferFRM {
            get {
                return ResourceManager.GetString("whMultiTransferFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New amount.
        /// </summary>
        public static string whNewAmount {
            get {
                return ResourceManager.GetString("whNewAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only mine.
        /// </summary>
        public static string whOnlyMy {
            get {
                return ResourceManager.GetString("whOnlyMy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing.
        /// </summary>
        public static string WhOperation_Closing {
            get {
                return ResourceManager.GetString("WhOperation_Closing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inventory.
        /// </summary>
        public static string WhOperation_Inventory {
            get {
                return ResourceManager.GetString("WhOperation_Inventory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer.
        /// </summary>
        public static string WhOperation_Transfer {
            get {
                return ResourceManager.GetString("WhOperation_Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Organization unit:.
        /// </summary>
        public static string whOUDisplayName {
            get {
                return ResourceManager.GetString("whOUDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Price.
        /// </summary>
        public static string whPrice {
            get {
                return ResourceManager.GetString("whPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product items.
        /// </summary>
        public static string whProductItemPickerFRM {
            get {
                return ResourceManager.GetString("whProductItemPickerFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products.
        /// </summary>
        public static string whProductPickerFRM {
            get {
                return ResourceManager.GetString("whProductPickerFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string whSearchFRM {
            get {
                return ResourceManager.GetString("whSearchFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send&lt;br&gt;super.
        /// </summary>
        public static string whSendSuperior {
            get {
                return ResourceManager.GetString("whSendSuperior", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closed.
        /// </summary>
        public static string whShowClosed {
            get {
                return ResourceManager.GetString("whShowClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surname.
        /// </summary>
        public static string whSortName {
            get {
                return ResourceManager.GetString("whSortName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total amount:.
        /// </summary>
        public static string whTotalAmountTransfer {
            get {
                return ResourceManager.GetString("whTotalAmountTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total price:.
        /// </summary>
        public static string whTotalPriceTransfer {
            get {
                return ResourceManager.GetString("whTotalPriceTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receipt confirmed.
        /// </summary>
        public static string whtran_ReceiptConfirmed1 {
            // "1" and "2" tell apart the confirmed state and the pending-or-rejected state of a
            // receipt. The suffix is part of the key and has no numeric meaning.
            get {
                return ResourceManager.GetString("whtran_ReceiptConfirmed1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Receipt confirmation pending/rejected.
        /// </summary>
        public static string whtran_ReceiptConfirmed2 {
            get {
                return ResourceManager.GetString("whtran_ReceiptConfirmed2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfer.
        /// </summary>
        public static string whTransferFRM {
            get {
                return ResourceManager.GetString("whTransferFRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send to&lt;br&gt;all reps.
        /// </summary>
        public static string whTransferToAllReps {
            get {
                return ResourceManager.GetString("whTransferToAllReps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send to&lt;br&gt;sel.reps.
        /// </summary>
        public static string whTransferToSelReps {
            get {
                return ResourceManager.GetString("whTransferToSelReps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction Number Changer.
        /// </summary>
        public static string WhTransNoChanger_Header {
            get {
                return ResourceManager.GetString("WhTransNoChanger_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction Number is not Unique. It was changed to {0}.
        /// </summary>
        public static string WhTransNoChanger_notUnique {
            // {0} is the replacement transaction number the caller has already chosen. This
            // message only reports that choice and does not produce the number itself.
            get {
                return ResourceManager.GetString("WhTransNoChanger_notUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning: The transaction numbers in the section below may not be unique. The document number will be changed when you confirm..
        /// </summary>
        public static string WhTransNoChanger_warning {
            get {
                return ResourceManager.GetString("WhTransNoChanger_warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction&lt;br/&gt;number.
        /// </summary>
        public static string whTransNumber {
            get {
                return ResourceManager.GetString("whTransNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfered products.
        /// </summary>
        public static string whTransProd {
            get {
                return ResourceManager.GetString("whTransProd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transferred.
        /// </summary>
        public static string WhTranStatus_Finished {
            // The key says Finished, but the text shown is "Transferred".
            get {
                return ResourceManager.GetString("WhTranStatus_Finished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New.
        /// </summary>
        public static string WhTranStatus_New {
            get {
                return ResourceManager.GetString("WhTranStatus_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rejected.
        /// </summary>
        public static string WhTranStatus_Rejected {
            get {
                return ResourceManager.GetString("WhTranStatus_Rejected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for Confirmation.
        /// </summary>
        public static string WhTranStatus_WaitingForConfirmation {
            // This key and the three WhTranStatus_ keys above it give the display names for the
            // transaction states New, Waiting for Confirmation, Finished (shown as "Transferred")
            // and Rejected.
            get {
                return ResourceManager.GetString("WhTranStatus_WaitingForConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product code.
        /// </summary>
        public static string whTrnItemNo {
            get {
                return ResourceManager.GetString("whTrnItemNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trans.&lt;br&gt;no.
        /// </summary>
        public static string whTrnNo {
            get {
                return ResourceManager.GetString("whTrnNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brand:.
        /// </summary>
        public static string whulblBrand {
            get {
                return ResourceManager.GetString("whulblBrand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brand Value.
        /// </summary>
        public static string whulblBrandValue {
            get {
                return ResourceManager.GetString("whulblBrandValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create date.
        /// </summary>
        public static string whulblCreateDate {
            get {
                return ResourceManager.GetString("whulblCreateDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CreateDateValue.
        /// </summary>
        public static string whulblCreateDateVwhulblCreateDateValue {
            get {
                // The key repeats part of its own name. Property name and key must stay identical,
                // so correcting one without the other makes GetString return null.
                return ResourceManager.GetString("whulblCreateDateVwhulblCreateDateValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination:.
        /// </summary>
        public static string whulblDestination {
            get {
                return ResourceManager.GetString("whulblDestination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination ID.
        /// </summary>
        public static string whulblDestinationId {
            get {
                return ResourceManager.GetString("whulblDestinationId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination Value.
        /// </summary>
        public static string whulblDestinationValue {
            get {
                return ResourceManager.GetString("whulblDestinationValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product name:.
        /// </summary>
        public static string whulblName {
            get {
                return ResourceManager.GetString("whulblName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation:.
        /// </summary>
        public static string whulblOperation {
            get {
                return ResourceManager.GetString("whulblOperation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operation Value.
        /// </summary>
        public static string whulblOperationValue {
            get {
                return ResourceManager.GetString("whulblOperationValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product ID.
        /// </summary>
        public static string whulblProductId {
            get {
                return ResourceManager.GetString("whulblProductId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Type Value.
        /// </summary>
        public static string whulblProductTypeValue {
            get {
                return ResourceManager.GetString("whulblProductTypeValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source:.
        /// </summary>
        public static string whulblSource {
            get {
                return ResourceManager.GetString("whulblSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Value.
        /// </summary>
        public static string whulblSourceValue {
            get {
                return ResourceManager.GetString("whulblSourceValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status:.
        /// </summary>
        public static string whulblStatus {
            get {
                return ResourceManager.GetString("whulblStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status Value.
        /// </summary>
        public static string whulblStatusValue {
            get {
                return ResourceManager.GetString("whulblStatusValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Certificate store.
        /// </summary>
        public static string WindowsCertificateStorageSource {
            get {
                return ResourceManager.GetString("WindowsCertificateStorageSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zip.
        /// </summary>
        public static string Zip {
            get {
                // When GetString is given a null culture, ResourceManager uses the thread's
                // CurrentUICulture. It falls back to the neutral resources when a key has no
                // localized entry.
                return ResourceManager.GetString("Zip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Primary target chain(s).
        /// </summary>
        public static string lblChain {
            get {
                return ResourceManager.GetString("lblChain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional target chain(s).
        /// </summary>
        public static string lblSecondaryChain {
            get {
                return ResourceManager.GetString("lblSecondaryChain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid till.
        /// </summary>
        public static string validFor {
            get {
                return ResourceManager.GetString("validFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prev 
        ///Page.
        /// </summary>
        public static string btnPrevPage {
            // Unlike the "<br>" captions, this value holds a real line break between "Prev" and
            // "Page". It therefore wraps in ordinary Windows Forms buttons without any HTML
            // rendering.
            get {
                return ResourceManager.GetString("btnPrevPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next 
        ///Page.
        /// </summary>
        public static string btnNextPage {
            // This value holds a real line break, so the button caption spans two lines without
            // markup.
            get {
                return ResourceManager.GetString("btnNextPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template.
        /// </summary>
        public static string cmbG2NTemplate {
            get {
                return ResourceManager.GetString("cmbG2NTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No templates found.
        /// </summary>
        public static string cmbG2NTemplateEmpty {
            get {
                return ResourceManager.GetString("cmbG2NTemplateEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string G2N_Type {
            get {
                return ResourceManager.GetString("G2N_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string G2N_State {
            get {
                return ResourceManager.GetString("G2N_State", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        public static string G2N_Number {
            get {
                return ResourceManager.GetString("G2N_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created by.
        /// </summary>
        public static string G2N_CreatedBy {
            get {
                return ResourceManager.GetString("G2N_CreatedBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete
        ///File.
        /// </summary>
        public static string btnG2NDeleteFile {
            // The embedded newline places "File" on a second line of the button. A button too
            // short for two lines will clip the caption.
            get {
                return ResourceManager.GetString("btnG2NDeleteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download
        ///File.
        /// </summary>
        public static string btnG2NDownloadFile {
            // The embedded newline gives a two-line caption, the same as the other G2N file
            // buttons.
            get {
                return ResourceManager.GetString("btnG2NDownloadFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pick
        ///File.
        /// </summary>
        public static string btnG2NPickFile {
            // The embedded newline gives a two-line caption, matching the delete and download
            // buttons.
            get {
                return ResourceManager.GetString("btnG2NPickFile", resourceCulture);
            }
        }
    }
}
