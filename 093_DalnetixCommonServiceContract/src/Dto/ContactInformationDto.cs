/*
 * Describes a contact in two levels. The base type ties a person to an institution, an institution
 * unit, specializations and a position. The derived type adds activity and target-group flags,
 * contact hours, DF ratings and offer and profile values, denied action names, announcement counts
 * and links.
 */
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class BasicContactInformationDto : ObjectWithIdDto
    {
        #region PROPERTIES
        /// <summary>
        /// Primary is an int in the base type, apart from the bool IsPrimary in the derived type.
        /// Nothing here keeps the two in step.
        /// </summary>
        public virtual int Primary { get; set; }
        public virtual PersonSimpleDto Person { get; set; }
        public virtual InstitutionDto Institution { get; set; }
        public virtual InstitutionDto InstitutionUnit { get; set; }
        /// <summary>
        /// Unlike its neighbours, this property is not virtual, so a derived type cannot override
        /// it.
        /// </summary>
        public IList<OrderedKeyNameWithExtIdDto> Specializations { get; set; }
        public virtual OrderedKeyNameDto Position { get; set; }
        #endregion
    }

    public class ContactInformationDto : BasicContactInformationDto
    {
        #region PROPERTIES
        public virtual bool IsActive { get; set; }
        public virtual bool IsPrimary { get; set; }
        public virtual bool IsFromTargetGroup { get; set; }
        public virtual IList<ContactHoursDto> ContactHours { get; set; }
        public virtual IList<DFItemValueDto> Ratings { get; set; }
        /// <summary>
        /// Actions are named by plain strings here, not by typed values.
        /// </summary>
        public virtual IList<string> DeniedActions { get; set; }
        public virtual IList<DFItemValueDto> SpecialOffersItems { get; set; }
        public virtual IList<DFItemValueDto> SpecialProfiles { get; set; }

        /// <summary>
        /// Both counts are independent integers. This type does not relate the unread count to the
        /// total.
        /// </summary>
        public virtual int AnnouncementsCount { get; set; }
        public virtual int AnnouncementsUnreadCount { get; set; }

        public virtual IList<LinkDto> Links { get; set; }
        #endregion
    }
}
