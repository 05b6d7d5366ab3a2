/*
 * Limits login to a single bound device per app. The check runs only on login, with
 * RestrictLoginToSingleDevice on, for non-web clients on a restricted platform. The filter fails
 * when the app instance or its user link is missing, so a filter that creates them, such as
 * AppInstanceLog, must run before it. A user's first login for a bundle enables that device's
 * link. Later logins through another device's link are rejected with DeviceNotAuthorized and
 * "msgDeviceNotAuthorized".
 */
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Dao.Contract;
using Dalnetix.Security.Domain;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using System;
using System.Collections.Generic;

namespace Dalnetix.Security.Service.Filters
{
    public class AppInstanceStatusCheck : IAuthenticationFilter
    {
        static readonly ILogger Log = Serilog.Log.ForContext(typeof(AppInstanceStatusCheck));

        protected string _fingerpringkey = "uid";
        protected string _bundlekey = "app-id";
        protected string _platformkey = "platform";
        protected string _oskey = "os";
        public IList<string> LogKeys { get; set; }
        public string FingerPrintKey { get => _fingerpringkey; set => _fingerpringkey = value; }
        public string BundleKey { get => _bundlekey; set => _bundlekey = value; }
        public string PlatformKey { get => _platformkey; set => _platformkey = value; }
        public string OsKey { get => _oskey; set => _oskey = value; }

        /// <summary>
        /// Platforms to which the device-binding restriction applies. The
        /// reported platform and os values are compared by prefix,
        /// case-insensitive. Web clients are always allowed.
        /// </summary>
        public IList<string> RestrictedPlatforms { get; set; } = new List<string>() { "ios", "ipad", "iphone", "ipod" };

        public IAppInstanceDao AppInstanceDao { get; set; }
        public IUserAppInstanceDao UserAppInstanceDao { get; set; }

        public ISettingsProvider<GeneralSettings> GeneralSettingsProvider { get; set; }

        public bool Process(IDictionary<string,string> param, FilterContext context)
        {
            if (context.Scenario != AuthenticationScenario.Login)
                return true;

            // The provider is read without a null check here, so it must be set.
            if (!GeneralSettingsProvider.Settings.RestrictLoginToSingleDevice)
                return true;

            // Device binding applies to mobile apps only.
            var app = AppInfoContext.Get();
            // With no app info the client is not taken as web, and the check goes on.
            if (app != null && app.IsWeb)
                return true;

            // Device binding applies to selected platforms only.
            if (!IsRestrictedPlatform(param))
            {
                Log.Information("Single device policy skipped, {Platform}/{Os} is not a restricted platform.",
                    GetDetail(param, PlatformKey), GetDetail(param, OsKey));
                return true;
            }

            var user = context.User;
            if (user == null)
            {
                Log.Warning("User is null (AppInstanceStatusCheck).");
                return false;
            }

            if (!param.TryGetValue(BundleKey, out var bundle)
                || !param.TryGetValue(FingerPrintKey, out var fingerprint))
            {
                Log.Error("BundleKey or FingerPrintKey not received!");
                return FalseWithMessage(context);
            }

            // This link is looked up by bundle and user only, without the fingerprint. It is
            // compared below with the link for the reporting device.
            var curruai = UserAppInstanceDao.Find(bundle, user.Id);

            var ai = AppInstanceDao.Find(fingerprint, bundle);
            if (ai == null)
            {
                Log.Error("AppInstance for {User}, {FingerPrint}, {BundleKey} not found!", user.Login, fingerprint, bundle);
                return FalseWithMessage(context);
            }

            var uai = UserAppInstanceDao.Find(ai.Id, user.Id);
            if (uai == null)
            {
                Log.Error("UserAppInstance {AiId} not assigned with user {User}!", ai.Id, user.Login);
                return FalseWithMessage(context);
            }

            // there has been no login yet, this will be the first login for the user on this mobile
            // so store info then return true
            if (curruai == null)
            {
                // Enabled is set to 1, which binds the user to this device for the bundle.
                uai.Enabled = 1;
                UserAppInstanceDao.Save(uai);
            }
            else
            {
                // A different link means the user is bound to another device for this bundle, so
                // the login is refused.
                if (!uai.Equals(curruai))
                {
                    Log.Information("{User} tried to login with device {ReceivedFingerprint} but {ExpectedFingerprint} was expected!", user.Login, uai.AppInstance.DeviceTag, curruai.AppInstance.DeviceTag);
                    return FalseWithMessage(context);
                }
            }

            // On success the ids are written to the context in the same way as in AppInstanceLog.
            context.AppInstance = ai.Id;
            context.User.UserApp = uai.Id.ToString();
            return true;
        }

        bool IsRestrictedPlatform(IDictionary<string, string> param)
        {
            return IsRestrictedPlatformValue(GetDetail(param, PlatformKey))
                || IsRestrictedPlatformValue(GetDetail(param, OsKey));
        }

        /// <summary>
        /// Example: " iPhone OS" is trimmed to "iPhone OS" and starts with "iphone" ignoring case,
        /// so it is restricted, while "android" matches none. A blank value or a null list returns
        /// false, which skips the policy.
        /// </summary>
        bool IsRestrictedPlatformValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value) || RestrictedPlatforms == null)
                return false;

            value = value.TrimStart();
            foreach (var platform in RestrictedPlatforms)
            {
                if (!string.IsNullOrEmpty(platform) && value.StartsWith(platform, System.StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This returns null for a null key or an absent parameter, so the log and the platform
        /// test tolerate missing details.
        /// </summary>
        static string GetDetail(IDictionary<string, string> param, string key)
        {
            return key != null && param.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// context.Messages must be non-null here.
        /// </summary>
        bool FalseWithMessage(FilterContext context)
        {
            context.DeviceNotAuthorized = true;
            context.Messages.Add("msgDeviceNotAuthorized");
            return false;
        }
    }
}
