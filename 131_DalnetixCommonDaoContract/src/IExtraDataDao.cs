/*
 * Declares ExtraData reads by owner and key or by key alone, a latest-value read, a current
 * transaction number per owner, and a SetData write.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IExtraDataDao : IDao<ExtraData>
    {
        ExtraData GetCurrentTransactionNumber(Guid owner);
        ExtraData GetData(Guid owner, string key);
        ExtraData GetData(string key);
        ExtraData GetLatestData(Guid owner, string key);
        void SetData(Guid owner, string key, string value);
    }

}
