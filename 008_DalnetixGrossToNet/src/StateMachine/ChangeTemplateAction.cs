/*
 * Switches a discount to another template. The action parameter must parse as a Guid; the template
 * is then loaded through G2NService, and the discount's type and template summary are overwritten
 * from it. A null, empty or unparsable parameter returns Fail with the unchanged discount, and
 * success returns Done with the modified one. The Transaction attribute puts the call under
 * Spring's transaction interception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.StateMachine;
using Spring.Transaction.Interceptor;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class ChangeTemplateAction : DalnetixAction<G2NProcess>
    {
        public virtual IG2NService G2NService { get; set; }
        [Transaction]
        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            Guid templateId;
            if (!String.IsNullOrEmpty(m_params) && Guid.TryParse(m_params, out templateId))
            {
                var template = G2NService.GetTemplateForDetail(templateId);

                var g2n = context.G2NDiscount;
                g2n.Type = new DramerexTypeDto(template.TypeId) { Key = template.TypeKey };

                // A new template DTO replaces the previous one rather than editing it, so no field
                // of the old template remains.
                g2n.Template = new G2NTemplateDto
                {
                    Id = template.templateId,
                    Name = template.Name,
                    IsDynamic = template.IsDynamic,
                    ValidFrom = template.ValidFrom,
                    ValidTo = template.ValidTo,
                    Note = template.Note,
                    StateId = template.StateId
                };

                return Task.FromResult<IActionResult>(Done(context.G2NDiscount));
            }

            return Task.FromResult<IActionResult>(Fail(context.G2NDiscount));
        }
    }
}
