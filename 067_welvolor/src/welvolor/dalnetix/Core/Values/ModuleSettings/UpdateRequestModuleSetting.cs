/*
 * Typed view over the module settings identified by the key UPDATE_REQUEST_SETTING. Most
 * properties read one named entry through the base helpers GetBoolValue, GetValue, GetIntValue,
 * GetGuidValue and GetKeyListValue on every access, so they reflect the stored data at that
 * moment. Three lists are handled differently: the auto-accept definitions, the delayed-accept
 * definitions and the profiles are parsed from child elements of Data.Root on first access and
 * cached in private fields. Later changes to Data are therefore not seen by them. The nested
 * classes AutoAcceptRequestDefinition and ProfileOnUR each hold one parsed element.
 */
using welvolor.Common.Utils;
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.ModuleSettings
{
    public class UpdateRequestModuleSetting : ModuleSettingVO
    {
        /// <summary>
        /// Cache for AutomaticallyAcceptedRequests; null means the list has not been parsed yet.
        /// </summary>
        private List<AutoAcceptRequestDefinition> _automaticallyAcceptedRequests;

        public override string SettingsKey
        {
            get
            {
                return "UPDATE_REQUEST_SETTING";
            }
        }

        /// <summary>
        /// Parsed once from the auto-accept-request element. An absent element yields an empty
        /// list, which is cached like any other result, so the element is not looked up again.
        /// </summary>
        public List<AutoAcceptRequestDefinition> AutomaticallyAcceptedRequests
        {
            get 
            {
                if (_automaticallyAcceptedRequests == null)
                {
                    _automaticallyAcceptedRequests = LoadAutoProcessDefinition("auto-accept-request");
                }

                return _automaticallyAcceptedRequests; 
            }
        }

        /// <summary>
        /// Finds the child of Data.Root named key and turns each descendant element, at any depth,
        /// into one definition. An element is kept only if it has a key attribute whose text
        /// Enum.Parse accepts as an UpdateRequestAction. Unknown names raise ArgumentException and
        /// out-of-range numbers raise OverflowException, and both simply skip that element. Returns
        /// an empty list when the named element is missing.
        /// </summary>
        private List<AutoAcceptRequestDefinition> LoadAutoProcessDefinition(string key)
        {
            var node = Data.Root.Element(key);
            List<AutoAcceptRequestDefinition> list = new List<AutoAcceptRequestDefinition>();
            if (node != null)
            {
                // DescendantNodes also yields text and comment nodes, so the filter keeps elements
                // only; nested elements are visited too, not just direct children.
                foreach (System.Xml.Linq.XElement subNode in node.DescendantNodes().Where(n => n is System.Xml.Linq.XElement))
                {
                    var autoAcceptRequestDefinition = new AutoAcceptRequestDefinition();
                    if (subNode.Attribute("key") != null)
                    {
                        TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction action;
                        var _tmp = subNode.Attribute("key").Value;
                        try
                        {
                            // This Enum.Parse overload is case-sensitive, so a key that differs
                            // from an action name only in letter case is skipped.
                            action = (TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction)Enum.Parse(typeof(TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction), _tmp);
                        }
                        catch (OverflowException)
                        {
                            continue;
                        }
                        catch (ArgumentException)
                        {
                            continue;
                        }
                        autoAcceptRequestDefinition.Action = action;
                        if (subNode.Attribute("value") != null)
                        {
                            // Splits on semicolons without trimming or dropping empty entries:
                            // "Name;Email" gives ["Name", "Email"], and "Name;;Email" gives three
                            // entries with an empty one in the middle. The array stays null when
                            // the attribute is absent.
                            autoAcceptRequestDefinition.AutoAcceptChangedProperties = subNode.Attribute("value").Value.Split(';');
                        }
                        if (subNode.Attribute("valueIfNullOrEmpty") != null)
                        {
                            autoAcceptRequestDefinition.AutoAcceptIfNullOrEmptyChangedProperties = subNode.Attribute("valueIfNullOrEmpty").Value.Split(';');
                        }
                        // type-key is stored exactly as written; when it is absent, TypeKey stays
                        // null.
                        if (subNode.Attribute("type-key") != null)
                        {
                            autoAcceptRequestDefinition.TypeKey = subNode.Attribute("type-key").Value;
                        }

                        list.Add(autoAcceptRequestDefinition);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Each list property builds a new List from GetKeyListValue on every access, so changes
        /// made to the returned list do not reach the settings.
        /// </summary>
        public List<string> InstitutionColumnDuplicityWarning
        {
            get
            {
                return GetKeyListValue("institution-column-duplicity-warning").ToList();
            }
        }

        public List<string> UREmailAddressesWhenChangingIBANorNIF_Live
        {
            get
            {
                return GetKeyListValue("email-addresses-when-changing-iban-or-nif-live").ToList();
            }
        }

        public List<string> UREmailAddressesWhenChangingIBANorNIF_Test
        {
            get
            {
                return GetKeyListValue("email-addresses-when-changing-iban-or-nif-test").ToList();
            }
        }

        public bool URSendEmailWhenChangingIBANorNIF
        {
            get
            {
                return GetBoolValue("send-email-when-changing-iban-or-nif");
            }
        }


        public bool URSendEmailToOwner
        {
            get
            {
                return GetBoolValue("send-email-to-owner");
            }
        }

        public bool URSendEmailToRepManager
        {
            get
            {
                return GetBoolValue("send-email-to-repmanager");
            }
        }

        /// <summary>
        /// The only property here with a setter; it writes back through SetValue under the same key
        /// it reads.
        /// </summary>
        public bool URDetailDisableSaveButton
        {
            get
            {
                return GetBoolValue("ur-detail-disable-save-button");
            }
            set
            {
                SetValue("ur-detail-disable-save-button", value);
            }
        }

        public List<string> DisableRequestsForInstitutionTypes
        {
            get
            {
                return GetKeyListValue("disable-requests-for-institution-types").ToList();
            }
        }

        public bool DisableTitleEdit
        {
            get
            {
                return GetBoolValue("disable-title-edit");
            }
        }

        public bool DisableEditForCityStreetZip
        {
            get
            {
                return GetBoolValue("disable-edit-for-city-street-zip");
            }
        }

        public bool ShowIconsOnAddressEdit
        {
            get
            {
                return GetBoolValue("show-icons-on-address-edit");
            }
        }

        public bool LoadCitiesFromTable
        {
            get
            {
                return GetBoolValue("load-cities-from-table");
            }
        }

        public bool LoadStreetsFromTable
        {
            get
            {
                return GetBoolValue("load-streets-from-table");
            }
        }

        public bool ValidateSelectedCity
        {
            get
            {
                return GetBoolValue("validate-selected-city");
            }
        }

        public bool ValidateSelectedStreet
        {
            get
            {
                return GetBoolValue("validate-selected-street");
            }
        }

        public bool ValidateSelectedZip
        {
            get
            {
                return GetBoolValue("validate-selected-zip");
            }
        }

        public bool ValidateGeounitNotChangedForInstitution
        {
            get
            {
                return GetBoolValue("validate-geounit-not_changed-for-institution");
            }
        }

        public bool IsUserNoteOptional
        {
            get
            {
                return GetBoolValue("optional-user-note");
            }
        }

        //API
        public List<string> ApiProfileKeys
        {
            get
            {
                return GetKeyListValue("api-profiles").ToList();
            }
        }

        public bool NotifyOnSubmit
        {
            get
            {
                return GetBoolValue("notify-on-submit");
            }
        }

        public string SubmitEmailTemplate
        {
            get
            {
                return GetValue("submit-email-template");
            }
        }

        public string AcceptedEmailTemplate
        {
            get
            {
                return GetValue("accepted-email-template");
            }
        }

        public bool ShowSendEmailButtonInAdminTool
        {
            get
            {
                return GetBoolValue("show-send-button-at");
            }
        }

        /// <summary>
        /// Read through GetGuidValue on every access; what a missing or malformed value returns
        /// depends on that helper.
        /// </summary>
        public Guid ApiDefaultSpecializationId
        {
            get
            {
                return GetGuidValue("api-default-spec");
            }
        }

        /// <summary>
        /// The keys of the oracle-classification pairs go through Guid.Parse, so any key that is
        /// not a Guid makes the getter throw FormatException. Keys that parse to the same Guid,
        /// such as one id written in upper case and in lower case, are grouped, and only the first
        /// pair's value is kept. For example, keys k and K with values "A" and "B" give one entry
        /// with "A". A new dictionary is built on every access.
        /// </summary>
        public Dictionary<Guid, string> OracleInstitutionTypeClassification
        {
            get
            {
                var k = GetKeyValuePairValue("oracle-classification")
                            .GroupBy(x => Guid.Parse(x.Key))
                            .ToDictionary(g => g.Key, g => g.First().Value);
                return k;
            }
        }

        /// <summary>
        /// The oracle settings are read fresh from their keys on every access, as strings or, for
        /// the port, as an int; what a missing key returns depends on the base helpers.
        /// </summary>
        public string OracleHost
        {
            get
            {
                return GetValue("oracle-host");
            }
        }

        public int OraclePort
        {
            get
            {
                return GetIntValue("oracle-port");
            }
        }

        public string OracleUser
        {
            get
            {
                return GetValue("oracle-user");
            }
        }

        public string OraclePassword
        {
            get
            {
                return GetValue("oracle-password");
            }
        }

        public string OracleInPath
        {
            get
            {
                return GetValue("oracle-in-path");
            }
        }

        public string OracleOutPath
        {
            get
            {
                return GetValue("oracle-out-path");
            }
        }

        public string OracleTempPath
        {
            get
            {
                return GetValue("oracle-temp-path");
            }
        }

        public string OracleLinuxTempPath
        {
            get
            {
                return GetValue("oracle-linux-temp-path");
            }
        }
        public bool ShowRequestDateForInstitutionUpdates
        {
            get
            {
                return GetBoolValue("show-request-date-for-institution-updates");
            }
        }

        public bool ShowRequestReasonForInstitutionUpdates
        {
            get
            {
                return GetBoolValue("show-request-reasons-for-institution-updates");
            }
        }

        public List<string> RequestReasonsInstitutionUpdates
        {
            get
            {
                return GetKeyListValue("request-reasons-for-institution-updates").ToList();
            }
        }
        /// <summary>
        /// Key constants used by the expression-bodied properties below; each access rereads the
        /// value.
        /// </summary>
        private const string EmailInstitutionRequiredKey = "email-work-institution-required";

        public bool EmailInstitutionRequired => GetBoolValue(EmailInstitutionRequiredKey);

        private const string EmailWorkplaceRequiredKey = "email-work-workplace-required";

        public bool EmailWorkplaceRequired => GetBoolValue(EmailWorkplaceRequiredKey);

        /// <summary>
        /// Cache for DelayedAcceptedRequests, filled the same way as _automaticallyAcceptedRequests
        /// but from the delayed-accept-request element.
        /// </summary>
        private List<AutoAcceptRequestDefinition> _delayedAcceptedRequests;
        public List<AutoAcceptRequestDefinition> DelayedAcceptedRequests
        {
            get
            {
                if (_delayedAcceptedRequests == null)
                {
                    _delayedAcceptedRequests = LoadAutoProcessDefinition("delayed-accept-request");
                }

                return _delayedAcceptedRequests;
            }
        }

        /// <summary>
        /// Read separately from min-approve-delay-minutes and max-approve-delay-minutes; this class
        /// does not compare the two values.
        /// </summary>
        public int MinimalApprovalDelayInMinutes
        {
            get
            {
                return GetIntValue("min-approve-delay-minutes");
            }
        }

        public int MaximalApprovalDelayInMinutes
        {
            get
            {
                return GetIntValue("max-approve-delay-minutes");
            }
        }

        /// <summary>
        /// Cache for ProfilesOnUR. It stays null if parsing throws, so the next access parses
        /// again.
        /// </summary>
        private List<ProfileOnUR> _profilesOnUr;

        public List<ProfileOnUR> ProfilesOnUR
        {
            get
            {
                if (_profilesOnUr == null)
                {
                    _profilesOnUr = LoadProfilesOnUR("profiles-on-ur");
                }

                return _profilesOnUr;
            }
        }

        public bool GenerateVdl
        {
            get { return GetBoolValue("generate-vdl"); }
        }

        /// <summary>
        /// Turns each descendant element of the named child of Data.Root into a ProfileOnUR when
        /// its profile-id attribute is present and Guid.TryParse accepts it; other elements are
        /// skipped without error. The mandatory, personal and institutional flags are false when
        /// absent and go through bool.Parse when present. bool.Parse accepts true or false in any
        /// letter case but throws FormatException for anything else, such as 1 or yes, and that
        /// exception propagates out of this method.
        /// </summary>
        private List<ProfileOnUR> LoadProfilesOnUR(string key)
        {
            var node = Data.Root.Element(key);
            List<ProfileOnUR> list = new List<ProfileOnUR>();
            if (node != null)
            {
                foreach (System.Xml.Linq.XElement subNode in node.DescendantNodes().Where(n => n is System.Xml.Linq.XElement))
                {
                    var profileOnUR = new ProfileOnUR();
                    Guid guid;
                    if (subNode.Attribute("profile-id") != null && Guid.TryParse(subNode.Attribute("profile-id").Value, out guid))
                    {
                        profileOnUR.ProfileID = guid;
                        if (subNode.Attribute("mandatory") != null)
                        {
                            profileOnUR.IsMandatory = bool.Parse(subNode.Attribute("mandatory").Value);
                        }

                        if (subNode.Attribute("personal") != null)
                        {
                            profileOnUR.IsPersonal = bool.Parse(subNode.Attribute("personal").Value);
                        }

                        if (subNode.Attribute("institutional") != null)
                        {
                            profileOnUR.IsInstitutional = bool.Parse(subNode.Attribute("institutional").Value);
                        }

                        list.Add(profileOnUR);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Parsed form of one element of auto-accept-request or delayed-accept-request. It holds
        /// the action from key, TypeKey from type-key, and the semicolon-split lists from value and
        /// valueIfNullOrEmpty, which stay null when their attribute is absent.
        /// </summary>
        public class AutoAcceptRequestDefinition
        {
            public TelsaVio.Core.Values.UpdateRequestVO.UpdateRequestAction Action { get; set; }

            public string TypeKey { get; set; }

            public string[] AutoAcceptChangedProperties { get; set; }

            public string[] AutoAcceptIfNullOrEmptyChangedProperties { get; set; }
        }

        /// <summary>
        /// Parsed form of one element of profiles-on-ur. In lists built by LoadProfilesOnUR,
        /// ProfileID is a successfully parsed Guid, and each flag is false unless its attribute
        /// parses as true.
        /// </summary>
        public class ProfileOnUR
        {
            public Guid ProfileID { get; set; }

            public bool IsMandatory { get; set; }

            public bool IsPersonal { get; set; }

            public bool IsInstitutional { get; set; }
        }
    }
}
