using PRIVONOR.Core.Query;
using System;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// Asks for a stored form by Id, or, without an Id, for a new form of the template, filled in
    /// for the customer when one is given ("person" or an institution).
    /// </summary>
    public class GetFormQuery : IQuery<GetFormResult>
    {
        public Guid? Id { get; set; }

        public Guid TemplateId { get; set; }

        public Guid? CustomerId { get; set; }

        public string CustomerType { get; set; }
    }
}
