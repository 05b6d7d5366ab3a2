using System;
using System.Collections.Generic;
using System.Linq;

using Dalnetix.Common.Service.Contract.Dto.DF;
using Welvolor.ExpressionTree;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Institution search criteria. Filters left null are not applied.
    /// </summary>
    public class InstitutionSearchFilterDto : AddressTagFilterDto
    {
        public string Name { get; set; }

        public List<Guid> Types { get; set; } = null;

        /// <summary>
        /// List of GeoUnit ids leading to results
        /// </summary>
        public List<Guid> GeoUnit { get; set; } = null;

        /// <summary>
        /// let's search only in persons presented in targetgroups (common user sould not see
        /// all database of persons)
        /// </summary>
        public bool TargetGroupOnly { get; set; } = false;
        /// <summary>
        /// Show people only from concrete targetgrouplist
        /// </summary>
        public Guid? TgItemId { get; set; }

        public List<DFItemValueDto> Profiles { get; set; }
        /// <summary>
        /// Profile filter given as a flattened expression tree.
        /// </summary>
        public FlatNode ProfileFilter { get; set; }

        public FlatNode ProfileFilterTransient { get; set; }

        /// <summary>
        /// Lower and upper bound for the last visit value, each optional.
        /// </summary>
        public int? LastVisitFrom { get; set; }
        public int? LastVisitTo { get; set; }
        public string LastVisitGroup { get; set; }

        public bool AlsoDectivatedAddresses { get; set; }

        /// <summary>
        /// Search in institutions by persons
        /// </summary>
        public Guid? PersonId { get; set; }

        public bool SearchTextInInstitutionExtIds { get; set; }

        public bool SearchTextInCustomerCodes { get; set; }

        public InstitutionAnnouncementSearchDto InstitutionAnnouncementSearch { get; set; }
    }

    /// <summary>
    /// Options for limiting the institution search by announcements.
    /// </summary>
    public class InstitutionAnnouncementSearchDto
    {
        public bool SearchInstitutionsByAnnouncements { get; set; }

        public bool OnlyInstitutionsWithUnreadAnnouncements { get; set; }

        public List<Guid> SelectedAnnouncementIds { get; set; }
    }
}
