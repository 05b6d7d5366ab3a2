/*
 * Typed read-only view over the module settings stored under the TO_IMPORT_SETTINGS key, built by
 * passing a ModuleSetting to the base constructor. Flags and simple lists go through the base
 * GetValue, GetKeyListValue and GetIdListValue helpers. The mapping properties read child sections
 * of Data.Root directly and turn the attributes of each descendant element into tuples or
 * dictionaries. These XML-reading properties read Data again on every access, and a missing
 * section yields an empty collection rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Domain;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    public class ToImportSetting : ModuleSetting
    {
        public ToImportSetting(ModuleSetting ms)
            : base(ms)
        { }

        public override string SettingsKey
        {
            get { return "TO_IMPORT_SETTINGS"; }
        }

        private const string DIC_useListForIdno1Key = "distributor-code-editor-use-list-for-idno1";
        public bool DIC_useListForIdno1
        {
            get
            {
                string strVal = this.GetValue(DIC_useListForIdno1Key);
                // A missing key gives false. Any other value goes to bool.Parse, which accepts
                // only true or false in any letter case and throws FormatException for anything
                // else.
                return strVal == null ? false : bool.Parse(strVal);
            }
        }


        private const string DIC_ListForIdno1Key = "distributor-code-editor-idno1-list";
        public IEnumerable<string> DIC_ListForIdno1
        {
            get
            {
                return this.GetKeyListValue(DIC_ListForIdno1Key);
            }
        }

        private const string ToTemplatesWithoutDistributorKey = "templates-without-distributor";
        public IEnumerable<Guid> ToTemplatesWithoutDistributor
        {
            get
            {
                return GetIdListValue(ToTemplatesWithoutDistributorKey);
            }
        }



        private const string MappingIdno1ToTemplateKey = "mapping-idno1-on-to-template";
        public IEnumerable<Tuple<string, Guid>> MappingIdno1ToTemplate
        {
            get
            {
                // Returns a deferred query, not a list, so attributes are read and Guids parsed
                // only when the caller enumerates. A missing key or value attribute therefore
                // throws NullReferenceException at that point, and a malformed Guid throws
                // FormatException. DescendantNodes also reaches nested elements, so every element
                // anywhere below the section counts as an entry.
                XElement dataRootEl = this.Data.Root.Element(MappingIdno1ToTemplateKey);
                if (dataRootEl != null)
                {
                    return dataRootEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new Tuple<string, Guid>(keyEl.Attribute("key").Value, new Guid(keyEl.Attribute("value").Value)));
                }
                else
                    return new List<Tuple<string, Guid>>();
            }
        }

        private const string PharmacySoftwareListKey = "pharmacy-software-list";
        public IEnumerable<Tuple<string, string, string>> PharmacySoftwareList
        {
            get
            {
                // Uses the same deferred pattern as MappingIdno1ToTemplate. Each element must
                // carry id, name and product-identifier attributes, which fill the tuple in that
                // order.
                XElement dataRootEl = this.Data.Root.Element(PharmacySoftwareListKey);
                if (dataRootEl != null)
                {
                    return dataRootEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new Tuple<string, string, string>(keyEl.Attribute("id").Value, keyEl.Attribute("name").Value, keyEl.Attribute("product-identifier").Value));
                }
                else
                    return new List<Tuple<string, string, string>>();
            }
        }

        public IEnumerable<Tuple<string, string, string>> FedicomEquivalenceList
        {
            get
            {
                // The section name is a literal here rather than a constant. The tuples are
                // ordered fve, fedicom, nif.
                XElement dataRootEl = this.Data.Root.Element("pharmacy-fve-codes");
                if (dataRootEl != null)
                {
                    return dataRootEl.DescendantNodes().Where(n => n is XElement).Cast<XElement>().Select(keyEl => new Tuple<string, string, string>(keyEl.Attribute("fve").Value, keyEl.Attribute("fedicom").Value, keyEl.Attribute("nif").Value));
                }
                else
                    return new List<Tuple<string, string, string>>();
            }
        }

        public Dictionary<Guid, Guid> ProductReplacements
        {
            get
            {
                XElement replacements = Data.Root.Element("product-replacements");
                if (replacements != null)
                {
                    // Unlike the tuple properties, this builds the dictionary at once. Grouping by
                    // key keeps the first value of a duplicated key: key A listed with X and then
                    // Y maps A to X instead of throwing.
                    return replacements
                        .DescendantNodes()
                        .OfType<XElement>()
                        .Select(x => new
                        {
                            Key = new Guid(x.Attribute("key").Value),
                            Value = new Guid(x.Attribute("value").Value)
                        })
                        .GroupBy(x => x.Key)
                        .ToDictionary(
                            g => g.Key,
                            g => g.First().Value);
                }
                return new Dictionary<Guid, Guid>();
            }
        }

        public Dictionary<Guid, string> DistributorOraclePaymentCodes
        {
            get
            {
                XElement replacements = Data.Root.Element("distributor-oracle-payment-code");
                if (replacements != null)
                {
                    // No grouping is done here, so two elements with the same key make
                    // ToDictionary throw ArgumentException.
                    return replacements
                        .DescendantNodes()
                        .OfType<XElement>()
                        .ToDictionary(
                            x => new Guid(x.Attribute("key").Value),
                            x => x.Attribute("value").Value);
                }
                return new Dictionary<Guid, string>();
            }
        }

        public string BackupSharePath { get { return GetValue("backup-share-path"); } }
    }
}
