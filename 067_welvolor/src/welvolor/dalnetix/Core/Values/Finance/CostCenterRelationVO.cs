/*
 * Holds one relation between two cost centers, one in the ParentCC role and one in the ChildCC
 * role.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Values.Finance
{
    public class CostCenterRelationVO : BaseVO
    {
        public CostCenterVO ParentCC { get; set; }
        public CostCenterVO ChildCC { get; set; }
    }
}
