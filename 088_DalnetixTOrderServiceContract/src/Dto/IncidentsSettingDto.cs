/*
 * Wraps a list of incidents, each described by a code, a severity and a description, all kept as
 * plain strings.
 */
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class IncidentsSettingDto
    {
        public List<IncidentDto> Incidents { get; set; }
    }

    public class IncidentDto
    {
        public string Code { get; set; }
        public string Severity { get; set; }
        public string Description { get; set; }
    }
}
