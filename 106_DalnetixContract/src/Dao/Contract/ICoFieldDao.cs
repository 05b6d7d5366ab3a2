/*
 * Declares data access for CoField records via the generic IDao, adding a bulk lookup by ids and a
 * single lookup by string key.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface ICoFieldDao : IDao<CoField>
    {
        /// <summary>
        /// Because of params, ids can be passed one by one or as one array, and a call with no ids
        /// compiles.
        /// </summary>
        IList<CoField> ListFieldsIn(params Guid[] ids);
        
        CoField Find(string key);
    }
}
