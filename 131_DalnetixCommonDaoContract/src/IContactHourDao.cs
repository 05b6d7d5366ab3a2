/*
 * Extends IDao<ContactHour> with a listing of ContactHour rows for one owner id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IContactHourDao : IDao<ContactHour>
    {
        IList<ContactHour> FindByOwner(Guid id);
    }
}
