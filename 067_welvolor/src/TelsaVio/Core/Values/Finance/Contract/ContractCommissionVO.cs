/*
 * Links a source contract id and a profiting contract id with a commission type, base, amount,
 * currency, date, note and a flag for system calculation.
 */
using System;

using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values.Finance.Contract
{
    public class ContractCommissionVO : BaseVO
    {
        public override string SyncName
        {
            get
            {
                return "ContractCommission"; //Dont change syncname
            }
        }
        public ContractCommissionVO() { }
        public ContractCommissionVO(Guid pId)
        {
            this.Id = pId;
        }

        /// <summary>
        /// Always 3140, and any assignment is ignored.
        /// </summary>
        public override int BeTypeNumber { get{ return 3140; } set {}}
        /// <summary>
        /// The commission type and the contracts are held as bare Guids, not as loaded objects;
        /// money values use decimal.
        /// </summary>
        public virtual Guid CommissionType{ get; set; }
        public virtual Guid SourceContract{ get; set; }
        public virtual Guid ProfitingContract{ get; set; }
        public virtual decimal CommissionBase{ get; set; }
        public virtual decimal Amount{ get; set; }
        public virtual String Currency{ get; set; }
        public virtual DateTime Date{ get; set; }
        public virtual bool SystemCalculated{ get; set; }
        public virtual String Note{ get; set; }
    }
}
