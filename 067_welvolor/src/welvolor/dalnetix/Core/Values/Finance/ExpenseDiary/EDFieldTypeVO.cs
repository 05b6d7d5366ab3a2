/*
 * Type value for expense diary field types. Overriding Group places every instance in
 * TypeGroup.EDFieldType, whichever constructor created it.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDFieldTypeVO : TypeVO
    {
        public EDFieldTypeVO()
        {
        }

        public EDFieldTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.EDFieldType;
            }
        }
    }
}
