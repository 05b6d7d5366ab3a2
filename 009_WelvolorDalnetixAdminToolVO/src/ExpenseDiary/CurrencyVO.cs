/*
 * Holds a currency's codes and names, optional primary and secondary date windows, and a lazily
 * created list of exchange rates. Whether the currency is primary on a date is left to the base
 * IsDateValid, using the primary window. The validity helpers write and test two states of the
 * windows: all bounds null, and all bounds set to the SqlDateTime minimum.
 */
using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ExpenseDiary
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Currency")]
    [System.Diagnostics.DebuggerDisplay("{Code}")]
    public class CurrencyVO : BEVO
    {
        private List<ExchangeRateVO> exchangeRates;

        public CurrencyVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }

        public CurrencyVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        [Synchronization]
        public string Abbreviation { get; set; }

        [Synchronization]
        public string Name { get; set; }

        [Synchronization]
        public string DisplayName { get; set; }

        [Synchronization]
        public string Code { get; set; }

        [Synchronization]
        public DateTime? PrimaryFrom { get; set; }

        [Synchronization]
        public DateTime? PrimaryTo { get; set; }

        [Synchronization]
        public DateTime? SecondaryFrom { get; set; }

        [Synchronization]
        public DateTime? SecondaryTo { get; set; }

        public List<ExchangeRateVO> Rates
        {
            get
            {
                // Creates the list on first read, so callers can Add without a null check. After
                // null is assigned, the next read starts a new empty list.
                if (this.exchangeRates == null) { this.exchangeRates = new List<ExchangeRateVO>(); }
                return this.exchangeRates;
            }
            set { this.exchangeRates = value; }
        }

        public bool IsPrimaryToday { get { return this.GetIsPrimary(DateTime.Today); } }

        public bool GetIsPrimary(DateTime pDate)
        {
            return IsDateValid(pDate, this.PrimaryFrom, this.PrimaryTo);
        }

        /// <summary>
        /// Rates is not copied, so the clone's Rates reads as a new empty list. Without pCloneId
        /// the clone keeps the new Guid from its constructor.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            CurrencyVO Result = new CurrencyVO();
            if (pCloneId) { Result.Id = this.Id; }
            Result.Code = this.Code;
            Result.Abbreviation = this.Abbreviation;
            Result.Name = this.Name;
            Result.DisplayName = this.DisplayName;
            Result.PrimaryFrom = this.PrimaryFrom;
            Result.PrimaryTo = this.PrimaryTo;
            Result.SecondaryFrom = this.SecondaryFrom;
            Result.SecondaryTo = this.SecondaryTo;
            return Result;
        }

        #region Validity Conveniences

        public bool HasNoPrimaryValidity()
        {
            // True only when both primary bounds hold the marker that
            // SetPrimarySecondaryNoValidities writes. A null bound gives false, and the secondary
            // bounds are not checked.
            return this.PrimaryFrom.HasValue && this.PrimaryFrom.Value == (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue &&
                this.PrimaryTo.HasValue && this.PrimaryTo.Value == (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue;
        }

        public bool HasInifitePrimaryValidities()
        {
            // A one-sided window, e.g. PrimaryFrom set and PrimaryTo null, gives false here and
            // also in HasNoPrimaryValidity.
            return !this.PrimaryFrom.HasValue && !this.PrimaryTo.HasValue;
        }

        public void SetPrimarySecondaryNoValidities()
        {
            this.PrimaryFrom = this.PrimaryTo = this.SecondaryFrom = this.SecondaryTo = (DateTime)System.Data.SqlTypes.SqlDateTime.MinValue;
        }

        public void SetPrimarySecondaryInfiniteValidities()
        {
            this.PrimaryFrom = this.PrimaryTo = this.SecondaryFrom = this.SecondaryTo = null;
        }

        #endregion
    }
}
