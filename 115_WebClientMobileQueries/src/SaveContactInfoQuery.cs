using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace WebClient.Mobile.Queries
{
    /// <summary>
    /// Saves the contact address of a person's workplace or of an institution (then with its ICO and
    /// IBAN), and says whom the change is announced to.
    /// </summary>
    public class SaveContactInfoQuery
    {
        public AddressDto Address { get; set; }

        public bool NotifyEmail { get; set; }

        public bool NotifyOracle { get; set; }

        /// <summary>The institution whose contact is saved; empty for a person.</summary>
        public Guid InstitutionId { get; set; }

        public string Ico { get; set; }

        public string IBAN { get; set; }
    }
}
