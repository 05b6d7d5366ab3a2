/*
 * Per-expense-type settings that tie a DramerexType to a SapAccount string, an optional DefaultVat
 * and an EdEntryDescription. EdEntry carries fields with matching names.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class ExpenseTypeDetail : BaseObject
    {
        public ExpenseTypeDetail()
        {
            BeTypeNumber = 3005;
        }   
        
        public virtual DramerexType ExpType { get; set; }
        public virtual string SapAccount { get; set; }
        public virtual decimal? DefaultVat { get; set; }

        public virtual EdEntryDescription EdEntryDescription { get; set; }
    }
}
