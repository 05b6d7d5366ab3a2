/*
 * Adds a Manufacturer search by name, street and city, with a flag choosing exact matching.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IManufacturerDao : IDao<Manufacturer>
    {
        IList<Manufacturer> Search(string name, string street, string city, bool exactSearch);
    }
}
