/*
 * Up to four optional links: a person, an institution and their cooperative counterparts. Any of
 * them may be null.
 */
namespace Dalnetix.Common.Service.Contract.Dto
{ 
    public class RelatedEntityDto
    {
        public System.Nullable<System.Guid> PersonId { get; set; }
        public System.Nullable<System.Guid> InstitutionId { get; set; }
        public System.Nullable<System.Guid> CooperativePersonId { get; set; }
        public System.Nullable<System.Guid> CooperativeInstitutionId { get; set; }
    }
}
