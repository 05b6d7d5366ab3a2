/*
 * Data access contract for ToTemplatePrivilege; FindByTemplate returns the records pairing a Group
 * with a template for a given template id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    /// <summary>
    /// Dao for <see cref="ToTemplatePrivilege"/>
    /// </summary>
    public interface IToTemplatePrivilegeDao : IDao<ToTemplatePrivilege>
    {
        IList<ToTemplatePrivilege> FindByTemplate(Guid tmpid);
    }
}
