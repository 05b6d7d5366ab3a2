/*
 * Prepares a newly created form. It is merged with its type's template for the current state and
 * with an empty entry list, its values are run through the type's value processor, and it is
 * stamped with the current state's id, name and key. The prepared form is then returned as done.
 */
using PRIVONOR.Eforms.Contract.Dto;

using Welvolor.StateMachine;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class CreateNew : DalnetixAction<FormProcess>
    {
        private readonly IEformService _eformService;
        private readonly IFormValueProcessorFactory _formValueProcessorFactory;

        public CreateNew(
            IEformService eformService, IFormValueProcessorFactory valueProcessor, IWorkplaceDao workplaceDao, IPersonDao personDao)
        {
            _eformService = eformService;
            _formValueProcessorFactory = valueProcessor;
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context,
            CancellationToken ct = default)
        {
            FormDto form = context.Form;



            // Merging comes before processing, so the value processor works on the values filled
            // in from the template.
            _eformService.MergeWithTemplate(form, form.TypeId, context.FormState.Id, false);
            _eformService.MergeEntries(form, form.TypeId, new List<FormEntryDto>());
            

            FormValueProcessorContext formValueProcessorContext = new FormValueProcessorContext { User = context.User };
            var processor = FormValueProcessorFactory.Get(form.TypeId, _formValueProcessorFactory);
            processor.ProcessValues(form, formValueProcessorContext);

            form.StateId = context.FormState.Id;
            form.StateName = context.FormState.Name;
            form.StateKey = context.FormState.Key;
            
            
            return Task.FromResult<IActionResult>(AbstractAction.Done(form));
        }
    }
}
