/*
 * Flattens a transfer order instance and its line values into plain properties plus a numbered
 * list of TOValue rows, with order totals computed from those rows. The constructor copies owner,
 * institution and distributor details, falling back to empty strings when the owner or distributor
 * is missing. It keeps only lines that have pieces, free pieces or a positive discount. The totals
 * are recomputed from Values on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace dalnetix.Notifications.Emails
{
    public class TOInstanceCompositeObject
    {
        public string OwnerName { get; set; }
        public string OwnerEmail { get; set; }
        public string OwnerPhone { get; set; }
        public DateTime CreateDate { get; set; }
        public string InstitutionPrintName { get; set; }
        public string InstitutionStreet { get; set; }
        public string InstitutionCity { get; set; }
        public string InstitutionDistrict { get; set; }
        public string InstitutionICO { get; set; }
        public string InstitutionPhone { get; set; }
        public string DistributorName { get; set; }
        public string Note { get; set; }
        public string Note2 { get; set; }
        public string Incident { get; set; }
        public List<TOValue> Values { get; set; }
        public string InstitutionStoredAddress { get; set; }
        public string OrderNo { get; set; }
        public decimal GlobalDiscount { get; set; }

        /// <summary>
        /// Free pieces are not part of either total. For example, Price 10, Pieces 3 and Discount
        /// 20 give a TotalDiscount of 6 and a TotalNetto of 24.
        /// </summary>
        public decimal TotalDiscount => Values.Sum(p => p.Price * p.Pieces * p.Discount / 100);
        public decimal TotalNetto => Values.Sum(p => p.Price * p.Pieces * (100 - p.Discount) / 100);
        /// <summary>
        /// GlobalDiscount is applied to the gross sum before any line discounts. For example, a
        /// gross of 30 with GlobalDiscount 5 gives 1.5.
        /// </summary>
        public decimal DistributorDiscount => Values.Sum(p => p.Price * p.Pieces) * GlobalDiscount / 100;

        public TOInstanceCompositeObject(
            TOtemplateInstanceVO pInstance, List<TOValueVO> pValues)
        {
            OwnerName = pInstance.Owner != null ? pInstance.Owner.UserName : "";
            OwnerEmail = pInstance.Owner != null ? pInstance.Owner.Email : "";
            OwnerPhone = pInstance.Owner != null ? pInstance.Owner.Phone : "";
            CreateDate = pInstance.Date;
            InstitutionPrintName = pInstance.Institution != null ? pInstance.Institution.PrintName : "";
            DistributorName = pInstance.Distributor != null ? pInstance.Distributor.Name : "";
            Note = pInstance.Note;
            InstitutionStoredAddress = pInstance.InstitutionStreet;
            // A missing applied discount counts as 0, so DistributorDiscount is then 0.
            GlobalDiscount = pInstance.AppliedDiscount.HasValue ? pInstance.AppliedDiscount.Value : 0;
            Note2 = pInstance.Note2;
            Incident = pInstance.Incident;
            OrderNo = pInstance.TONumber;

            // Unlike the fields above, these lines require Institution, its Address and GeoUnit to
            // be present; otherwise a NullReferenceException is thrown.
            InstitutionStreet = pInstance.Institution.Address.AddressLine1;
            InstitutionCity = pInstance.Institution.Address.City;
            InstitutionDistrict = pInstance.Institution.Address.GeoUnit.GeoUnitName;
            InstitutionICO = pInstance.Institution.Ico;
            InstitutionPhone = pInstance.Institution.Address.PhoneWork1;

            Values = new List<TOValue>();
            // Only lines that are kept take a number, so order numbers run from 1 without gaps.
            int order = 1;
            if (pValues != null)
            {
                foreach (var value in pValues)
                {
                    // For example, Value 0, FreePieces 0 and no discount is skipped, while Value 0
                    // with FreePieces 2 is kept.
                    if (value.Value <= 0 && value.FreePieces <= 0 && !(value.Discount.HasValue && value.Discount.Value > 0)) continue;
                    Values.Add(new TOValue(value, order++));
                }
            }
        }
    }
    /// <summary>
    /// One order line prepared for output, holding quantities, price, discount and its position in
    /// the order.
    /// </summary>
    public class TOValue
    {
        public TelsaVio.Core.Values.ProductVO Product{ get; set; }
        public int Pieces { get; set; }
        public int FreePieces { get; set; }
        public int TotalPieces => Pieces + FreePieces;
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal Netto { get; set; }
        public int OrderNo { get; set; }
        public string Voucher { get; set; }

        public TOValue(TOValueVO value, int order)
        {
            // A null source leaves every property at its default, including OrderNo 0.
            if (value == null) return;
            Product = value.Product;
            Pieces = value.Value;
            FreePieces = value.FreePieces;
            Price = value.Price.HasValue ? value.Price.Value : 0;
            // Only paid pieces count, and a missing price or discount counts as 0. For example,
            // Value 3, Price 10 and Discount 20 give 3 * 10 * 80 / 100 = 24.
            Netto = value.Value * (value.Price.HasValue ? value.Price.Value : 0) * (100 - (value.Discount.HasValue ? value.Discount.Value : 0)) / 100;
            OrderNo = order;
            Discount = value.Discount.HasValue ? value.Discount.Value : 0;
            Voucher = value.Voucher;
        }
    }
}
