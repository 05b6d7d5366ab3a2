/*
 * Maps the setting's string dictionary named "setting" to a dictionary keyed by Guid. The default
 * settings hold an empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Settings
{
    public class PrintTemplateExporterSettingsProvider : BaseSettingsProvider<PrintTemplateExporterSettingDto>
    {
        public PrintTemplateExporterSettingsProvider()
        {
            base.DefaultSettings = new PrintTemplateExporterSettingDto()
            {
                PrintTemplateExporter = new Dictionary<Guid, string>()
            };
        }
        
        public override PrintTemplateExporterSettingDto ParseSettings(ModuleSetting ms)
        {
            return new PrintTemplateExporterSettingDto()
            {
                PrintTemplateExporter = ms.GetDictionaryValue("setting").ToDictionary(kvp => new Guid(kvp.Key), kvp => kvp.Value)
            };
        }
    }
}
