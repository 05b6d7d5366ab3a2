/*
 * Reads a list of incident types, each with a code, severity and description, from the module
 * setting's XML. Both the default settings and every parsed result carry a non-null Incidents
 * list, which is empty when nothing is configured.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Dalnetix.Common.Business.Settings;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Settings
{
    public class IncidentsSettingsProvider : BaseSettingsProvider<IncidentsSettingDto>
    {
        public IncidentsSettingsProvider()
        {
            SettingsKey = "INCIDENT_TYPE_LIST";
            DefaultSettings = new IncidentsSettingDto()
            {
                Incidents = new List<IncidentDto>()
            };
        }

        public override IncidentsSettingDto ParseSettings(Common.Domain.ModuleSetting ms)
        {
            var ret = new IncidentsSettingDto()
            {
                Incidents = new List<IncidentDto>()
            };

            // The null-conditional on Root makes a document without a root element produce an
            // empty list instead of throwing.
            var fsmTypesNode = ms.Data.Root?.Element("incidents");
            if (fsmTypesNode != null)
            {
                // Every element below incidents, at any depth, becomes one entry; each missing
                // attribute becomes an empty string.
                foreach (XElement n in fsmTypesNode.DescendantNodes().Where(n => n is XElement))
                {
                    ret.Incidents.Add(new IncidentDto()
                    {
                        Code = n.Attribute("code") == null ? "" : n.Attribute("code")?.Value,
                        Severity = n.Attribute("severity") == null ? "" : n.Attribute("severity")?.Value,
                        Description = n.Attribute("desc") == null ? "" : n.Attribute("desc")?.Value,
                    });
                }
            }

            return ret;
        }
    }
}
