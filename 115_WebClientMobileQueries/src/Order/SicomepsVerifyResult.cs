/*
 * Result of a voucher check: voucher and product codes, state and type strings, and three groups
 * of amount, date, response or message, and error fields for delivery, source and destination.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class SicomepsVerifyResult
    {
        public String Voucher { get; set; }
        public String ProductCode { get; set; }
        public String State { get; set; }
        /// <summary>
        /// Every DateTime here is non-nullable, so a date that is never set reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DeliveryDate { get; set; }
        public Int32 DeliveryAmount { get; set; }
        public String DeliveryMessage { get; set; }
        public String Type { get; set; }
        public String ReturnReason { get; set; }
        public String ErrorMessage { get; set; }
        public Int32 SourceAmount { get; set; }
        public String SourceResponse { get; set; }
        public DateTime SourceDate { get; set; }
        public String SourceError { get; set; }
        /// <summary>
        /// The Int32 amounts likewise default to 0, which cannot be told apart from a real zero.
        /// </summary>
        public Int32 DestinationAmount { get; set; }
        public String DestinationResponse { get; set; }
        public DateTime DestinationDate { get; set; }
        public String DestinationError { get; set; }
    }
}
