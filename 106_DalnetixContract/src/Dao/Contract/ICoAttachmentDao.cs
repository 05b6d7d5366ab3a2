/*
 * Declares data access for CoAttachment records through the generic IDao, adding a contract-scoped
 * search and a yes/no check for attachments on one contract.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface ICoAttachmentDao : IDao<CoAttachment>
    {
        /// <summary>
        /// Omitting withDependant passes true, so a bare call asks for dependant contracts as well.
        /// </summary>
        IEnumerable<CoAttachment> SearchWithDependantContracts(Guid contractId, bool withDependant = true);

        bool HasAttachments(Guid contractId);
    }
}
