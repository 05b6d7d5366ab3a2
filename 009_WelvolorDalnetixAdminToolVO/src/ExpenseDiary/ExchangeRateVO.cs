/*
 * Holds one rate for converting from one currency code to another. Its validity is stored in the
 * base ValidFrom and ValidTo, and its display name is rebuilt only on request.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [Welvolor.Dalnetix.AdminTool.RPE.Attributes.SynchronizationId("Id")]
    [Welvolor.Dalnetix.AdminTool.RPE.Attributes.RequestNameProperty("RequestName")]
    [Welvolor.Dalnetix.AdminTool.RPE.Attributes.EntityLocalizableKey("ExchangeRate")]
    [System.Diagnostics.DebuggerDisplay("{CurrencyFrom}->{CurrencyTo} : {Rate}")]
    public class ExchangeRateVO : BEVO
    {
        public ExchangeRateVO() : base()
        {
            this.Id = Guid.NewGuid();
        }

        public ExchangeRateVO(Guid id) : base()
        {
            this.Id = id;
        }
    
        [Welvolor.Dalnetix.AdminTool.RPE.Attributes.Synchronization]
        public string CurrencyFrom { get; set; }

        [Welvolor.Dalnetix.AdminTool.RPE.Attributes.Synchronization]
        public string CurrencyTo { get; set; }
    
        [Welvolor.Dalnetix.AdminTool.RPE.Attributes.Synchronization]
        public double Rate { get; set; }

        /// <summary>
        /// DateValidFrom and DateValidTo are aliases over the base ValidFrom and ValidTo, so
        /// writing through either name changes the same value.
        /// </summary>
        public DateTime? DateValidFrom { get { return this.ValidFrom; } set { this.ValidFrom = value; } }
        public DateTime? DateValidTo { get { return this.ValidTo; } set { this.ValidTo = value; } }

        /// <summary>
        /// Without pCloneId the copy has a new Guid. RequestName is not copied, so the copy needs
        /// UpdateRequestName.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            ExchangeRateVO Result = new ExchangeRateVO();
            if (pCloneId) { Result.Id = this.Id; }
            Result.CurrencyFrom = this.CurrencyFrom;
            Result.CurrencyTo = this.CurrencyTo;
            Result.Rate = this.Rate;
            Result.ValidFrom = this.ValidFrom;
            Result.ValidTo = this.ValidTo;
            return Result;
        }

        public void UpdateRequestName()
        {
            // Nothing else refreshes RequestName, so call this after changing the currencies or
            // the rate. For example, EUR, USD and 1.5 give "EUR->USD : 1.5", with the number in
            // the current culture's format.
            this.RequestName = string.Format("{0}->{1} : {2}", this.CurrencyFrom, this.CurrencyTo, this.Rate);
        }
    }
}
