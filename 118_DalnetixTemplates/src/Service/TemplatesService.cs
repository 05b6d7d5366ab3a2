/*
 * Finds the templates the current user may use by collecting the user's role ids and passing them,
 * with an optional name, to the template DAO, then maps each result to a DTO.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Templates.Service.Contract;
using Dalnetix.Templates.Service.Contract.Dto;
using Dalnetix.Templates.Service.Dto.Helper;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Templates.Service;

using Dalnetix.Security.Service.Contract.ET;
using System.Collections.Generic;
using System.Linq;

public class TemplatesService : ITemplatesService
{
    public ITemplateStoreDao TemplateStoreDao { get; set; }
    public ISecurityService SecurityService { get; set; }

    public List<PrintTemplateDto> FindTemplates(string templatename)
    {
        // Only roles whose SectionKey is "Consulting" count; the id list is never null, so the
        // role restriction is always applied.
        var ids = UserRoles.ET[SecurityService.CurrentUser.Login].Where(x => x.SectionKey == "Consulting").Select(x => x.Id).ToList();

        return TemplateStoreDao.FindTemplatesForRoles(ids, templatename).Select(x => x.CreateDto()).ToList();
    }
}
