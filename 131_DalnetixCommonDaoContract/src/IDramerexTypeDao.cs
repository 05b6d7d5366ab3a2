/*
 * Extends IDao<DramerexType> with a list lookup by group key and a single lookup by the type's own
 * key.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    /// <summary>
    /// DramerexType lookups by key.
    /// </summary>
    public interface IDramerexTypeDao : IDao<DramerexType>
    {
        IList<DramerexType> FindByGroupKey(string key);

        DramerexType FindByKey(string key);
    }
}
