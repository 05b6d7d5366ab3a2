namespace Dalnetix.Contract.Service.Resources {
    /// <summary>
    ///   A strongly-typed resource class for the contract service messages (texts in SR.resx).
    /// </summary>
    public class SR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SR() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Dalnetix.Contract.Service.Resources.SR", typeof(SR).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An authorization code was sent by SMS to {0}..
        /// </summary>
        public static string SmsInfoMsg {
            get {
                return ResourceManager.GetString("SmsInfoMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Couldn't send the validation SMS because no phone number is defined..
        /// </summary>
        public static string CouldtSendValidationSMSBecauseNoPhoneDefined {
            get {
                return ResourceManager.GetString("CouldtSendValidationSMSBecauseNoPhoneDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Couldn't send the validation SMS because the SMS event is misconfigured..
        /// </summary>
        public static string CouldtSendValidationSMSBecauseSMSMisconfigured {
            get {
                return ResourceManager.GetString("CouldtSendValidationSMSBecauseSMSMisconfigured", resourceCulture);
            }
        }
    }
}
