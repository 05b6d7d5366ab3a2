/*
 * Describes one named catalogue group that holds report Guids. ReportIds starts as an empty list.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    using System;
    using System.Collections.Generic;

    public class ReportCatalogGroupDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public List<Guid> ReportIds { get; set; } = new List<Guid>();
    }
}
