/*
 * Entity recording a delivery against a ToValue, with amount, returned amount, batch, expiry, box
 * and reference fields; new instances get type number 658.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.TOrder.Dao.Contract.Domain
{
    /// <summary>
    /// Domain that holds orderitem deliveries
    /// </summary>
    [Serializable]
    public class ToValueDelivery : BaseObject
    {
        public ToValueDelivery()
        {
            BeTypeNumber = 658;
        }

        #region Properties

        public virtual ToValue ToValue { get; set; }
        /// <summary>
        /// Date and ExpiryDate are non-nullable, so an unset value reads as DateTime.MinValue;
        /// Amount and ReturnedAmount default to 0.
        /// </summary>
        public virtual DateTime Date { get; set; }
        public virtual int Amount { get; set; }
        public virtual int ReturnedAmount { get; set; }
        public virtual string Note { get; set; }
        public virtual string IdNo1 { get; set; }
        public virtual string ReturnNumber { get; set; }
        public virtual string OriginName { get; set; }
        public virtual string Reason { get; set; }
        public virtual string Alborigen { get; set; }
        public virtual DramerexType DeliveryType { get; set; }
        public virtual string BoxNumber { get; set; }
        public virtual string Batch { get; set; }
        public virtual DateTime ExpiryDate { get; set; }

        #endregion
    }
}
