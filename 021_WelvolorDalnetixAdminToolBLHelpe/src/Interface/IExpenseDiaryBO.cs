/*
 * Declares one operation listing ExpenseTypeVO items, controlled by three flags: pApplyRPEData,
 * pLoadDetails and pAddEmptyItem.
 */
#region Namespaces

using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary;

#endregion

namespace Welvolor.Dalnetix.AdminTool.BLHelper.Interface
{
    public interface IExpenseDiaryBO
    {
        List<ExpenseTypeVO> ListExpenseTypes(bool pApplyRPEData, bool pLoadDetails, bool pAddEmptyItem);
    }
}
