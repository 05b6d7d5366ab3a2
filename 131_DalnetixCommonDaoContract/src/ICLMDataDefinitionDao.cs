/*
 * Extends IDao<CLMDataDefinition> with byte-array get/set pairs for CLM content, by CLM id and by
 * version id, where each version holds a plain and a stamped copy. It also adds key-based lookups
 * and an async folder list.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICLMDataDefinitionDao : IDao<CLMDataDefinition>
    {
        byte[] GetClmContent(Guid clmid);

        void SetClmContent(Guid clmid, byte[] content);

        byte[] GetClmVersionContent(Guid versionId);

        byte[] GetClmVersionStampedContent(Guid versionId);

        /// <summary>
        /// Gives the stamped size as a long without returning the bytes themselves.
        /// </summary>
        long GetClmVersionStampedLength(Guid versionId);

        void SetClmVersionStampedContent(Guid versionId, byte[] content);

        void SetClmVersionContent(Guid versionId, byte[] content);

        CLMDataDefinition Find(string grpkey, string frmkey, string acttype, string qstkey, string datakey, Guid presid, int version);
        IList<CLMDataDefinition> FindTopicsForPresentation(Guid presid);
        CLMPresentation FindPresentationByQnrid(Guid qnrid);
        Task<List<string>> GetFolders(CancellationToken ct);
    }
}
