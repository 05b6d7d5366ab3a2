/*
 * Carries a decimal budget value tied to a user and a ValidFrom to ValidTo range, together with
 * the nullable Reprebudget and Lowering. Clone copies each field by value.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.ModuleSettings
{
    public class BudgetElementVO
    {
        public Guid UserId { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }

        public decimal Value { get; set; }

        public string UserLogin { get; set; }
        public string CCName { get; set; }

        public int? Reprebudget { get; set; }

        #region Clone
        public BudgetElementVO Clone()
        {
            // Every field is a value type, a nullable value or a string, so the copy is fully
            // independent. Lowering, declared further down, is included.
            BudgetElementVO clone = new BudgetElementVO() { UserId = UserId, ValidFrom = ValidFrom, ValidTo = ValidTo, Value = Value, UserLogin = UserLogin, CCName = CCName, Reprebudget = Reprebudget, Lowering = Lowering};
            return clone;
        }
        #endregion

        public decimal? Lowering { get; set; }

    }
}
