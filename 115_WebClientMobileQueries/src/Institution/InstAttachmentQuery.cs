/*
 * Points at one attachment by its own id and its institution's instiid; status is nullable and
 * stays null unless set.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace WebClient.Mobile.Queries.Institution
{
    public class InstAttachmentQuery
    {
        public Guid id { get; set; }
        public Guid instiid { get; set; }
        public AttachmentStatus? status { get; set; }
    }
}
