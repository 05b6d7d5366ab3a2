/*
 * Holds one line of a G2N discount: the product and distributor it applies to, with its prices,
 * bonuses, amounts and notes. It also feeds change logging through IChangeLogObject. GetChangeLogs
 * reports the current value of a fixed subset of columns, while insert and delete logging both
 * return null. Its properties are virtual, which lets the persistence layer proxy them.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Domain
{
    public class G2NDiscountItem : BaseObject, IChangeLogObject
    {
        public G2NDiscountItem()
        {
            // Only the parameterless constructor sets BeTypeNumber; an item built with the Guid
            // constructor keeps whatever value the base class gives.
            this.BeTypeNumber = 685;
        }

        public G2NDiscountItem(System.Guid id)
        {
            Id = id;
        }

        public virtual G2NDiscount Discount { get; set; }

        public virtual Dalnetix.Common.Domain.Product Product { get; set; }

        public virtual Distributor Distributor { get; set; }

        public virtual string DistributorInstitutionCode { get; set; }

        public virtual decimal LoweredPrice { get; set; }

        public virtual decimal FinancialBonus { get; set; }

        public virtual decimal BonusAbsolut { get; set; }

        public virtual int EstimatedAmount { get; set; }

        public virtual int Amount { get; set; }

        public virtual string Note { get; set; }

        public virtual decimal MarketShare { get; set; }

        public virtual decimal Surcharge { get; set; }

        public virtual decimal SurchargeBonus { get; set; }

        public virtual bool TenderIsApplicable { get; set; }

        public virtual string ConcurencyName { get; set; }

        public virtual decimal ConcurencyPrice { get; set; }

        public virtual decimal AuctionPrice { get; set; }
        /// <summary>
        /// Returns nine entries, one for each logged column: Distributor,
        /// DistributorInstitutionCode, LoweredPrice, FinancialBonus, BonusAbsolut, MarketShare,
        /// EstimatedAmount, Amount and Note. Only NewValue is filled, taken from the current
        /// property values, and a new list is built on every call. Changes to Product, Surcharge,
        /// SurchargeBonus, TenderIsApplicable, ConcurencyName, ConcurencyPrice or AuctionPrice
        /// produce no entry. To log another property, add an element here with its column name.
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs()
        {
            return new List<ChangeLogElement>() {
                new ChangeLogElement()
                {
                    // The Distributor entry carries the entity object itself as NewValue, unlike
                    // the other entries, which carry scalars.
                    ColumnName="ID_5010_DISTRIBUTOR",
                    PropertyName="Distributor",
                    NewValue=Distributor
                },
                new ChangeLogElement()
                {
                    ColumnName="DISTRIB_INST_CODE_0685",
                    PropertyName="DistributorInstitutionCode",
                    NewValue=DistributorInstitutionCode
                },
                new ChangeLogElement()
                {
                    ColumnName="LOWERED_PRICE_0685",
                    PropertyName="LoweredPrice",
                    NewValue=LoweredPrice
                },
                new ChangeLogElement()
                {
                    ColumnName="FINANCIAL_BONUS_0685",
                    PropertyName="FinancialBonus",
                    NewValue=FinancialBonus
                },
                new ChangeLogElement()
                {
                    ColumnName="BONUS_ABSOLUT_0685",
                    PropertyName="BonusAbsolut",
                    NewValue=BonusAbsolut
                },
                new ChangeLogElement()
                {
                    ColumnName="MARKET_SHARE_0685",
                    PropertyName="MarketShare",
                    NewValue=MarketShare
                },
                new ChangeLogElement()
                {
                    ColumnName="ESTIMATED_AMOUNT_0685",
                    PropertyName="EstimatedAmount",
                    NewValue=EstimatedAmount
                },
                new ChangeLogElement()
                {
                    ColumnName="AMOUNT_0685",
                    PropertyName="Amount",
                    NewValue=Amount
                },
                new ChangeLogElement()
                {
                    ColumnName="NOTE_0685",
                    PropertyName="Note",
                    NewValue=Note
                }
            };
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must check for null before they iterate.
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs()
        {
            return null;
        }

        public virtual List<ChangeLogElement> GetDeleteLogs()
        {
            return null;
        }
    }
}
