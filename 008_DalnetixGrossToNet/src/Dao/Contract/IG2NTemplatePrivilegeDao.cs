/*
 * DAO contract for G2NTemplatePrivilege that adds a FindByTemplate lookup keyed by template ID.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Domain;

namespace Dalnetix.GrossToNet.Dao.Contract
{
    public interface IG2NTemplatePrivilegeDao : IDao<G2NTemplatePrivilege>
    {
        IList<G2NTemplatePrivilege> FindByTemplate(Guid templateId);
    }
}
