/*
 * Declares data access for CLMAttachment records on top of the generic IDao, with lookups by
 * contract, by a contract and CLM id pair, and by questionnaire.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.Dto;
using System;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface ICLMAttachmentDao : IDao<CLMAttachment>
    {
        /// <summary>
        /// Returns StdQuestionaire items rather than CLMAttachment, even though this DAO is typed
        /// to CLMAttachment.
        /// </summary>
        IList<StdQuestionaire> ListMediaForContract(Guid contractId);

        IList<CLMAttachment> ListByPair(Guid contractId, Guid clmId);

        bool IsUnderApproval(Guid questionaireId);
    }
}
