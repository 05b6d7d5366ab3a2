using PRIVONOR.Core.Query;
using System;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// Asks for the attachments of one form, without their data.
    /// </summary>
    public class ListFormAttachmentsQuery : IQuery<ListFormAttachmentsResult>
    {
        public Guid FormId { get; set; }
    }
}
