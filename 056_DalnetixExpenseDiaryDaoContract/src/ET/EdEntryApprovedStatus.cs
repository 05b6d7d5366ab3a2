/*
 * Approval states with the Description codes "Y" for Yes (1) and "N" for No (0). Unknown (-1)
 * carries no Description attribute.
 */
using System.ComponentModel;

namespace Dalnetix.ExpenseDiary.Dao.Contract.ET
{
    public enum EdEntryApprovedStatus
    {
        [Description("Y")]
        Yes = 1,
        [Description("N")]
        No=0,
        Unknown=-1
    }
}
