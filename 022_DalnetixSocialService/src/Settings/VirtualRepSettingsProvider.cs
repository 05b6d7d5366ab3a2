/*
 * Turns the stored virtual-rep module setting into a VirtualRepSettingsDto and fills the gaps. A
 * missing meet server gets a default that depends on the environment, and a missing customer
 * becomes the application id. LoadSettings applies the same customer default to DefaultSettings
 * before the base load.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Server;
using Dalnetix.Social.Service.Contract.Dto;
using Dalnetix.Social.Service.Domain;

namespace Dalnetix.Social.Service.Settings
{
    public class VirtualRepSettingsProvider : BaseSettingsProvider<VirtualRepSettingsDto>
    {
        public IAppInfoManager AppInfoManager { get; set; }

        public override VirtualRepSettingsDto ParseSettings(ModuleSetting ms)
        {
            // Wrapping ms lets the env-aware TokenServer and MeetServer getters pick the value for
            // the current environment.
            VirtualRepModuleSetting vrepSetting = new VirtualRepModuleSetting(ms);
            VirtualRepSettingsDto s = new VirtualRepSettingsDto();
            s.TokenServer = vrepSetting.TokenServer;
            s.MeetServer = vrepSetting.MeetServer;
            // TokenServer gets no default here, so it can stay null.
            if (string.IsNullOrEmpty(s.MeetServer))
            {
                if (PRIVONOR.Configuration.AppConfiguration.IsProduction)
                {
                    s.MeetServer = "https://meet.vrep.example";
                } else
                {
                    s.MeetServer = "https://meet0.vrep.example";
                }
            }
            // Null and empty both count as missing, and the customer value is read again from the
            // XML when it is copied.
            if (string.IsNullOrEmpty(vrepSetting.Customer))
            {
                s.Customer = AppInfoManager.GetAppId();
            } else
            {
                s.Customer = vrepSetting.Customer;
            }
            return s;
        }

        public override ModuleSetting LoadSettings()
        {
            // The default is filled in only when DefaultSettings exists and has no customer; a
            // configured customer is kept.
            if (DefaultSettings != null && string.IsNullOrEmpty(DefaultSettings.Customer))
            {
                DefaultSettings.Customer = AppInfoManager.GetAppId();
            }
            return base.LoadSettings();
        }
    }
}
