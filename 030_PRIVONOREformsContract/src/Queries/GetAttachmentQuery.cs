using PRIVONOR.Core.Query;
using System;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// Asks for one form attachment with its data.
    /// </summary>
    public class GetAttachmentQuery : IQuery<GetAttachmentResult>
    {
        public Guid Id { get; set; }
    }
}
