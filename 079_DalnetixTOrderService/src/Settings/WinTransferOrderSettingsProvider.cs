/*
 * Reads the transfer order module settings stored under TRANSFERORDERS_SETTINGS, parsing the XML
 * of the module setting into a WinTOModuleSettingDto. Each of the three list sections falls back
 * to an empty collection when its element is missing, and the voucher filter is read as a Guid
 * value.
 */
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Service.Settings
{
    public class WinTransferOrderSettingsProvider : BaseSettingsProvider<WinTOModuleSettingDto>
    {
        public WinTransferOrderSettingsProvider()
        {
            SettingsKey = "TRANSFERORDERS_SETTINGS";
        }

        public override WinTOModuleSettingDto ParseSettings(Dalnetix.Common.Domain.ModuleSetting ms)
        {
            WinTOModuleSettingDto setting = new WinTOModuleSettingDto();
            XElement element = ms.Data.Root.Element("jde-payment-terms-type");

            // DescendantNodes walks all nesting levels, not only direct children, so nested
            // elements become entries too. Each one must carry a key attribute; a missing value
            // attribute gives a null value.
            setting.JDEPaymentTermsType = element == null
                ? new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>()
                : element.DescendantNodes()
                    .Where(n => n is XElement)
                    .Cast<XElement>()
                    .Select(keyEl => new System.Collections.Generic.KeyValuePair<string, string>(
                        keyEl.Attribute("key").Value,
                        keyEl.Attribute("value") == null ? null : keyEl.Attribute("value").Value))
                    .ToList();

            element = ms.Data.Root.Element("use-default-discount-as-max-for-fsm-types");

            setting.UseDefaultDiscountAsMaxForFSMTypes = element == null
                ? new System.Collections.Generic.List<string>()
                : element.DescendantNodes()
                    .Where(n => n is XElement)
                    .Cast<XElement>()
                    .Select(keyEl => keyEl.Value)
                    .ToList();

            element = ms.Data.Root.Element("default-item-discount-for-product-type");

            // Commas are turned into dots before invariant parsing, so a value of 12,5 becomes
            // 12.5; a repeated key makes ToDictionary throw, and so does a missing value
            // attribute.
            setting.DefaultItemDiscountForProductType = element == null
                ? new System.Collections.Generic.Dictionary<string, decimal>()
                : element.DescendantNodes()
                    .Where(n => n is XElement)
                    .Cast<XElement>()
                    .Select(keyEl => keyEl)
                    .ToDictionary(x => x.Attribute("key").Value, x => decimal.Parse(
                        x.Attribute("value").Value.Replace(',', '.'),
                        System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture));

            setting.VoucherEdit_ProductGroupFilter = ms.GetGuidValue("voucher-edit-product-group-filter");

            return setting;
        }
    }
}
