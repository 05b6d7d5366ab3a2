/*
 * Bundles a TransferOrderDto with an actionid, optional recalculate and revalidate flags, and a
 * GeoAuditInfoDto.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.Order
{
    public class DoItQuery
    {
        public TransferOrderDto order { get; set; }
        public string actionid { get; set; }
        public bool? recalculate { get; set; }
        public bool? revalidate { get; set; }

        /// <summary>
        /// ConfirmationKey, Signatures and SelectedEmails all stay null unless the caller fills
        /// them.
        /// </summary>
        public string ConfirmationKey { get; set; }
        public List<SignatureDto> Signatures { get; set; }
        public List<String> SelectedEmails { get; set; }

        public GeoAuditInfoDto audit { get; set; }
    }
}
