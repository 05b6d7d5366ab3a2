namespace PRIVONOR.Eforms {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SR() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PRIVONOR.Eforms.SR", typeof(SR).Assembly);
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
        
        internal static string __SAVE__ {
            get {
                return ResourceManager.GetString("__SAVE__", resourceCulture);
            }
        }
        
        internal static string INVALID_ACCOUNT_NO {
            get {
                return ResourceManager.GetString("INVALID_ACCOUNT_NO", resourceCulture);
            }
        }
        
        internal static string INVALID_BANK_CODE {
            get {
                return ResourceManager.GetString("INVALID_BANK_CODE", resourceCulture);
            }
        }
        
        internal static string INVALID_DATE_GREQ_PREV_FIELD {
            get {
                return ResourceManager.GetString("INVALID_DATE_GREQ_PREV_FIELD", resourceCulture);
            }
        }
        
        internal static string INVALID_EMAIL {
            get {
                return ResourceManager.GetString("INVALID_EMAIL", resourceCulture);
            }
        }
        
        internal static string INVALID_IBAN {
            get {
                return ResourceManager.GetString("INVALID_IBAN", resourceCulture);
            }
        }
        
        internal static string INVALID_PESEL {
            get {
                return ResourceManager.GetString("INVALID_PESEL", resourceCulture);
            }
        }
        
        internal static string INVALID_PESEL_AGE_MIN_21 {
            get {
                return ResourceManager.GetString("INVALID_PESEL_AGE_MIN_21", resourceCulture);
            }
        }
        
        internal static string INVALID_PL_IBAN_OR_BANK_ACC {
            get {
                return ResourceManager.GetString("INVALID_PL_IBAN_OR_BANK_ACC", resourceCulture);
            }
        }
        
        internal static string INVALID_RC {
            get {
                return ResourceManager.GetString("INVALID_RC", resourceCulture);
            }
        }
        
        internal static string INVALID_TARGETS_ONLY_INST {
            get {
                return ResourceManager.GetString("INVALID_TARGETS_ONLY_INST", resourceCulture);
            }
        }
        
        internal static string INVALID_TARGETS_ONLY_PERSON {
            get {
                return ResourceManager.GetString("INVALID_TARGETS_ONLY_PERSON", resourceCulture);
            }
        }
        
        internal static string WinClient_Contracts_EditAttachments {
            get {
                return ResourceManager.GetString("WinClient.Contracts.EditAttachments", resourceCulture);
            }
        }
    }
}
