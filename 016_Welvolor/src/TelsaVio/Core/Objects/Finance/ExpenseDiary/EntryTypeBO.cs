/*
 * Business object for expense diary entry types, built on the generic TypeBO, that adds expense
 * type detail to the plain type data. List fills in each type's detail after the base query.
 * FindDetail assembles a full ExpenseTypeDetailVO from the stored detail, the entry descriptions
 * and the payment type assignments.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;

namespace TelsaVio.Core.Objects.Finance.ExpenseDiary
{
    public class EntryTypeBO : TypeBO<EntryTypeVO>
    {
        public EntryTypeBO() : base() { }

        public EntryTypeBO(EntryTypeVO vo)
            : base(vo) { }

        public override List<EntryTypeVO> List()
        {
            List<EntryTypeVO> types = base.List();
            foreach (EntryTypeVO type in types)
            {
                // The boolean result is not checked, so every type from the base list is returned
                // whether or not its detail was found.
                ExpenseTypeDetailDO.Instance.FindForEntryType(type);
            }
            return types;
        }

        public bool loadExpenseTypeDetail() 
        {
            return ExpenseTypeDetailDO.Instance.FindForEntryType(this.Values);
        }

        ///<summary>Loads ExpenseTypeDetail if stored. Otherwise just selects assigned PaymentTypes.</summary>
        public static ExpenseTypeDetailVO FindDetail(Guid pEntryTypeId) 
        {
            // When no detail is stored, an empty ExpenseTypeDetailVO is used and it gets no
            // descriptions. Payment type assignments are set in both cases, so the result is never
            // null.
            ExpenseTypeDetailVO detail = ExpenseTypeDetailDO.Instance.FindForEntryType(pEntryTypeId);
            if (detail != null)
            {
                detail.Descriptions = new EntryBO().getDescriptionsListForEntry(new EntryTypeVO(pEntryTypeId));
                foreach (EntryDescriptionVO descr in detail.Descriptions)
                {
                    loadExpenseTypeDescription(descr);
                }
            }
            else 
            {
                detail = new ExpenseTypeDetailVO();
            }
            detail.PaymentTypeAssignments = EntryBO.loadPaymentTypeExpenses(pEntryTypeId);
            return detail;
        }

        public static bool loadExpenseTypeDescription(EntryDescriptionVO pDescription) 
        {
            return ExpenseTypeDetailDO.Instance.findForDescription(pDescription);
        }

        static internal List<EntryTypeVO> LoadDetails(List<EntryTypeVO> Types)
        {
            return ExpenseTypeDetailDO.Instance.LoadDetails(Types);
        }
    }
}
