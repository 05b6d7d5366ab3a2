/*
 * Records one delivery against a transfer order value referenced by ToValueId, with amounts,
 * reference strings, box, batch and expiry data. It is synced under the name "TOvalueDelivery".
 */
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOvalueDeliveryVO : BaseVO
    {
        #region Abstract implementations

        public override string SyncName { get { return "TOvalueDelivery"; } }

        #endregion Abstract implementations

        #region Proprieties

        public Guid ToValueId { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Amount and ReturnedAmount are plain ints with no range or consistency check here.
        /// </summary>
        public int Amount { get; set; }

        public int ReturnedAmount { get; set; }

        public String Note { get; set; }

        public String IdNo1 { get; set; }

        public String ReturnNumber { get; set; }

        public String OriginName { get; set; }

        public String Reason { get; set; }

        public String Alborigen { get; set; }

        public TypeVO DeliveryType { get; set; }

        public string BoxNumber { get; set; }
        public string Batch { get; set; }
        /// <summary>
        /// Non-nullable, so an unset expiry reads DateTime.MinValue.
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        #endregion Proprieties
    }
}
