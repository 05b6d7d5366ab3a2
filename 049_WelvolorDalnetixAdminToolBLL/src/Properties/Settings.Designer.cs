namespace Welvolor.Dalnetix.AdminTool.BLL.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.0.1.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/Welvolor.Dalnetix.Server.Web.AdminTool/OrgUnitWS.asmx")]
        public string Welvolor_Dalnetix_AdminTool_BLL_OrgUnitProxy_OrgUnitWS {
            get {
                return ((string)(this["Welvolor_Dalnetix_AdminTool_BLL_OrgUnitProxy_OrgUnitWS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/Welvolor.Dalnetix.Server.Web.AdminTool/UsrManagerWS.asmx")]
        public string Welvolor_Dalnetix_AdminTool_BLL_UsrManagerProxy_UsrManagerWS {
            get {
                return ((string)(this["Welvolor_Dalnetix_AdminTool_BLL_UsrManagerProxy_UsrManagerWS"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost/Welvolor.Dalnetix.Server.Web.AdminTool/RoleManagementWS.asmx")]
        public string Welvolor_Dalnetix_AdminTool_BLL_RoleManagementProxy_RoleManagementWS {
            get {
                return ((string)(this["Welvolor_Dalnetix_AdminTool_BLL_RoleManagementProxy_RoleManagementWS"]));
            }
        }
    }
}
