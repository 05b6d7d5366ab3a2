/*
 * Builds the expense diary module settings DTO from a stored ModuleSetting. The base fields come
 * from EdSettingExt.CreateDto, and each rule list comes from a named section of the setting's XML
 * Data. Each parser finds its element directly under the root and returns an empty list if it is
 * absent. It then walks every descendant and resolves attribute keys through the expense type,
 * payment type or entry type tables, dropping nodes whose lookups fail. One pair parser serves
 * three sections that differ only by element name.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Dto.Helper;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System.Xml.Linq;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Dao.Contract;

namespace Dalnetix.ExpenseDiary.Service.Settings {
    public class EdSettingsProvider : BaseSettingsProvider<EdModuleSettingDto> {

        public virtual IDramerexTypeDao DramerexTypeDao { get; set; }

        public override EdModuleSettingDto ParseSettings(ModuleSetting ms) {
            var edModuleSetting = new EdModuleSetting(ms);

            var dto = EdSettingExt.CreateDto(edModuleSetting);
            dto.MandatoryTargetForExpenseTypeCcType = ParseMandatoryTargetForExpenseTypeCcType(edModuleSetting.Data);
            dto.DisableAddPerson = ParsePaymentExpenseTypeDictionary(edModuleSetting.Data, "disable-add-person-for-expensetype-and-paymenttype");
            dto.DisableAddInstitution = ParsePaymentExpenseTypeDictionary(edModuleSetting.Data, "disable-add-institution-for-expensetype-and-paymenttype");
            dto.DisableEditDescText = ParsePaymentExpenseTypeDictionary(edModuleSetting.Data, "disable-edit-desc-text-for-expensetype-and-paymenttype");
            dto.PreselectedCcTypeFormExpenseType = ParsePreselectedCcTypeForExpenseType(edModuleSetting.Data);
            dto.EntryTypeSettings = ParseExpenseTypeSettings(edModuleSetting.Data);

            return dto;
        }

        private IList<KeyValuePair<string, DramerexTypeDto>> ParseMandatoryTargetForExpenseTypeCcType(XDocument ms) {
            IList<KeyValuePair<string, DramerexTypeDto>> result = new List<KeyValuePair<string, DramerexTypeDto>>();

            // The foreach casts each descendant node to XElement, so the section is expected to
            // hold only elements; nested elements are visited as well as direct children.
            var root = ms.Root.Element("mandatory-target-for-expensetype-cctype");
            if (root != null) {
                foreach (XElement node in root.DescendantNodes()) {
                    var expenseType = EdEntryExpTypes.ET[(string)node.Attribute("expensetype-key")];
                    var ccTypeKey = (string)node.Attribute("cctype-key");
                    // Pairs are keyed by the raw cc type key string, which is not checked against
                    // any table; a node without that attribute is skipped.
                    if (expenseType != null && ccTypeKey != null)
                        result.Add(new KeyValuePair<string, DramerexTypeDto>(ccTypeKey,  expenseType));
                }
            }
            return result;
        }

        private IList<KeyValuePair<Guid, DramerexTypeDto>> ParsePaymentExpenseTypeDictionary(XDocument ms, string elementkey) {
            IList<KeyValuePair<Guid, DramerexTypeDto>> result = new List<KeyValuePair<Guid, DramerexTypeDto>>();

            var root = ms.Root.Element(elementkey);
            if (root != null)
            {
                foreach (XElement node in root.DescendantNodes())
                {
                    // Both keys must resolve. The result is keyed by the payment type's Id and can
                    // hold several pairs for one payment type, since nothing removes duplicates.
                    var paymentType = PaymentTypes.ET[(string)node.Attribute("paymenttype-key")];
                    if (paymentType != null) {
                        var expenseType = EdEntryExpTypes.ET[(string)node.Attribute("expensetype-key")];
                        if (expenseType != null)
                            result.Add(new KeyValuePair<Guid, DramerexTypeDto>(paymentType.Id, expenseType));
                    }
                }
            }
            return result;
        }

        private IList<KeyValuePair<string, DramerexTypeDto>> ParsePreselectedCcTypeForExpenseType(XDocument ms) {
            IList<KeyValuePair<string, DramerexTypeDto>> result = new List<KeyValuePair<string, DramerexTypeDto>>();

            var root = ms.Root.Element("preselected-cctype-for-expensetype");
            if (root != null) {
                foreach (XElement node in root.DescendantNodes()) {
                    // Same shape as the mandatory target list, but the expense type is checked
                    // before the cc type key is read.
                    var expenseType = EdEntryExpTypes.ET[(string)node.Attribute("expensetype-key")];
                    if (expenseType != null) {
                        var key = (string)node.Attribute("cctype-key");
                        if (key != null)
                            result.Add(new KeyValuePair<string, DramerexTypeDto>(key, expenseType));
                    }
                }
            }
            return result;
        }

        private IList<EntryTypeSetting> ParseExpenseTypeSettings(XDocument ms) {
            IList<EntryTypeSetting> result = new List<EntryTypeSetting>();

            var root = ms.Root.Element("entry-type-settings");
            if (root != null) {
                // All entry types of the EDENTRY group are loaded once, and only when this section
                // exists.
                var entryTypes = DramerexTypeDao.FindByGroupKey("EDENTRY");

                foreach (XElement node in root.DescendantNodes())
                {
                    var entry = new EntryTypeSetting();
                    // A node without a key attribute throws here instead of being skipped.
                    entry.TypeKey = node.Attribute("key").Value;

                    var attachment = node.Attribute("attachment")?.Value;
                    // An absent or empty flag means false; any other value goes through
                    // bool.Parse, so "True" gives true and anything but true or false throws
                    // FormatException.
                    entry.AttachmentEnabled = !string.IsNullOrEmpty(attachment) && bool.Parse(attachment);

                    attachment = node.Attribute("attachment-mandatory")?.Value;
                    entry.AttachmentMandatory = !string.IsNullOrEmpty(attachment) && bool.Parse(attachment);

                    attachment = node.Attribute("allow-multi-cc")?.Value;
                    entry.AllowMultiCC = !string.IsNullOrEmpty(attachment) && bool.Parse(attachment);

                    // Keys match case-insensitively, and a setting whose key names no EDENTRY type
                    // is dropped, so every returned item has TypeId set.
                    var et = entryTypes.FirstOrDefault(x => x.Key.Equals(entry.TypeKey, StringComparison.InvariantCultureIgnoreCase));
                    if (et != null) {
                        entry.TypeId = et.Id;
                        result.Add(entry);
                    }
                }
            }

            return result;
        }
    }
}
