/*
 * Declares one operation returning a list of SpecializationVO items, taking a pApplyRPEData flag.
 */
#region Namespaces

using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface ICoreDataBO
    {
        List<SpecializationVO> ListSpecializations(bool pApplyRPEData);
    }
}
