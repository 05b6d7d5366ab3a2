/*
 * Person-like workplace data: name parts, titles, print and sort names, gender, person type, a
 * Data string and three fields Idno1 to Idno3. Every member is virtual, so derived types can
 * override any of them.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class WorkplaceDto : ObjectWithIdDto
    {
        public virtual string Data { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string Gender { get; set; }
        public virtual string Idno1 { get; set; }
        public virtual string Idno2 { get; set; }
        public virtual string Idno3 { get; set; }
        public virtual string LastName { get; set; }
        public virtual string MiddleName { get; set; }
        public virtual string PrintName { get; set; }
        public virtual string SortName { get; set; }
        public virtual string Title1 { get; set; }
        public virtual string Title2 { get; set; }
        public virtual DramerexTypeDto PersonType { get; set; }

    }
}
