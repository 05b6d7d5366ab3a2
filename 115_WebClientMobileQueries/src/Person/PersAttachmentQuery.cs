/*
 * Mirrors InstAttachmentQuery with personid in place of instiid; status is a nullable
 * AttachmentStatus.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Queries.Person
{
    public class PersAttachmentQuery
    {
        public Guid id { get; set; }
        public Guid personid { get; set; }
        public AttachmentStatus? status { get; set; }
    }
}
