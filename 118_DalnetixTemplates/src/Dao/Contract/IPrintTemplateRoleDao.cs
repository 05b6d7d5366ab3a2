/*
 * Data-access contract for PrintTemplateRole records, adding a lookup by role id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Templates.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Templates.Dao.Contract
{
    public interface IPrintTemplateRoleDao : IDao<PrintTemplateRole>
    {
        IList<PrintTemplateRole> FindByRole(Guid roleid);
    }
}
