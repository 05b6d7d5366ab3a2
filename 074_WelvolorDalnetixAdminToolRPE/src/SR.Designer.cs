namespace Welvolor.Dalnetix.AdminTool.RPE {
    using System;
    
    
    /// <summary>
    ///   Tøída prostøedku se silným typováním pro vyhledávání místních øetìzcù atd.
    /// </summary>
    // Tato tøída byla automaticky vygenerována pomocí tøídy StronglyTypedResourceBuilder
    // tøídy pomocí nástroje jako ResGen nebo Visual Studio.
    // Chcete-li pøidat nebo odebrat èlena, upravte soubor .ResX a pak znovu spusste ResGen
    // s pøepínaèem /str nebo znovu sestavte svùj projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SR {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SR() {
        }
        
        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager použitou touto tøídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Welvolor.Dalnetix.AdminTool.RPE.SR", typeof(SR).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Pøepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   pøiøazení prostøedkù pomocí této tøídy se silným typováním.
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
        ///   Hledá místní øetìzec podobný Connection name not specified..
        /// </summary>
        public static string Connection_name_not_specified {
            get {
                return ResourceManager.GetString("Connection_name_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Connection string &apos;{0}&apos; not found in the app.config..
        /// </summary>
        public static string Connection_string_not_found {
            get {
                return ResourceManager.GetString("Connection_string_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Specified provider &apos;{0}&apos; not found in the config..
        /// </summary>
        public static string Def_RequestDataProvider_provider_not_found {
            get {
                return ResourceManager.GetString("Def_RequestDataProvider_provider_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Default provider must be assigned in configuration file..
        /// </summary>
        public static string Def_RequestDataProvider_provider_not_specified {
            get {
                return ResourceManager.GetString("Def_RequestDataProvider_provider_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Specified provider &apos;{0}&apos; not found in the config..
        /// </summary>
        public static string Def_UserIdentityProvider_provider_not_found {
            get {
                return ResourceManager.GetString("Def_UserIdentityProvider_provider_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Default provider must be assigned in configuration file..
        /// </summary>
        public static string Def_UserIdentityProvider_provider_not_specified {
            get {
                return ResourceManager.GetString("Def_UserIdentityProvider_provider_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Array may not be empty..
        /// </summary>
        public static string Parameter_array_empty {
            get {
                return ResourceManager.GetString("Parameter_array_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný &apos;{0}&apos; may not be empty..
        /// </summary>
        public static string Parameter_can_not_be_empty {
            get {
                return ResourceManager.GetString("Parameter_can_not_be_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný &apos;{0}&apos; may not contain commas..
        /// </summary>
        public static string Parameter_can_not_contain_comma {
            get {
                return ResourceManager.GetString("Parameter_can_not_contain_comma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Duplicate &apos;{0}&apos; found: &apos;{1}&apos;..
        /// </summary>
        public static string Parameter_duplicate_array_element {
            get {
                return ResourceManager.GetString("Parameter_duplicate_array_element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Parameter &apos;{0}&apos; is not valid..
        /// </summary>
        public static string Parameter_Invalid {
            get {
                return ResourceManager.GetString("Parameter_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Parameter &apos;{0}&apos; cannot be null or empty..
        /// </summary>
        public static string Parameter_NullOrEmpty {
            get {
                return ResourceManager.GetString("Parameter_NullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Parameter &apos;{0}&apos; is too long (greater than {1} characters)..
        /// </summary>
        public static string Parameter_too_long {
            get {
                return ResourceManager.GetString("Parameter_too_long", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný The attributes dictionary must contain an attribute named &apos;{0}&apos;..
        /// </summary>
        public static string Provider_attribute_not_specified {
            get {
                return ResourceManager.GetString("Provider_attribute_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Provider &apos;{0}&apos; must implement class &apos;{1}&apos;..
        /// </summary>
        public static string Provider_must_implement_type {
            get {
                return ResourceManager.GetString("Provider_must_implement_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Unrecognized attribute &apos;{0}&apos;.
        /// </summary>
        public static string Provider_unrecognized_attribute {
            get {
                return ResourceManager.GetString("Provider_unrecognized_attribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Request can&apos;t be deleted because it&apos;s assigned to batch..
        /// </summary>
        public static string Request_can_not_be_deleted_because_it_assigned_to_batch {
            get {
                return ResourceManager.GetString("Request_can_not_be_deleted_because_it_assigned_to_batch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný There&apos;s already request for this item, but with different change type..
        /// </summary>
        public static string Request_for_this_item_has_diffrent_change_type {
            get {
                return ResourceManager.GetString("Request_for_this_item_has_diffrent_change_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný There&apos;s already request for this item created by another user..
        /// </summary>
        public static string Request_for_this_item_was_created_by_another_user {
            get {
                return ResourceManager.GetString("Request_for_this_item_was_created_by_another_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný RPE section not specified in configuration file..
        /// </summary>
        public static string RpeSection_not_specified {
            get {
                return ResourceManager.GetString("RpeSection_not_specified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Connection string must be specified.
        /// </summary>
        public static string SqlError_Connection_String {
            get {
                return ResourceManager.GetString("SqlError_Connection_String", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Provides access to requests in Ms SQL Server database..
        /// </summary>
        public static string SqlRequestDataProvider_description {
            get {
                return ResourceManager.GetString("SqlRequestDataProvider_description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný This item is managed in batch &apos;{0}&apos;..
        /// </summary>
        public static string This_item_is_managed_in_batch_format {
            get {
                return ResourceManager.GetString("This_item_is_managed_in_batch_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný This item is managed in request created by user &apos;{0}&apos;..
        /// </summary>
        public static string This_item_is_managed_in_request_created_by_user_format {
            get {
                return ResourceManager.GetString("This_item_is_managed_in_request_created_by_user_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Parameter &apos;{0}&apos; must be valid boolean value.
        /// </summary>
        public static string Value_must_be_boolean {
            get {
                return ResourceManager.GetString("Value_must_be_boolean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Parameter &apos;{0}&apos; must be valid non negative integer.
        /// </summary>
        public static string Value_must_be_non_negative_integer {
            get {
                return ResourceManager.GetString("Value_must_be_non_negative_integer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Parameter &apos;{0}&apos; must be valid integer greater than zero.
        /// </summary>
        public static string Value_must_be_positive_integer {
            get {
                return ResourceManager.GetString("Value_must_be_positive_integer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Value of &apos;{0}&apos; is too big..
        /// </summary>
        public static string Value_too_big {
            get {
                return ResourceManager.GetString("Value_too_big", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Can&apos;t change status of batch &apos;{0}&apos;. Current state is &apos;{1}&apos;.
        /// </summary>
        public static string WorkflowManager_can_not_change_status_format {
            get {
                return ResourceManager.GetString("WorkflowManager_can_not_change_status_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Can&apos;t delete batch &apos;{0}&apos;, status is &apos;{1}&apos;.
        /// </summary>
        public static string WorkflowManager_can_not_delete_batch_format {
            get {
                return ResourceManager.GetString("WorkflowManager_can_not_delete_batch_format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Hledá místní øetìzec podobný Can&apos;t lock batch &apos;{0}&apos;, status is &apos;{1}&apos;.
        /// </summary>
        public static string WorkflowManager_can_not_lock_batch_format {
            get {
                return ResourceManager.GetString("WorkflowManager_can_not_lock_batch_format", resourceCulture);
            }
        }
    }
}
