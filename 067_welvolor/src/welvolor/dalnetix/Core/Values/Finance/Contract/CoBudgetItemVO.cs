/*
 * Describes a contract budget item: an amount in a currency for a period and a contract type,
 * exposed under the sync name CoBudgetItem.
 */
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using System;


namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoBudgetItemVO : BaseVO
    {

        #region Constructors
        public CoBudgetItemVO()
            : base()
        {
        }
        /// <summary>
        /// Runs the parameterless constructor and base() first, then overwrites Id with the given
        /// value.
        /// </summary>
        public CoBudgetItemVO(Guid ID)
            : this()
        {
            this.Id = ID;
        }

        #endregion

        #region IValueObject NH Implementation
        /// <summary>
        /// Overrides the base SyncName with a fixed string; renaming it changes the name that sync
        /// looks for.
        /// </summary>
        public override string SyncName
        {
            get { return "CoBudgetItem"; }
        }
        #endregion

        public PeriodVO Period { get; set; }
        public CoTypeVO CoType { get; set; }
        public Double Amount { get; set; }
        public CurrencyVO Currency { get; set; }
    }
}
