/*
 * Reads typed update request module options from the XML data of a generic ModuleSetting. The
 * constructor copies that data, and each property then looks up one key on every access, falling
 * back to a fixed default when the key is absent. Boolean flags, ID lists and plain strings go
 * through helpers on the base class. The list of profiles is parsed here instead: each entry is
 * built from element attributes and given a display name looked up through a DAO that is resolved
 * from the service locator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.UpdateRequest.Service.Contract.Dto;
#pragma warning disable 1591

namespace Dalnetix.UpdateRequest.Dao.Contract.Domain
{
    public class UrModuleSetting : ModuleSetting
    {
        /// <summary>
        /// Most keys are public so that other code can refer to them. The email, institution ICO
        /// and position keys are private, so they can only be read through this class.
        /// </summary>
        public const string PhoneWork1VisibleKey = "phone-work1-visible";
        public const string PhoneWork1RequiredKey = "phone-work1-required";
        public const string PhoneCellWorkplaceVisibleKey = "phone-cell-workplace-visible";
        public const string PhoneCellWorkplaceRequiredKey = "phone-cell-workplace-required";
        private const string EmailInstitutionRequiredKey = "email-work-institution-required";
        private const string InstitutionIcoRequiredKey= "institution-ico-required";
        private const string EmailWorkplaceRequiredKey = "email-work-workplace-required";
        private const string PositionRequiredKey = "position-required";
        public const string AllowTitleBeforeEditKey = "allow-title-before-edit";
        public const string AllowTitleAfterEditKey = "allow-title-after-edit";
        public const string AllowedSpecializationIdsKey = "allowed-specialization-ids";
        public const string LoadStreetsFromTableKey = "load-streets-from-table";
        public const string LoadCitiesFromTableKey = "load-cities-from-table";
        public const string ValidateSelectedCityKey = "validate-selected-city";
        public const string ValidateSelectedStreetKey = "validate-selected-street";
        public const string ValidateSelectedZipKey = "validate-selected-zip";
        public const string OptionalUserNoteKey = "optional-user-note";

        public const string ProfilesOnUrsKey = "profiles-on-ur";
        public const string CountrySubjectSRegisterKey = "country-subjects-register";        

        /// <summary>
        /// Overrides the base key that names these settings.
        /// </summary>
        public override string SettingsKey => "MOBILE_UR_SETTINGS";

        /// <summary>
        /// Only Data is copied from the given setting. Any other state of that setting is not
        /// carried over.
        /// </summary>
        public UrModuleSetting(ModuleSetting ms)
        {
            Data = ms.Data;
        }

        /// <summary>
        /// The second argument is the value returned when the key is missing. For example, an
        /// absent phone-work1-visible key reads as true.
        /// </summary>
        public bool PhoneWork1Visible => GetBoolValue(PhoneWork1VisibleKey, true);
        public bool PhoneWork1Required => GetBoolValue(PhoneWork1RequiredKey, true);
        public bool PhoneCellWorkplaceVisible => GetBoolValue(PhoneCellWorkplaceVisibleKey, true);
        public bool PhoneCellWorkplaceRequired => GetBoolValue(PhoneCellWorkplaceRequiredKey, false);
        public bool EmailInstitutionRequired => GetBoolValue(EmailInstitutionRequiredKey, false);
        public bool InstitutionIcoRequired => GetBoolValue(InstitutionIcoRequiredKey, false);

        public bool EmailWorkplaceRequired => GetBoolValue(EmailWorkplaceRequiredKey, false);
        public bool PositionRequired => GetBoolValue(PositionRequiredKey, true);
        public bool AllowTitleBeforeEdit => GetBoolValue(AllowTitleBeforeEditKey, true);
        public bool AllowTitleAfterEdit => GetBoolValue(AllowTitleAfterEditKey, true);
        public IEnumerable<Guid> GetAllowedSpecializationIds => GetIdListValue(AllowedSpecializationIdsKey);
        public bool LoadStreetsFromTable => GetBoolValue(LoadStreetsFromTableKey, false);
        public bool LoadCitiesFromTable => GetBoolValue(LoadCitiesFromTableKey, false);
        public bool ValidateSelectedCity => GetBoolValue(ValidateSelectedCityKey, false);
        public bool ValidateSelectedStreet => GetBoolValue(ValidateSelectedStreetKey, false);
        public bool ValidateSelectedZip => GetBoolValue(ValidateSelectedZipKey, false);
        public bool OptionalUserNote => GetBoolValue(OptionalUserNoteKey, false);
        /// <summary>
        /// Nothing is cached, so every read parses the XML again and queries the DAO once for each
        /// profile.
        /// </summary>
        public IList<ProfileOnUR> ProfilesOnUrs => LoadProfilesOnUR(ProfilesOnUrsKey);

        private List<ProfileOnUR> LoadProfilesOnUR(string key)
        {
            // Returns an empty list when there is no data, no root element or no element with this
            // key.
            var profiles = Data?.Root?.Element(key);
            var result = new List<ProfileOnUR>();

            if(profiles != null)
            {
                // The DAO is resolved only when the profiles element exists.
                var dfItemDao = Locator.Get<IDfItemDao>("DfItemDao");
                // DescendantNodes walks all nested levels, so elements inside entries are also
                // treated as profile entries.
                foreach (var xnode in profiles.DescendantNodes().Where(n => n is XElement))
                {
                    var el = (XElement) xnode;
                    var po = new ProfileOnUR();
                    // An entry without a parseable profile-id is skipped without an error. For
                    // example, an element with only mandatory="true" adds nothing to the list.
                    if (el.Attribute("profile-id") != null &&
                        Guid.TryParse(el.Attribute("profile-id").Value, out Guid idProfile))
                    {
                        po.ProfileID = idProfile;
                        if(el.Attribute("mandatory") != null)
                        {
                            // bool.Parse accepts only true or false, ignoring case. Any other text
                            // throws a FormatException, which aborts loading the whole list. Flags
                            // that are absent keep their defaults.
                            po.IsMandatory=bool.Parse(el.Attribute("mandatory").Value);
                        }

                        if(el.Attribute("personal") != null)
                        {
                            po.IsPersonal=bool.Parse(el.Attribute("personal").Value);
                        }

                        if (el.Attribute("institutional") != null)
                        {
                            po.IsInstitutional=bool.Parse(el.Attribute("institutional").Value);
                        }

                        // If no item is found, or its name is empty, ProfileName is left unset.
                        var dfItem = dfItemDao.Find(po.ProfileID, false);
                        var p = dfItem?.Name;
                        if(!string.IsNullOrEmpty(p))
                        {
                            po.ProfileName = p;
                        }

                        result.Add(po);
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Returns null when the key is absent.
        /// </summary>
        public string GetCountrySubjectsRegisterKey => GetValue(CountrySubjectSRegisterKey, null);    
        public string PublicRegistryObject => GetValue("public-registry-object", null);    
    }
}
