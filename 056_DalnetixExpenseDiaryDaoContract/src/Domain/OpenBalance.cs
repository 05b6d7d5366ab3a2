/*
 * Opening balance of one ExpenseDiary in one currency. Openbalance is a non-nullable decimal, so a
 * new instance starts at 0.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class OpenBalance : BaseObject
    {
        public OpenBalance()
        {
            BeTypeNumber = 3004;
        }
        public virtual ExpenseDiary Diary {get; set;}
        public virtual decimal Openbalance { get; set; }
        public virtual string Currency { get; set; }
    }
}
