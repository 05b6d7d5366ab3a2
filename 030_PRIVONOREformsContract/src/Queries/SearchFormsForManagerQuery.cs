using PRIVONOR.Core.Query;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// A page of the forms of a manager's subordinates; each form type is paged on its own, from
    /// the offsets of PageIndexByTypes when given.
    /// </summary>
    public class SearchFormsForManagerQuery : IQuery<SearchFormsResult>
    {
        public bool AssignedToMe { get; set; }

        public List<Guid> Templates { get; set; }

        public List<Guid> States { get; set; }

        public List<Guid> Subordinates { get; set; }

        public string SearchText { get; set; }

        public List<Guid> FilterByTags { get; set; }

        public int? PageIndex { get; set; }

        public int? PageSize { get; set; }

        public List<ContractTypePageIndex> PageIndexByTypes { get; set; }
    }
}
