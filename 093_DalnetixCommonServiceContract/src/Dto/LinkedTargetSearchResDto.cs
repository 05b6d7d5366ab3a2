/*
 * One row of a linked-target search result. It holds a person with display, sort and relation
 * fields, institution data, visit statistics and a custom profile value. It also carries the
 * institution and user ids, the displayed customer type and a per-row CanBeDeleted flag.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{
    public class LinkedTargetSearchResDto : Dalnetix.Core.Dto.ObjectWithIdDto
    {
        public System.Guid PersonId { get; set; }
        public string PrintName { get; set; }
        public string Address { get; set; }
        public string Details { get; set; }
        public string SortName { get; set; }
        public string Type { get; set; }
        public string RelationType { get; set; }
        public string RelationTypeName { get; set; }
        public RelationDirection RelationDirection { get; set; }
        public string RelationDirectionName { get; set; }
        public string Gender { get; set; }
        public string Specialization { get; set; }
        public string Position { get; set; }
        public bool IsInTG { get; set; }
        public string InstitutionName { get; set; }

        /// <summary>
        /// Nullable, so a row may carry no last visit at all. VisitCount has no such state and
        /// defaults to 0.
        /// </summary>
        public System.Nullable<System.DateTime> LastVisit { get; set; }
        public int VisitCount { get; set; }

        public string CustomProfileValue { get; set; }

        public System.Guid InstitutionId { get; set; }

        public RelatedEntityType DisplayedCustomerType { get; set; }

        public System.Guid UserId { get; set; }

        public bool CanBeDeleted { get; set; }
    }
}
