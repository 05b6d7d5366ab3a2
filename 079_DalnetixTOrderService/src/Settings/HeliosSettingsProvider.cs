/*
 * Reads the exporter module setting from XML into a DTO that holds one configuration per FSM type,
 * keyed by the fsm-key attribute, plus a Guid for the initial transition of imported orders. Each
 * element below fsm-types yields one dictionary entry. An absent text attribute becomes an empty
 * string. An absent or empty flag attribute becomes false, and an absent or empty amount attribute
 * becomes null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Context;

namespace Dalnetix.TOrder.Service.Settings
{
    public class HeliosSettingsProvider : BaseSettingsProvider<HeliosModuleSettingDto>
    {
        public HeliosSettingsProvider()
        {
            SettingsKey = "HELIOS_EXPORTER_SETTINGS";
        }

        public override HeliosModuleSettingDto ParseSettings(Common.Domain.ModuleSetting ms)
        {
            var ret = new HeliosModuleSettingDto();
            ret.FsmTypeSettingDictionary = new Dictionary<string, HeliosFSMTypeSettingDto>();
            // Root must exist; without an fsm-types element the dictionary stays empty but is not
            // null.
            var fsmTypesNode = ms.Data.Root.Element("fsm-types");
            if (fsmTypesNode != null)
            {
                // Every element below fsm-types, at any depth, is treated as one FSM type entry.
                foreach (XElement n in fsmTypesNode.DescendantNodes().Where(n => n is XElement))
                {
                    var setting = new HeliosFSMTypeSettingDto();
                    setting.RadaDokladu = (n.Attribute("rada-dokladu") == null) ? "" : n.Attribute("rada-dokladu").Value;
                    setting.RadaDokladuNeplatceDph = (n.Attribute("rada-dokladu-neplatce-dph") == null) ? "" : n.Attribute("rada-dokladu-neplatce-dph").Value;
                    setting.RadaDokladuKsZdarma = (n.Attribute("rada-dokladu-ks-zdarma") == null) ? "" : n.Attribute("rada-dokladu-ks-zdarma").Value;
                    setting.RadaDokladuKsZdarmaNeplatceDph = (n.Attribute("rada-dokladu-ks-zdarma-neplatce-dph") == null) ? "" : n.Attribute("rada-dokladu-ks-zdarma-neplatce-dph").Value;
                    setting.Sklad = (n.Attribute("sklad") == null) ? "" : n.Attribute("sklad").Value;
                    // A missing or empty attribute gives false; otherwise bool.Parse accepts only
                    // "true" or "false" in any letter case and throws FormatException on anything
                    // else.
                    setting.ProvadetDeleniObjednavek = (n.Attribute("provadet-deleni-objednavek") != null && n.Attribute("provadet-deleni-objednavek").Value != string.Empty) && bool.Parse(n.Attribute("provadet-deleni-objednavek").Value);
                    // decimal.Parse uses the current culture, so whether the decimal separator is
                    // a dot or a comma depends on the process culture; a missing or empty
                    // attribute leaves the value null.
                    setting.MinimalValueForSplit = (n.Attribute("minimal-order-value-for-split") != null && n.Attribute("minimal-order-value-for-split").Value != string.Empty) ? decimal.Parse(n.Attribute("minimal-order-value-for-split").Value) : null;
                    setting.MinimalValueOfSplitPart = (n.Attribute("minimal-order-value-split-part") != null && n.Attribute("minimal-order-value-split-part").Value != string.Empty) ? decimal.Parse(n.Attribute("minimal-order-value-split-part").Value) : null;
                    // fsm-key is required: if it is missing, reading Value throws
                    // NullReferenceException, and a repeated key makes Dictionary.Add throw
                    // ArgumentException.
                    ret.FsmTypeSettingDictionary.Add(n.Attribute("fsm-key").Value, setting);
                }
            }
            ret.InitialTransitionForImportedOrder = ms.GetGuidValue("initial-transition-for-imported-orders");

            return ret;
        }
    }
}
