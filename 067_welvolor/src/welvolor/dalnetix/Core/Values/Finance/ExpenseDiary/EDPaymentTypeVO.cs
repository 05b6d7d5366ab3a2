/*
 * Type value for expense diary payment types. Overriding Group places every instance in
 * TypeGroup.EDPaymentType, whichever constructor created it.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.Finance.ExpenseDiary
{
    public class EDPaymentTypeVO : TypeVO
    {
        public EDPaymentTypeVO()
        {
        }

        public EDPaymentTypeVO(Guid pId)
        {
            Id = pId;
        }

        public override TypeGroup Group
        {
            get
            {
                return TypeGroup.EDPaymentType;
            }
        }
    }
}
