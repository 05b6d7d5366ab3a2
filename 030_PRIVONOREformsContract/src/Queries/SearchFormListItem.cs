/*
 * One row of a form list: the form's type, key, parties, owner, change date, link, actions and
 * status.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    /// <summary>
    /// One row of a form list.
    /// </summary>
    public class SearchFormListItem : ObjectWithIdDto
    {
        /// <summary>
        /// The form type that the manager's search pages on its own, matching
        /// ContractTypePageIndex.ContractTypeId.
        /// </summary>
        public Guid TypeId { get; set; }

        public string Form { get; set; }

        public string Key { get; set; }

        public string Client { get; set; }

        public string Suplier { get; set; }

        public string RC { get; set; }

        public string Owner { get; set; }

        public DateTime Changedate { get; set; }

        public string Link { get; set; }

        public IList<ActionDto> Actions { get; set; }

        /// <summary>
        /// Only a flag; the attachments themselves are read with ListFormAttachmentsQuery.
        /// </summary>
        public bool HasAttachment { get; set; }

        public bool HasMedia { get; set; }

        public DramerexTypeDto Status { get; set; }
    }
}
