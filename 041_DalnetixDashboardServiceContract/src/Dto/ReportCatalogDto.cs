/*
 * Carries a report catalogue made of groups, reports looked up by Guid, and ordered lists of
 * favourite and recent report Guids.
 */
namespace Dalnetix.Dashboard.Service.Contract.Dto
{
    using System.Collections.Generic;

    public class ReportCatalogDto
    {
        /// <summary>
        /// Each collection starts empty rather than null, unless a setter assigns null.
        /// </summary>
        public List<ReportCatalogGroupDto> Groups { get; set; } = new List<ReportCatalogGroupDto>();
        public Dictionary<System.Guid, ReportCatalogItemDto> Reports { get; set; }
            = new Dictionary<System.Guid, ReportCatalogItemDto>();
        public List<System.Guid> FavouriteIds { get; set; } = new List<System.Guid>();
        public List<System.Guid> RecentIds { get; set; } = new List<System.Guid>();
    }
}
