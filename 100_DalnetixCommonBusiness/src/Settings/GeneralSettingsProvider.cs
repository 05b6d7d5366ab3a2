/*
 * Maps a module setting's XML into GeneralSettings, covering request timeouts, display switches,
 * logging flags, login and session limits, and per-unit default activity keys. ParseSettings
 * returns null when the root has no child elements. Otherwise, it reads simple values through the
 * ModuleSetting helpers and hands list-shaped elements to the private parsers, which read ms.Data
 * directly. Some values throw on malformed text (LocationTimerInterval, ShowParentGeoUnit, orgunit
 * ids), while others fall back silently (LocationMinAccuracy, token and session lifetimes).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Dalnetix.Common.Service.Contract.Settings;

namespace Dalnetix.Common.Business.Settings
{
    public class GeneralSettingsProvider : BaseSettingsProvider<GeneralSettings>
    {
        /// <summary>
        /// Each key names a child element of the setting root, read through the ModuleSetting
        /// helpers or the private parsers.
        /// </summary>
        public const string RequestTimeout = "request-timeout";
        public const string PersonVisitKey = "default-person-visit-for-ou";
        public const string InstitutionVisitKey = "default-institution-visit-for-ou";
        public const string ShowIcoKey = "show-ico";
        public const string ShowBirthDate = "show-birth-date";
        public const string ShowGenderKey = "show-gender";
        public const string ShowZipCodeKey = "show-zip-code";
        public const string UseActivityStateLogKey = "use-activity-state-log";
        public const string LogDeviceTimeKey = "log-device-time";
        public const string LogGPSCoordinatesKey = "log-gps-coord";
        public const string LogGPSCoordinatesAutosaveKey = "log-gps-coord-autosave";
        public const string ExternalLinksKey = "external-links";
        public const string RoadPlannerActivityKeysKey = "road-planner-activity-key";
        public const string ForceDisableTGEditKey = "force-disable-tg-edit";
        public const string IgnoreProfileItemKeysKey = "ignore-profileitem-keys";
        public const string ActivityTypeKeyForOuKey = "default-activity-type-for-ou";
        public const string DefaultActivityExportTemplateKey = "default-activity-export-template";
        public const string PeriodTypeKeyForOrdersKey = "period-type-key-for-orders";
        public const string ShowSupportSectionKey = "show-support-section";
        public const string LocationTimerIntervalKey = "location-timer-interval";
        public const string LocationMinAccuracyKey = "location-min-accuracy";
        public const string AllowSelfUpdateKey = "allow-self-update";
        public const string ShowDicKey = "show-dic";
        public const string AddressFormatKey = "address-format";
        public const string FilterByTagsKey = "filter-by-tags";
        public const string RestrictLoginToSingleDeviceKey = "restrict-login-to-single-device";
        public const string ShowParentGeoUnitKey = "show-parent-geounit";
        public const string AllowPasswordChangeKey = "allow-password-change";
        public const string AllowPasswordResetKey = "allow-password-reset";
        public const string StrictExpiredLoginRejectionKey = "strict-expired-login-rejection";
        public const string InceptionIdKey = "inception-id";
        public const string TokenLifetimeMinutesKey = "token-lifetime-minutes";
        public const string SessionMaxLifetimeHoursKey = "session-max-lifetime-hours";

        public override GeneralSettings ParseSettings(Domain.ModuleSetting ms)
        {

            var s = new GeneralSettings();
            // An empty root returns null and the GeneralSettings built above is dropped, so none
            // of the defaults below are applied in that case.
            if (!ms.Data.Root.HasElements)
            {
                return null;
            }

            s.RequestTimeout = ms.GetIntValue(RequestTimeout);
            // Each of these lists holds one pair per configured org unit, or a single pair with
            // Guid.Empty and the given fallback key when the element is absent; the activity type
            // list shares the VISITPERS fallback with the person visit list.
            s.DefaultPersonVisitKey = this.ParseDefaultVisitKey(ms.Data, PersonVisitKey, "VISITPERS");
            s.DefaultInstitutionVisitKey = this.ParseDefaultVisitKey(ms.Data, InstitutionVisitKey, "VISITINST");
            s.DefaultActivityTypeKeyForOu = this.ParseDefaultVisitKey(ms.Data, ActivityTypeKeyForOuKey,"VISITPERS");
            // The fixed template name is used only when the key yields null, since ?? does not
            // replace an empty string.
            s.DefaultActivityExportTemplate = ms.GetValue(DefaultActivityExportTemplateKey) ?? "Návštěva instituce - příprava";
            s.ShowIco = ms.GetBoolValue(ShowIcoKey);
            s.ShowBirthDate = ms.GetBoolValue(ShowBirthDate);
            // Gender and zip code are shown unless configured otherwise, while the four logging
            // flags below default to off.
            s.ShowGender = ms.GetBoolValue(ShowGenderKey,true);
            s.ShowZipCode = ms.GetBoolValue(ShowZipCodeKey,true);
            s.UseActivityStateLog = ms.GetBoolValue(UseActivityStateLogKey, false);
            s.LogDeviceTime = ms.GetBoolValue(LogDeviceTimeKey, false);
            s.LogGPSCoordinates = ms.GetBoolValue(LogGPSCoordinatesKey, false);
            s.LogGPSCoordinatesAutosave = ms.GetBoolValue(LogGPSCoordinatesAutosaveKey, false);
            s.ExternalLinks = this.ParseExternalLinks(ms.Data,ms);
            s.RoadPlannerActivityKeys = this.ParseRoadPlannerActivityKeys(ms.Data, ms);
            s.ForceDisableTGEdit = ms.GetBoolValue(ForceDisableTGEditKey, false);
            s.IgnoreProfileItemKeys = this.ParseIgnoreProfileItemKeys(ms.Data,ms);
            s.PeriodTypeKeyForOrders = ms.GetValue(PeriodTypeKeyForOrdersKey);
            s.ShowSupportSection = ms.GetBoolValue(ShowSupportSectionKey);
            s.ShowDic = ms.GetBoolValue(ShowDicKey);
            s.AddressFormat = ms.GetValue(AddressFormatKey);
            // The configured number is multiplied by 60, so "5" gives 300; a non-numeric value
            // makes int.Parse throw and fails the whole parse.
            if (ms.GetValue(LocationTimerIntervalKey) != null)
            {
                s.LocationTimerInterval = int.Parse(ms.GetValue(LocationTimerIntervalKey))*60;
            }
            else
            {
                s.LocationTimerInterval = null;
            }
            // Starts as null, so that a missing key and an unknown name caught below both leave no
            // minimum accuracy.
            s.LocationMinAccuracy = null;
            try
            {
                if (ms.GetValue(LocationMinAccuracyKey) != null)
                {
                    s.LocationMinAccuracy =
                        (DalnetixLocationAccuracy)
                        Enum.Parse(typeof(DalnetixLocationAccuracy), ms.GetValue(LocationMinAccuracyKey));
                }
            }
            catch (Exception)
            {
                s.LocationMinAccuracy = null;
            }
            s.AllowSelfUpdate =  ms.GetBoolValue(AllowSelfUpdateKey);
            s.FilterByTags = ms.GetBoolValue(FilterByTagsKey);
            s.RestrictLoginToSingleDevice = ms.GetBoolValue(RestrictLoginToSingleDeviceKey);
            s.AllowPasswordChange = ms.GetBoolValue(AllowPasswordChangeKey, true);
            s.AllowPasswordReset = ms.GetBoolValue(AllowPasswordResetKey, true);
            s.StrictExpiredLoginRejection = ms.GetBoolValue(StrictExpiredLoginRejectionKey, false);
            s.InceptionId = ms.GetBoolValue(InceptionIdKey, false);
            int tokenLifetimeMinutes;
            // Only positive integers are applied; a missing, zero, negative or non-numeric value
            // leaves TokenLifetimeMinutes untouched, and the session lifetime below follows the
            // same rule.
            if (int.TryParse(ms.GetValue(TokenLifetimeMinutesKey), out tokenLifetimeMinutes) && tokenLifetimeMinutes > 0)
            {
                s.TokenLifetimeMinutes = tokenLifetimeMinutes;
            }

            int sessionMaxLifetimeHours;
            if (int.TryParse(ms.GetValue(SessionMaxLifetimeHoursKey), out sessionMaxLifetimeHours) && sessionMaxLifetimeHours > 0)
            {
                s.SessionMaxLifetimeHours = sessionMaxLifetimeHours;
            }

            if (ms.GetValue(ShowParentGeoUnitKey) != null)
            {
                // bool.Parse accepts true or false in any letter case and throws on anything else,
                // such as "1".
                s.ShowParentGeoUnit = bool.Parse(ms.GetValue(ShowParentGeoUnitKey));
            }
            else
            {
                s.ShowParentGeoUnit = false;
            }
            
            return s;
        }

        /// <summary>
        /// Missing desc or url attributes become null through the string casts rather than
        /// throwing; the element name read here is the same as ExternalLinksKey.
        /// </summary>
        private IList<ExternalLink> ParseExternalLinks(XDocument ms, Domain.ModuleSetting tms)
        {
            IList<ExternalLink> els = new List<ExternalLink>();
            var elsOld = ms.Root.Element("external-links");
            if (elsOld != null)
            {
               
                // Only the direct child elements are read; text and comment nodes are skipped.
                foreach (XElement el in elsOld.Elements())
                {
                    var e = new ExternalLink();

                    e.Description = (string)el.Attribute("desc");
                    e.Url = (string)el.Attribute("url");
                    els.Add(e);
                }
            }

            return els;
        }

        /// <summary>
        /// A present but empty element yields an empty list with no fallback pair, because the
        /// default is only added when the element is absent.
        /// </summary>
        private List<KeyValuePair<Guid, string>> ParseDefaultVisitKey(XDocument ms, string key, string defaultkey)
        {
            var els = new List<KeyValuePair<Guid, string>>();
            var elsOld = ms.Root.Element(key);
            if (elsOld != null)
            {
                foreach (XElement el in elsOld.Elements())
                {
                    // Each child must carry a valid orgunitid Guid, otherwise Guid.Parse throws; a
                    // missing activitytypekey gives null.
                    var orgunitid = Guid.Parse(((string)el.Attribute("orgunitid")));
                    var activkey = (string)el.Attribute("activitytypekey");
                    els.Add(new KeyValuePair<Guid, string>(orgunitid, activkey)) ;
                }
            }
            else
            {
                els.Add(new KeyValuePair<Guid, string>(Guid.Empty, defaultkey));
            }


            return els;
        }

        private IList<string> ParseIgnoreProfileItemKeys(XDocument ms, Domain.ModuleSetting tms)
        {
            // Returns null when the element is absent but an empty list when it exists with no key
            // children, so callers can tell the two cases apart.
            IList<string> els = null;
            var elsOld = ms.Root.Element(IgnoreProfileItemKeysKey);
            if (elsOld != null)
            {
                els = elsOld.Elements("key").Select(x => x.Value).ToList();
            }

            return els;
        }

        private IList<string> ParseRoadPlannerActivityKeys(XDocument ms, Domain.ModuleSetting tms)
        {
            IList<string> els = null;
            var elsOld = ms.Root.Element(RoadPlannerActivityKeysKey);
            if (elsOld != null)
            {
                // Unlike ParseIgnoreProfileItemKeys, this reads value children rather than key
                // children; it likewise returns null when the element is absent.
                els = elsOld.Elements("value").Select(x=>x.Value).ToList();
            }

            return els;
        }
    }
}
