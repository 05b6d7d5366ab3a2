using PRIVONOR.Core.Query;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// A page of the forms the user may see, narrowed by templates, states, supplier, parent form,
    /// tags and text; OnlyMine left null counts as true.
    /// </summary>
    public class SearchFormsQuery : IQuery<SearchFormsResult>
    {
        public List<Guid> Templates { get; set; }

        public List<Guid> States { get; set; }

        public bool? OnlyMine { get; set; }

        public string SearchText { get; set; }

        public Guid? SupplierId { get; set; }

        public Guid? ParentContractId { get; set; }

        public List<Guid> FilterByTags { get; set; }

        public string SortingColumn { get; set; }

        public int? PageIndex { get; set; }

        public int? PageSize { get; set; }
    }
}
