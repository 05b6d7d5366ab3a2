namespace welvolor.dalnetix.Shared.Resources.Forms {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Error {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Error() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("welvolor.dalnetix.Shared.Resources.Forms.Error", typeof(Error).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string cmdClose {
            get {
                return ResourceManager.GetString("cmdClose", resourceCulture);
            }
        }
        
        internal static string cmdSendNotification {
            get {
                return ResourceManager.GetString("cmdSendNotification", resourceCulture);
            }
        }
        
        internal static string frmCaption {
            get {
                return ResourceManager.GetString("frmCaption", resourceCulture);
            }
        }
        
        internal static string lblErrEncountered {
            get {
                return ResourceManager.GetString("lblErrEncountered", resourceCulture);
            }
        }
        
        internal static string lblHeader {
            get {
                return ResourceManager.GetString("lblHeader", resourceCulture);
            }
        }
        
        internal static string lblInfo1 {
            get {
                return ResourceManager.GetString("lblInfo1", resourceCulture);
            }
        }
        
        internal static string lblInfo2 {
            get {
                return ResourceManager.GetString("lblInfo2", resourceCulture);
            }
        }
        
        internal static string lblShowDetail {
            get {
                return ResourceManager.GetString("lblShowDetail", resourceCulture);
            }
        }
        
        internal static string lblShowLog {
            get {
                return ResourceManager.GetString("lblShowLog", resourceCulture);
            }
        }
        
        internal static string lblViewInfo {
            get {
                return ResourceManager.GetString("lblViewInfo", resourceCulture);
            }
        }
        
        internal static string msgEnterDescr {
            get {
                return ResourceManager.GetString("msgEnterDescr", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionLoginNameNotFoundOrDuplicate {
            get {
                return ResourceManager.GetString("msgWsExceptionLoginNameNotFoundOrDuplicate", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionLoginNameNotFoundOrDuplicateDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionLoginNameNotFoundOrDuplicateDescription", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionPasswordExistsInHistory {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExistsInHistory", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionPasswordExistsInHistoryDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExistsInHistoryDescription", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionPasswordExpired {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExpired", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionPasswordExpiredDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordExpiredDescription", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionPasswordNotComplexEnough {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordNotComplexEnough", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionPasswordNotComplexEnoughDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionPasswordNotComplexEnoughDescription", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionSynchronizationNotAllowed {
            get {
                return ResourceManager.GetString("msgWsExceptionSynchronizationNotAllowed", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionSynchronizationNotAllowedDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionSynchronizationNotAllowedDescription", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionTooMuchLoginAttempts {
            get {
                return ResourceManager.GetString("msgWsExceptionTooMuchLoginAttempts", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionTooMuchLoginAttemptsDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionTooMuchLoginAttemptsDescription", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionUserNotAuthorized {
            get {
                return ResourceManager.GetString("msgWsExceptionUserNotAuthorized", resourceCulture);
            }
        }
        
        internal static string msgWsExceptionUserNotAuthorizedDescription {
            get {
                return ResourceManager.GetString("msgWsExceptionUserNotAuthorizedDescription", resourceCulture);
            }
        }
    }
}
