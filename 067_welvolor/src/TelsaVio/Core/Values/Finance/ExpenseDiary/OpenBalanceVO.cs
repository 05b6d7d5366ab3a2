/*
 * Holds a diary's balance amount and currency under the fixed sync name OpenBalance, and the Guid
 * constructor presets Id.
 */
using System;

using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values.Finance.ExpenseDiary
{
    public class OpenBalanceVO : BaseVO
    {
        public override string SyncName
        {
            get { return "OpenBalance"; }
        }

		public OpenBalanceVO() { }
		public OpenBalanceVO(Guid pId) { this.Id = pId; }
     
        public DiaryVO Diary { get; set; } 
        public double Balance { get; set; }
        public string Currency { get; set; }
    }
}
