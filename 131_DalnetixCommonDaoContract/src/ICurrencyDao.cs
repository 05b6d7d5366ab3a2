/*
 * Extends IDao<Currency> with one parameterless Currency listing.
 */
using System.Collections.Generic;

using Dalnetix.Common.Domain;

using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICurrencyDao:IDao<Currency>
    {
        IList<Currency> FindActualCurrency();
    }

}
