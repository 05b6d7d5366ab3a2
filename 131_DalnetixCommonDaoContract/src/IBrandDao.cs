/*
 * Adds a Brand search by name and type ids with optional b2b, sukl and ean filters, plus a Guid
 * lookup by item key, group key and period.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IBrandDao : IDao<Brand>
    {
        IList<Brand> FindByNameAndType(string name, IList<Guid> types, bool? b2b, int? sukl, string ean);
        IList<Guid> FindByDFItem(string itemkey, string grpkey, Guid periodid);
    }
}
