using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Dto.Helper;
using Dalnetix.Common.Business.Settings;
using Dalnetix.Common.Domain;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Dalnetix.ActivityCR.Service.Settings;

public class PlannerSettingsProvider : BaseSettingsProvider<PlannerSettingsDto>
{
    public override PlannerSettingsDto ParseSettings(ModuleSetting ms)
    {
        PlannerModuleSetting setting = new PlannerModuleSetting(ms);
        var dto = setting.CreateDto();
        dto.ExportTemplateForActivityType = ParseExportTemplateForActivityType(setting.Data, "export-template-for-activity-type");
        dto.NotifEventsForQuestionaireKeys = ms.GetDictionaryValue("notif-events-for-questionaire-keys");
        return dto;
    }

    /// <summary>
    /// Returns an empty list when the element is absent; otherwise every child element must carry
    /// both Guid attributes.
    /// </summary>
    private IList<KeyValuePair<Guid, Guid>> ParseExportTemplateForActivityType(XDocument ms, string elementkey)
    {
        IList<KeyValuePair<Guid, Guid>> l = new List<KeyValuePair<Guid, Guid>>();
        XElement p = ms.Root.Element(elementkey);
        if (p != null)
        {
            // Only direct child elements are read; text, comment nodes and nested elements are skipped.
            foreach (XElement node in p.Elements())
            {
                Guid key = (Guid)node.Attribute("activitytypeid");
                Guid v = (Guid)node.Attribute("templateid");
                l.Add(new KeyValuePair<Guid, Guid>(key, v));
            }
        }

        return l;
    }
}
