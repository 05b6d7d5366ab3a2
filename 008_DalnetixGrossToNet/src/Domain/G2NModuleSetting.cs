/*
 * Exposes the G2N module configuration as typed properties read from the settings XML found under
 * the G2N_SETTINGS key. Simple values go through the ModuleSetting helpers such as GetIdListValue,
 * GetKeyListValue, GetBoolValue and GetValue. The nested structures are parsed directly from
 * Data.Root with LINQ to XML. No getter caches anything: each access parses the XML again and
 * returns a new list or dictionary, so callers that need a value repeatedly should keep it in a
 * local variable.
 */
using Dalnetix.Common.Domain;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NModuleSetting : ModuleSetting
    {
        public override string SettingsKey => "G2N_SETTINGS";


        /// <summary>
        /// Built from an existing ModuleSetting through the base constructor, so the XML in Data
        /// comes from that instance.
        /// </summary>
        public G2NModuleSetting(ModuleSetting ms) : base(ms) { }

        public List<Guid> StatesForCalculation
        {
            get
            {
                // ToList gives each caller its own list, so changes to it do not affect the
                // settings.
                return GetIdListValue("states-for-calc").ToList();
            }
        }

        public List<Guid> StatesForImportBinding
        {
            get
            {
                return GetIdListValue("states-for-import-binding").ToList();
            }
        }

        public List<Guid> StatesForImportOverlapCheck
        {
            get
            {
                return GetIdListValue("states-for-import-overlap-check").ToList();
            }
        }

        public Dictionary<string, int> DiscountType_G2NColumnMapping
        {
            get
            {
                // Every value must be an integer string, because int.Parse throws FormatException
                // on anything else, for example "5a".
                return GetDictionaryValue("discount-type-g2n-column-mapping").ToDictionary(x => x.Key, x => int.Parse(x.Value));
            }
        }

        public List<string> Chains
        {
            get
            {
                return GetKeyListValue("chains").ToList();
            }
        }

        public Guid ChainsProfileId
        {
            get
            {
                // The three profile ids below are read the same way, each from its own settings
                // key.
                return GetGuidValue("chains-profile-id");
            }
        }

        public Guid Chains2ProfileId
        {
            get
            {
                return GetGuidValue("secondary-chains-profile-id");
            }
        }

        public Guid HoldingsProfileId
        {
            get
            {
                return GetGuidValue("holdings-profile-id");
            }
        }

        public List<string> ExcludedChains
        {
            get
            {
                return GetKeyListValue("excluded-chains").ToList();
            }
        }

        /// <summary>
        /// Builds a map from child type id to the allowed parent type ids. It returns an empty
        /// dictionary when the element is missing. A missing child-type-id attribute throws, and so
        /// does a malformed Guid.
        /// </summary>
        public Dictionary<Guid, List<Guid>> ParentChildTypePairs
        {
            get
            {
                var parentChildTypePairsElements = this.Data.Root.Element("parent-child-type-id-pairs");
                Dictionary<Guid, List<Guid>> result = new Dictionary<Guid, List<Guid>>();
                if (parentChildTypePairsElements == null)
                    return result;

                foreach (var pairItem in parentChildTypePairsElements.Descendants("item").OfType<System.Xml.Linq.XElement>())
                {
                    Guid childTypeIdKey = new Guid(pairItem.Attribute("child-type-id").Value);
                    // Several items may name the same child type, and their parent lists are
                    // merged. For example, two items for child C listing P1 and then P1, P2 give C
                    // → [P1, P1, P2]; duplicates are not removed.
                    if (!result.ContainsKey(childTypeIdKey))
                        result.Add(childTypeIdKey, new List<Guid>());

                    // DescendantNodes with OfType XElement takes every element nested anywhere
                    // under possible-parent-type-ids, at any depth, and parses each value as a
                    // Guid.
                    List<Guid> parentTypeIds = pairItem.Descendants("possible-parent-type-ids").DescendantNodes().OfType<System.Xml.Linq.XElement>().Select(n => new Guid(n.Value)).ToList();

                    result[childTypeIdKey].AddRange(parentTypeIds);
                }
                return result;
            }
        }

        public List<Guid> ParentPossibleStates
        {
            get
            {
                return GetIdListValue("parent-possible-states").ToList();
            }
        }

        public bool CheckCollisionWithTheSameDiscountTypes
        {
            get
            {
                return GetBoolValue("check-collision-with-same-discount-types");
            }
        }

        public List<string> CheckCollision_StatesToConsider
        {
            get
            {
                return GetKeyListValue("check-collision-states-to-consider").ToList();
            }
        }

        public List<string> UseSelectedDistribInstForG2NTypeList
        {
            get
            {
                return GetKeyListValue("use-selected-distrib-inst-for-g2n-type-list").ToList();
            }
        }

        public List<string> TypesWithMultipleClientCodes
        {
            get
            {
                return GetKeyListValue("types-with-multiple-client-codes").ToList();
            }
        }

        public List<string> DynamicTypesWithDisabledProducts
        {
            get
            {
                return GetKeyListValue("dynamic-types-disabled-products").ToList();
            }
        }

        /// <summary>
        /// Parses each item under degresivni-marze into a DegresivniMarze, keeping document order,
        /// and returns an empty list when the element is missing.
        /// </summary>
        public List<DegresivniMarze> ListDegresivniMarze
        {
            get
            {
                var degresivniMarzeElement = this.Data.Root.Element("degresivni-marze");
                List<DegresivniMarze> result = new List<DegresivniMarze>();

                if (degresivniMarzeElement == null)
                    return result;

                foreach (var degresivniMarzeItem in degresivniMarzeElement.Descendants("item").OfType<System.Xml.Linq.XElement>())
                {
                    // Decimals are parsed after commas are replaced by dots, under the invariant
                    // culture, so "2,5" and "2.5" both give 2.5. Only max-konecna-cena may be
                    // empty, which gives zero; a missing attribute or a malformed number throws
                    // instead.
                    DegresivniMarze item = new DegresivniMarze
                    {
                        Pasmo = int.Parse(degresivniMarzeItem.Attribute("pasmo").Value),
                        ZakladOd = decimal.Parse(degresivniMarzeItem.Attribute("zaklad-od").Value.Replace(',', '.'), CultureInfo.InvariantCulture),
                        ZakladDo = decimal.Parse(degresivniMarzeItem.Attribute("zaklad-do").Value.Replace(',', '.'), CultureInfo.InvariantCulture),
                        MaxKonecnaCena = degresivniMarzeItem.Attribute("max-konecna-cena").Value != "" ? decimal.Parse(degresivniMarzeItem.Attribute("max-konecna-cena").Value.Replace(',', '.'), CultureInfo.InvariantCulture) : decimal.Zero,
                        Sazba = decimal.Parse(degresivniMarzeItem.Attribute("sazba").Value.Replace(',', '.'), CultureInfo.InvariantCulture),
                        SazbaDPH = decimal.Parse(degresivniMarzeItem.Attribute("sazba-dph").Value.Replace(',', '.'), CultureInfo.InvariantCulture),
                        Napocet = decimal.Parse(degresivniMarzeItem.Attribute("napocet").Value.Replace(',', '.'), CultureInfo.InvariantCulture)
                    };
                    result.Add(item);
                }
                return result;
            }
        }

        public decimal GlobalMinMargin
        {
            get
            {
                // Parsing and the default for a missing key come from the base GetDecimalValue
                // helper.
                return GetDecimalValue("global-minimal-margin");
            }
        }

        public decimal GlobalMaxBonus
        {
            get
            {
                return GetDecimalValue("global-maximal-bonus");
            }
        }

        public bool OnlyDiscountedSalesForZeroType
        {
            get
            {
                return GetBoolValue("only-discounted-sales-for-zero-type");
            }
        }

        public bool LoadSalesByDistributorForZeroType
        {
            get
            {
                return GetBoolValue("load-sales-by-distributor-for-zero-type");
            }
        }

        public List<string> EmailsToNotifyFromCalculator
        {
            get
            {
                return GetKeyListValue("emails-to-notify-from-calculator").ToList();
            }
        }

        public List<string> BccEmailsToNotifyFromCalculator
        {
            get
            {
                return GetKeyListValue("bcc-emails-to-notify-from-calculator").ToList();
            }
        }

        public string UserGroupName_ToNotifyFromCalculator
        {
            get
            {
                return GetValue("user-group-emails-to-notify-from-calculator");
            }
        }
        public string UserGroupName_ToNotifyFromCalculatorSimple
        {
            get
            {
                return GetValue("user-group-emails-to-notify-from-calculator-simple");
            }
        }

        /// <summary>
        /// Maps each type-key to the values of its type-to-check children, at any depth under the
        /// item. A repeated type-key makes Dictionary.Add throw ArgumentException, and a missing
        /// type-key attribute throws too.
        /// </summary>
        public Dictionary<string, List<string>> CheckCollision_TypeList
        {
            get
            {
                Dictionary<string, List<string>> suppliedCheckCollisionTypes = new Dictionary<string, List<string>>();
                var check_col_typelist = this.Data.Root.Element("check-collision-type-list");
                if (check_col_typelist == null)
                    return suppliedCheckCollisionTypes;

                foreach (var el in check_col_typelist.Descendants("item").OfType<System.Xml.Linq.XElement>())
                {
                    string typeKey = el.Attribute("type-key").Value;

                    List<string> values = el.Descendants("type-to-check").OfType<System.Xml.Linq.XElement>().Select(x => x.Value).ToList();
                    suppliedCheckCollisionTypes.Add(typeKey, values);
                }
                return suppliedCheckCollisionTypes;
            }
        }

        public bool CheckCollision_SkipDeactivationOnViewModel
        {
            get
            {
                return GetBoolValue("check-collision-skip-deactivation-on-viewmodel");
            }
        }

        public bool CheckCollision_DisableOldFB_Edinding_DNS
        {
            get
            {
                return GetBoolValue("check-collision-disable-old-fb-ending-dns");
            }
        }

        public bool CheckCollision_DisableFB_DNS_Ending_Tender
        {
            get
            {
                return GetBoolValue("check-collision-disable-fb-dns-ending-tender");
            }
        }

        public bool CheckCollision_InformAboutChains
        {
            get
            {
                return GetBoolValue("check-collision-inform-about-chains");
            }
        }

        /// <summary>
        /// Maps a key to an EmailInternal built from the item attributes.
        /// </summary>
        public Dictionary<string, EmailInternal> EmailTemplatesForStateShifts
        {
            get
            {
                Dictionary<string, EmailInternal> result = new Dictionary<string, EmailInternal>();
                var emailsForStateShiftXml = this.Data.Root.Element("email-templates-for-stateshift");
                if (emailsForStateShiftXml == null)
                    return result;

                foreach (var el in emailsForStateShiftXml.Descendants("item").OfType<System.Xml.Linq.XElement>())
                {

                    string key = el.Attribute("key")?.Value;
                    // Items without a key, or with an empty key, are skipped silently. A repeated
                    // key throws from Add.
                    if (!string.IsNullOrEmpty(key))
                    {
                        string templ = el.Attribute("template")?.Value;

                        string bOwner = el.Attribute("owner")?.Value;
                        // An absent owner or superior attribute means false. A present value goes
                        // to bool.Parse, which accepts "true" or "false" in any case and throws on
                        // anything else.
                        bool owner = bOwner != null ? bool.Parse(bOwner) : false;

                        string bSuperior = el.Attribute("superior")?.Value;
                        bool superior = bSuperior != null ? bool.Parse(bSuperior) : false;

                        string explicitTo = el.Attribute("explicitTo")?.Value;

                        result.Add(key, new EmailInternal { TemplateName = templ, Owner = owner, Superior = superior, ExplicitTo = explicitTo });
                    }
                }

                return result;
            }
        }

        public bool HideProductIdno
        {
            get
            {
                return GetBoolValue("hide-product-idno");
            }
        }

        public bool ShowProductCode
        {
            get
            {
                return GetBoolValue("show-product-code");
            }
        }

        /// <summary>
        /// Reads every period element as an interval with optional product ids and an optional
        /// not-for-chain value.
        /// </summary>
        public List<IntervalWithIdList> NulledFinBonusPeriods
        {
            get
            {
                List<IntervalWithIdList> result = new List<IntervalWithIdList>();
                var periodsXml = this.Data.Root.Element("nulled-fin-bonus-periods");

                if (periodsXml == null)
                    return result;

                foreach (var el in periodsXml.Descendants("period").OfType<System.Xml.Linq.XElement>())
                {
                    // DateTime.TryParse uses the current culture and returns false for a null
                    // string. A missing or unreadable valid-from therefore becomes
                    // DateTime.MinValue, and valid-to becomes DateTime.MaxValue, leaving that end
                    // open.
                    DateTime periodsFrom = DateTime.TryParse(el.Attribute("valid-from")?.Value, out var fromPeriodTemp) ?
                                                                              fromPeriodTemp
                                                                            : DateTime.MinValue;

                    DateTime periodsTo = DateTime.TryParse(el.Attribute("valid-to")?.Value, out var toPeriodTemp) ?
                                                                          toPeriodTemp
                                                                        : DateTime.MaxValue;

                    string notForChain = el.Attribute("not-for-chain")?.Value;

                    // HasElements guards against periods with no children. When it is true, every
                    // nested product element must hold a valid Guid, or the Guid constructor
                    // throws.
                    List<Guid> ids = el.HasElements ? el.Descendants("product").OfType<System.Xml.Linq.XElement>().Select(x => new Guid(x.Value)).ToList() : new List<Guid>();

                    result.Add(new IntervalWithIdList
                    {
                        From = periodsFrom,
                        To = periodsTo,
                        Ids = ids,
                        NotForChain = notForChain
                    });
                }

                return result;
            }
        }

        /// <summary>
        /// Returns an empty map when the element is missing. Otherwise every element nested under
        /// it, at any depth, must carry key and value attributes.
        /// </summary>
        public Dictionary<string, Guid> BulkImportTypesMapping
        {
            get
            {
                Dictionary<string, Guid> result = new Dictionary<string, Guid>();
                var mappingsXml = this.Data.Root.Element("bulk-import-types-mapping");
                if (mappingsXml == null)
                    return result;

                // Keys are lowercased, so lookups must also use lowercase keys. Two keys that
                // differ only in case, such as "Foo" and "foo", collide and make ToDictionary
                // throw ArgumentException.
                result = mappingsXml
                    .DescendantNodes() //no needs for "Descendants("item")," as it is simple key/value pair
                    .Where(n => n is System.Xml.Linq.XElement)
                    .Cast<System.Xml.Linq.XElement>()
                    .Select(keyEl => keyEl)
                    .ToDictionary(el => el.Attribute("key").Value.ToLower(), el => System.Guid.Parse(el.Attribute("value").Value));

                return result;
            }
        }

        public string BulkImporterTypeName
        {
            get
            {
                return GetValue("bulk-importer-type-name");
            }
        }
    }
}
