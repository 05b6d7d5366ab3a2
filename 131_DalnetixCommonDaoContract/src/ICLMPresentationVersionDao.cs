/*
 * Adds per-presentation version queries: a list of CLMPresentationVersion rows, the next int
 * sequence number and the published version.
 */
using System;
using System.Collections.Generic;

using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICLMPresentationVersionDao : IDao<CLMPresentationVersion>
    {
        IList<CLMPresentationVersion> ListForMedia(Guid presentationId);
        int GetNextSeq(Guid presentationId);
        CLMPresentationVersion GetPublished(Guid presentationId);
    }
}
