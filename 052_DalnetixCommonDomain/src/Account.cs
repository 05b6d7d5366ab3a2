using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Account class
    /// </summary>
    [Serializable]
    public class Account : BaseObject
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="id">Id</param>
        public Account(Guid id)
            : this()
        {
            // Chains to the parameterless constructor first so BeTypeNumber is set before the id
            // is assigned.
            Id = id;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Account()
        {
            // Every new account carries the Account type number, which the shared base uses to
            // tell business-entity types apart.
            BeTypeNumber = (int) BeTypes.Account;
        }

        /// <summary>
        /// Name of the bank
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Account number
        /// </summary>
        public virtual string Number { get; set; }

        /// <summary>
        /// Bank identificator
        /// </summary>
        public virtual string BankNo { get; set; }

        /// <summary>
        /// Indentification number
        /// </summary>
        public virtual string Iban { get; set; }

        /// <summary>
        /// Identification number
        /// </summary>
        public virtual string Swift { get; set; }

        /// <summary>
        /// Account currency
        /// </summary>
        public virtual string Currency { get; set; }

        /// <summary>
        /// Linked geounits
        /// </summary>
        public virtual IList<AccountGeounit> AccountGeounits{ get; set; }

    }
}
