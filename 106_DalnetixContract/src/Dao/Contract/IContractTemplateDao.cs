/*
 * Declares data access for ContractTemplate records through the generic IDao. It offers template
 * selection by state, type, optional manufacturer and roles, lookup by name, and role listing.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service.Contract.Dto;

namespace Dalnetix.Contract.Dao.Contract
{
    public interface IContractTemplateDao : IDao<ContractTemplate>
    {
        /// <summary>
        /// manufacturerId is nullable while stateId and typeId are required; roleIds accepts any
        /// sequence of role ids.
        /// </summary>
        IList<ContractTemplate> Find(Guid stateId, Guid typeId, Guid? manufacturerId, IEnumerable<Guid> roleIds);
        ContractTemplate FindContractTemplateByName(string wordTemplate);
        IList<Role> GetRolesForTemplate(Guid templateId, Guid stateId, Guid typeId);
    }
}
