/*
 * Serializable entity holding values, prices, discounts, piece counts, voucher data and a delivery
 * status, linked to a ToInstance, a ToItem, a Product and a warehouse transaction item. It
 * implements IChangeLogObject. GetChangeLogs turns the current values of tracked properties into
 * ChangeLogElement entries, but only while the global SysInfoTable.ORDER_CHANGELOG flag is on. The
 * insert and delete log methods return null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    [Serializable]
    public class ToValue : BaseObject, IChangeLogObject
    {
        #region Constructors

        /// <summary>
        /// Type number 653 matches the _0653 suffix used by most keys in GetChangeLogs.
        /// </summary>
        public ToValue()
        {
            BeTypeNumber = 653;
        }


        #endregion

        #region  Properties

        /// <summary>
        /// Value and Price are non-nullable and default to 0, while most discount, price and piece
        /// fields below are nullable; GetChangeLogs passes a null value on as it is.
        /// </summary>
        public virtual decimal Value { get; set; }

        public virtual decimal Price { get; set; }

        /// <summary>
        /// ToInstance, ToItem, WarehouseTransactionItem, Currency and Product are not listed in
        /// GetChangeLogs, so changing them produces no change log entry.
        /// </summary>
        public virtual ToInstance ToInstance { get; set; }

        public virtual ToItem ToItem { get; set; }

        public virtual WarehouseTransactionItem WarehouseTransactionItem { get; set; }

        /// <summary>
        /// kod meny (napr. CZK ...cz standard)
        /// </summary>
        public virtual string Currency { get; set; }

        public virtual decimal? Discount { get; set; }

        public virtual decimal? DiscountNonleg { get; set; }

        public virtual decimal? FreePieces { get; set; }

        public virtual Common.Domain.Product Product { get; set; }

        public virtual int? ReturnPieces { get; set; }

        public virtual decimal? ReturnPrice { get; set; }

        public virtual decimal? CashDiscount { get; set; }

        public virtual decimal? StoredDiscount { get; set; }

        public virtual decimal? Profit { get; set; }

        public virtual string DistributorActionCode { get; set; }

        /// <summary>
        /// SalesDiscount and SalesDiscount2 are logged as entity references, under keys with an ID_
        /// prefix instead of the _0653 suffix; DeliveryStatus follows the same pattern.
        /// </summary>
        public virtual SalesDiscount SalesDiscount { get; set; }

        public virtual int? Pieces2 { get; set; }

        public virtual int? Pieces3 { get; set; }

        public virtual int? Pieces4 { get; set; }

        public virtual string DistributorActionCode2 { get; set; }

        public virtual SalesDiscount SalesDiscount2 { get; set; }

        public virtual decimal? Discount3 { get; set; }

        public virtual bool DiscountNolegEdited { get; set; }

        public virtual DramerexType DeliveryStatus { get; set; }

        public virtual string Voucher { get; set; }

        /// <summary>
        /// Datum poverenia voucheru, pouzite pri danovom doklade.
        /// Znaci the cas , kedy odoberatel udelil vouchery od farmce distributorovi.
        /// </summary>
        public virtual DateTime? VoucherDate { get; set; }

        /// <summary>
        /// True pokud dodavatel nahlasil voucher k uplatneni v jeho systemu
        /// </summary>
        public virtual bool VoucherReportedByPharmacy { get; set; }

        #endregion

        /// <summary>
        /// Metoda that return names of tracked properties
        /// </summary>
        public virtual List<ChangeLogElement> GetChangeLogs() 
        {
            // When the global flag is off, an empty list is returned rather than null, so callers
            // can iterate without a check and no property is logged.
            if (!SysInfoTable.ORDER_CHANGELOG)
            {
                return new List<ChangeLogElement>();
            }

            // Each of the 23 entries pairs a key, the property name as a string and the value read
            // at this moment, so the list is a snapshot. Renaming a property requires updating its
            // string here, and a new tracked property needs its own entry.
            return new List<ChangeLogElement>()
            {
                                            new ChangeLogElement("VALUE_0653","Value",Value),
                                            new ChangeLogElement("PRICE_0653","Price",Price),
                                            new ChangeLogElement("DISCOUNT_0653","Discount",Discount),
                                            new ChangeLogElement("DISCOUNT_NONLEG_0653","DiscountNonleg",DiscountNonleg),

                                            new ChangeLogElement("FREE_PIECES_0653","FreePieces",FreePieces),
                                            new ChangeLogElement("RETURNPIECES_0653","ReturnPieces",ReturnPieces),
                                            new ChangeLogElement("RETURNPRICE_0653","ReturnPrice",ReturnPrice),
                                            new ChangeLogElement("CASHDISCOUNT_0653","CashDiscount",CashDiscount),
                                            new ChangeLogElement("STOREDDISCOUNT_0653","StoredDiscount",StoredDiscount),
                                            new ChangeLogElement("PROFIT_0653","Profit",Profit),


                                            new ChangeLogElement("PIECES2_0653","Pieces2",Pieces2),
                                            new ChangeLogElement("PIECES3_0653","Pieces3",Pieces3),
                                            new ChangeLogElement("PIECES4_0653","Pieces4",Pieces4),
                                            new ChangeLogElement("VOUCHER_0653","Voucher",Voucher),
                                            new ChangeLogElement("VOUCHER_DATE_0653","VoucherDate",VoucherDate),
                                            new ChangeLogElement("VOUCHER_REPORTED_BY_PHARMACY_0653","VoucherReportedByPharmacy",VoucherReportedByPharmacy),
                                            new ChangeLogElement("DISTRIBUTOR_ACTION_CODE_0653","DistributorActionCode",DistributorActionCode),
                                            new ChangeLogElement("DISTRIBUTOR_ACTION_CODE2_0653","DistributorActionCode2",DistributorActionCode2),
                                            new ChangeLogElement("DISCOUNT3_0653","Discount3",Discount3),
                                            new ChangeLogElement("DISCOUNT_NONLEG_EDITED_0653","DiscountNolegEdited",DiscountNolegEdited),
                                            new ChangeLogElement("ID_0620_SALESDISCOUNT","SalesDiscount",this.SalesDiscount),
                                            new ChangeLogElement("ID_0620_SALESDISCOUNT2","SalesDiscount2",SalesDiscount2),
                                            new ChangeLogElement("ID_0023_DELIVERYSTATUS","DeliveryStatus",DeliveryStatus)
            };
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null before iterating;
        /// GetDeleteLogs below does the same.
        /// </summary>
        public virtual List<ChangeLogElement> GetInsertLogs() { return null; }

        public virtual List<ChangeLogElement> GetDeleteLogs() { return null; }
    }
}
