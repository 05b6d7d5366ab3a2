/*
 * Turns one contract form into a series of child contract forms. The type's value processor is
 * asked again and again, with the CreateChild flag set in its context, for the next child. Create
 * then runs each child through the state machine: it picks and performs a starting action, fills
 * in supplier data, copies matching parent values, and finally performs the action coded __SAVE__.
 * Messages from every child are gathered, and any message makes the whole action fail; otherwise
 * the parent form is returned as done.
 */
using PRIVONOR.Eforms.Contract.Dto;

using Welvolor.StateMachine;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;

using System.Globalization;

namespace PRIVONOR.Eforms.Statemachine
{
    /// <summary>
    /// Creates a new child contract for each set of values the processor produces from the current contract
    /// and saves it.
    /// </summary>
    public class CreateChildContractAction : DalnetixAction<FormProcess>
    {
        /// <summary>
        /// Resolves the value processor by form type; it is used both to produce the children and
        /// to refill each child after its starting action.
        /// </summary>
        private readonly IFormValueProcessorFactory _formValueProcessorFactory;
        /// <summary>
        /// Lists and performs state machine actions on a form; each child passes through it twice,
        /// once for the starting action and once for the save.
        /// </summary>
        private readonly MachineHelper _machineHelper;
        private readonly IEformService _eformService;
        private readonly IInstitutionDao _institutionDao;
        public CreateChildContractAction(
            IFormValueProcessorFactory formValueProcessor,
            MachineHelper machineHelper,
            IEformService eformService,
            IInstitutionDao institutionDao)
        {
            _machineHelper = machineHelper;
            _formValueProcessorFactory = formValueProcessor;
            _eformService = eformService;
            _institutionDao = institutionDao;
        }

        /// <summary>
        /// Runs child creation on the process's current form and user and returns that result
        /// unchanged.
        /// </summary>
        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context,
            CancellationToken ct = default)
        {
            FormDto form = context.Form;
            IActionResult result = await CreateChildContract(form, context.User, ct).ConfigureAwait(false);
            return result;
        }

        public async Task<IActionResult> CreateChildContract(FormDto dto, UserDto contextUser, CancellationToken ct)
        {
            var formValueProcessorContext = new FormValueProcessorContext { User = contextUser };
            // The processor is chosen by the parent's TypeId, and the same instance is asked for
            // every child.
            var prc = FormValueProcessorFactory.Get(dto.TypeId, _formValueProcessorFactory);

            // The same context instance, with this flag set, is passed on every pass of the loop
            // below.
            formValueProcessorContext[ChildContractFromTargetsValueProcessor.CreateChild] = true;
            FormDto childContractDto = null;
            var messages = new List<string>();
            // The loop ends only when ProcessValues returns null; each non-null result is a new
            // child that Create starts and saves.
            while (true)
            {
                childContractDto = prc.ProcessValues(dto, formValueProcessorContext);
                if (childContractDto == null)
                {
                    break;
                }

                var res = await Create(childContractDto, dto, contextUser, ct).ConfigureAwait(false);
                // A failing child does not stop the loop: its messages are collected and the later
                // children are still created.
                if (res.ActionResult.Messages != null)
                {
                    messages.AddRange(res.ActionResult.Messages);
                }
            }

            // Example: with three children where the second reports two messages, the result is a
            // Fail carrying those two messages, even though the other two children went through.
            if (messages.Count > 0)
            {
                return Fail(messages.ToArray());
            }

            // Success returns the parent form, not any of the children.
            return AbstractAction.Done(dto);
        }


        private async Task<PerformActionResult> Create(FormDto form, FormDto parentDto, UserDto contextUser, CancellationToken ct = default)
        {
            // Fetched first because the first available action is the last fallback for the
            // starting action.
            var availableActions = await _machineHelper.GetAvailableActionsAsync(form, true, ct: ct)
                .ConfigureAwait(false);

            var settings = _eformService.GetModuleSettings();
            string defaultActionId = null;
            // Only types flagged IsConfiguredForNative count here; a type without that flag falls
            // through to the module-wide default.
            var tempItem = settings.Types.Where(n => n.IsConfiguredForNative).FirstOrDefault(x => x.Id == form.TypeId);

            if (tempItem != null && tempItem.UiSettings.DefaultNewAction != null)
            {
                defaultActionId = tempItem.UiSettings.DefaultNewAction.Id;
            }

            if (string.IsNullOrEmpty(defaultActionId) && settings.DefaultNewAction != null)
            {
                defaultActionId = settings.DefaultNewAction.Id;
            }

            // If no action is available either, defaultActionId stays null and is passed as null
            // to PerformActionAsync.
            if (string.IsNullOrEmpty(defaultActionId))
            {
                defaultActionId = availableActions.FirstOrDefault()?.Id;
            }

            PerformActionResult res = await _machineHelper.PerformActionAsync(form, defaultActionId, ct: ct).ConfigureAwait(false);

            // A message or a missing resulting form stops here, and this start result, with its
            // messages, goes back to the caller's collection.
            if ((res.ActionResult.Messages != null && res.ActionResult.Messages.Any()) || res.ActionResult.Data == null)
            {
                return res;
            }

            FormValueProcessorContext formValueProcessorContext = new FormValueProcessorContext { User = contextUser };

            // Supplier data for the processor: a person is taken straight from the form, and an
            // institution is loaded by SupplierId and converted to a DTO together with its
            // address; other supplier types add nothing.
            if (form.SupplierType == ProviderType.Person)
            {
                formValueProcessorContext.Person = form.Person;
            }

            if (form.SupplierType == ProviderType.Institution)
            {
                if (form.SupplierId != null)
                {
                    var institution = _institutionDao?.Find(form.SupplierId.Value);
                    if (institution != null)
                    {
                        var dto = institution.CreateDto();
                        dto.Address = institution.Address?.CreateDto();

                        formValueProcessorContext.Institution = dto;
                    }
                }
            }

            var processor = FormValueProcessorFactory.Get(form.TypeId, _formValueProcessorFactory);
            processor.ProcessValues(form, formValueProcessorContext);

            // Only parent values with a non-empty Value whose key already exists in the child are
            // copied. The label and raw value are taken over, and SetTypedValue parses the raw
            // value with the invariant culture.
            foreach (var valueDto in parentDto.Values
                .Where(x => !string.IsNullOrEmpty(x.Value) && form.Values.Any(n => n.Key == x.Key)))
            {
                var tempVal = form.Values.FirstOrDefault(x => x.Key == valueDto.Key);
                if (tempVal != null)
                {
                    tempVal.Value = valueDto.Value;
                    tempVal.Label = valueDto.Label;
                    
                    processor.SetTypedValue(tempVal, valueDto.Value, CultureInfo.InvariantCulture);
                }
            }

            // From here on, the form produced by the starting action is the one passed to the
            // save.
            form = res.ActionResult.Data;

            // First throws InvalidOperationException when no available action has the code
            // __SAVE__.
            var act = (await _machineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false))
                .First(x => x.Code == "__SAVE__");
            return await _machineHelper.PerformActionAsync(form, act.Id, ct: ct).ConfigureAwait(false);

        }
    }
}
