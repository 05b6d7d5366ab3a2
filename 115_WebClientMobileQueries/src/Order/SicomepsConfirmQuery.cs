/*
 * A list of vouchers, each carrying an Int32 amount, a product code and a voucher code, plus a
 * single Confirm flag for the whole list.
 */
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class SicomepsConfirmQuery
    {
        /// <summary>
        /// Nested, so code outside this class must refer to it as SicomepsConfirmQuery.Voucher.
        /// </summary>
        public class Voucher
        {
            public Int32 Amount { get; set; }
            public String ProductCode { get; set; }
            public String VoucherCode { get; set; }
        }

        public List<Voucher> Vouchers { get; set; }
        public bool Confirm { get; set; }
    }
}
