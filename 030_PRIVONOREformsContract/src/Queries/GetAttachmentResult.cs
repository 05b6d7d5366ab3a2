/*
 * Answer to GetAttachmentQuery: the attachment's Id, its name and its data bytes.
 */
using System;

namespace PRIVONOR.Eforms.Contract.Queries
{
    public class GetAttachmentResult
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public byte[] Data { get; set; }
    }
}
