/*
 * Records one commission: its type, the attendee it belongs to, a creation date, a contract Guid,
 * an owner and a decimal value.
 */
using System;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Value object for commission
    /// </summary>
    public class CommissionVO : BaseVO
    {
        #region Properties

        


        public CommissionTypeVO CommissionType { get; set; }


        public AttendeeVO Attendee { get; set; }


        /// <summary>
        /// The constructor does not set this, so it keeps DateTime.MinValue until assigned.
        /// </summary>
        public DateTime CreateDate { get; set; }

        public Guid ContractId { get; set; }

        public UserVO Owner { get; set; }

        
        public decimal Value { get; set; }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of CommissionVO
        /// </summary>
        public CommissionVO() :
            base()
        {
        }
        #endregion


    }

}
