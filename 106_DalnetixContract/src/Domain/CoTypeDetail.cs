/*
 * Mapped entity that holds IsForPerson and IsForInstitution flags for one DramerexType; the two
 * flags are independent, so both may be true or both false.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Domain
{
    public class CoTypeDetail : BaseObject
    {
        public CoTypeDetail()
        {
            BeTypeNumber = 3122;
        }

        public virtual DramerexType Type { get; set; }

        public virtual bool IsForPerson { get; set; }

        public virtual bool IsForInstitution { get; set; }
    }
}
