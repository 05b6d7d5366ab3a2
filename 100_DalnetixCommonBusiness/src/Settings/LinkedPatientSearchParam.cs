/*
 * Plain data holder pairing a person id and a user id with a date.
 */
namespace Dalnetix.Common.Business.Settings
{
    using System;

    public class LinkedPatientSearchParam
    {
        public Guid PersonId { get; set; }
        public DateTime ValidDate { get; set; }
        public Guid UserId { get; set; }
    }
}
