/*
 * Declares the read operations of a territory manager business object: field groups by type, with
 * or without WinConfigs, client info, distributor and cycle plan fields, cost centers, contract
 * types, expense types and profiles by config type.
 */
#region Namespaces

using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.VO.TerritoryManager;

using System.Collections.Generic;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface ITerritoryManagerBO
    {
        List<FieldGroupVO> GetFields(string pType);

        List<FieldGroupVO> GetFieldsWithWinConfigs(string type);

        List<ClientInfoFieldVO> GetClientInfoFields();

        List<CostCenterVO> listCCs();

        List<COTypeVO> listContractTypes();

        List<ExpenseTypeVO> listExpenseTypes();

        List<DFFieldGroupVO> ListProfiles(string pConfigType);

        List<DistributorItemFieldVO> GetDistributorFields();

        List<CyclePlanItemFieldVO> GetCyclePlanFields();
    }
}
