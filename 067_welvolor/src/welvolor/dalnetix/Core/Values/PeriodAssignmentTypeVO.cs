/*
 * Puts a type value into the period assignment group by overriding the inherited Group property.
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class PeriodAssignmentTypeVO : TypeVO
    {
        public override TelsaVio.Core.Values.TypeVO.TypeGroup Group
        {
            get
            {
                return TypeVO.TypeGroup.PeriodAssignmentType;
            }
        }
    }
}
