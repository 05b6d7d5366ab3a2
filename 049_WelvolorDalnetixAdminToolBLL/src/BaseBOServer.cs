/*
 * Sets four static references on the territory manager helper to the singleton instances of the
 * core data, sales data, state machine and territory manager business objects. Each reference is
 * assigned when InitHelpers runs.
 */
using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.BLL.CoreData;
using Welvolor.Dalnetix.AdminTool.BLL.SalesData;
using Welvolor.Dalnetix.AdminTool.BLL.StateMachine;
using Welvolor.Dalnetix.AdminTool.BLL.TerritoryManager;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
    public static class BaseBOServer
    {
        public static void InitHelpers()
        {
            Welvolor.Dalnetix.AdminTool.BLHelper.TerritoryManagerHelper.CoreDataBO = Welvolor.Dalnetix.AdminTool.BLL.CoreData.CoreDataBO.Instance;
            Welvolor.Dalnetix.AdminTool.BLHelper.TerritoryManagerHelper.SalesDataBO = Welvolor.Dalnetix.AdminTool.BLL.SalesData.SalesDataBO.Instance;
            Welvolor.Dalnetix.AdminTool.BLHelper.TerritoryManagerHelper.StateMachineBO = Welvolor.Dalnetix.AdminTool.BLL.StateMachine.StateMachineBO.Instance;
            Welvolor.Dalnetix.AdminTool.BLHelper.TerritoryManagerHelper.TerritoryManagerBO = Welvolor.Dalnetix.AdminTool.BLL.TerritoryManager.TerritoryManagerBO.Instance;
        }
    }
}
