/*
 * Static helpers for transfer order instance states: two saves that forward to the
 * TOtemplateInstanceStateDO singleton, and a formatter for lists of state types.
 */
using System;
using System.Collections;
using System.Data;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql.TransferOrder;
using welvolor.dalnetix.Data.Sql.TransferOrders;
using Dalnetix.TransferOrder.Common;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrders;

public static class TOtemplateInstanceStateBO
{
    public static bool SyncSave(DataRow pRow)
    {
        return TOtemplateInstanceStateDO.Instance.SyncSave(pRow);
    }

    public static bool Save(TOtemplateInstanceStateVO pTOinstanceState, UserVO pChangeUser)
    {
        return TOtemplateInstanceStateDO.Instance.SaveValue(pTOinstanceState, pChangeUser);
    }

    /// <summary>
    /// Joins the TypeName of each element with "; ", so names A, B and C give "A; B; C" and an
    /// empty list gives "". Each element is cast to TOtemplateInstanceStateTypeVO, so an element of
    /// any other type throws.
    /// </summary>
    public static string MapListToString(ArrayList pAList)
    {
        var rValue = "";
        foreach (TOtemplateInstanceStateTypeVO vWhiteList in pAList)
            rValue += (rValue.Equals("") ? "" : "; ") + vWhiteList.TypeName;

        return rValue;
    }
}
