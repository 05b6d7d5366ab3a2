/*
 * Service contract returning PrintTemplateDto entries found for a given template name.
 */
using System.Collections.Generic;
using Dalnetix.Templates.Service.Contract.Dto;

namespace Dalnetix.Templates.Service.Contract
{
    public interface ITemplatesService
    {
        List<PrintTemplateDto> FindTemplates(string templatename);
    }
}
