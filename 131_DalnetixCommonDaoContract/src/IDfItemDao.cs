/*
 * Adds DfItem lookups by group ids and by key, and loads DfValueHistory for a list of items since
 * a date.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IDfItemDao : IDao<DfItem>
    {
        IList<DfItem> FindByGroups(IList<Guid> grps, DateTime? date = null, IList<string> allowedkeys = null, IList<string> allowedgroupkeys = null, Guid? productid = null, string collate = null, IList<string> filteredkeys = null);
        /// <summary>
        /// This FindByGroups overload adds a predecessorid filter and has no defaults, so a call
        /// with all eight positional arguments resolves here.
        /// </summary>
        IList<DfItem> FindByGroups(IList<Guid> grps, DateTime? date, IList<string> allowedkeys, IList<string> allowedgroupkeys, Guid? productid, Guid? predecessorid, string collate, IList<string> filteredkeys);

        IList<DfValueHistory> LoadHistory(IList<Guid> items, DateTime since);
        IList<DfItem> FinByKey(string key);
    }
}
