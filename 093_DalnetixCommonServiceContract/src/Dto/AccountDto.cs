/*
 * Data transfer object for a bank account's name, number, bank code, IBAN, SWIFT code and
 * currency.
 */
using Dalnetix.Core.Dto;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class AccountDto : ObjectWithIdDto
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string BankNo { get; set; }
        public string Iban { get; set; }
        public string Swift { get; set; }
        public string Currency { get; set; }

        /// <summary>
        /// Geographic units tied to this account; nothing creates the list, so it may be null.
        /// </summary>
        public IList<GeoUnitDto> GeoUnits { get; set; }
    }
}
