using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    /// <summary>
    /// Links an event to an account with a planned price.
    /// </summary>
    public class EventAccountDto : ObjectWithIdDto
    {
        public Guid EventId { get; set; }
        public Guid AccountId { get; set; }
        public decimal PlannedPrice { get; set; }
        /// <summary>
        /// The account name (e.g. @Accounts (Journeys, Traveling) ).
        /// </summary>
        public string AccountName { get; set; }
    }
}
