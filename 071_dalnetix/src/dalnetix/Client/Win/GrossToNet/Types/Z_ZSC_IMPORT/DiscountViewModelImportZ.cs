/*
 * Saves a batch of imported discounts. The only validated column is ImportedDiscounts, which must
 * hold at least one discount. LoadActions keeps only the save action from the server's list,
 * relabelled, and takes IsEditable from the same response. PerformAction with the save key sends
 * each imported discount to the server in the background, then clears the buttons and calls the
 * callback.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Client.Win.GrossToNet.Types.ImportBase;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.GrossToNet.Contract.Dto;
using System.Threading.Tasks;
using Dalnetix.Core;
using Dalnetix.Core.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.Z_ZSC_IMPORT
{
    public class DiscountViewModelImportZ : DiscountViewModelImport
    {
        public override G2NTemplateDto SelectedTemplate
        {
            get => _selectedTemplate;
            set
            {
                if (ReferenceEquals(_selectedTemplate, value))
                    return;
                _selectedTemplate = value;
                RaisePropertyChanged(nameof(SelectedTemplate));
            }
        }

        public override G2NDiscountDto CreateDto()
        {
            var dto = base.CreateDto();
            // A Date still at its default gets today as a UTC date.
            if (dto.Date == default)
                dto.Date = DateTime.Today.ToUtcDate();
            return dto;
        }
        protected override IEnumerable<string> ValidatedColums => new[] { nameof(ImportedDiscounts) };

        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(ImportedDiscounts))
                {
                    // Null and empty lists both give the nothing-to-save message; every other
                    // column returns no error.
                    if (ImportedDiscounts == null || !ImportedDiscounts.Any())
                    {
                        return "Nejsou naimportovány žádné slevy. Není co ukládat.";
                    }
                }
                return string.Empty;
            }
        }

        public override List<G2NDiscountDto> ImportedDiscounts
        {
            get => base.ImportedDiscounts;
            set
            {
                // There is no equality check, so every assignment notifies.
                base.ImportedDiscounts = value;
                RaisePropertyChanged(nameof(ImportedDiscounts));
            }
        }

        public override void PerformAction(string actionKey, G2NDiscountDto discount, Action<ActionResultDto<G2NDiscountDto>> action, string userActionKey)
        {
            BusyMessage = "Probíhá odesílání dat na server, čekejte prosím...";
            var  StateMachineWorkflowResult = new ActionResultDto<G2NDiscountDto> { Result = Dalnetix.Core.Dto.StateMachineActionResult.Valid };
            // Only the save key with a list present starts server work.
            if (actionKey == "__SAVE__" && ImportedDiscounts != null)
            {
                RunAsync(() =>
                {
                    foreach (var m in ImportedDiscounts)
                    {
                        // Discounts are sent one at a time in list order, each as its own server
                        // action with the same keys.
                        ServerProxy.Instance.PerformAction(actionKey, m, userActionKey);
                    }
                }, () =>
                {
                    // Runs after the loop: the buttons are cleared, and the callback gets the
                    // result prepared above as Valid.
                    AvailableActionButtons.Clear();
                    action(StateMachineWorkflowResult);
                });

            }
            
        }
        public async override Task LoadActions()
        {
            var dto = CreateDto();
            var actionsDto = await ServerProxy.Instance.GetAvailableActions(dto);     
            // Filters on Description rather than Id, so only the save action survives, and the
            // ternary always yields the import-save label.
            AvailableActionButtons = actionsDto.Actions.Where(x => x.Description == "__SAVE__").Select(a => new ActionViewModel { Action = a.Id, IsVirtual = a.IsVirtual, Text = a.Description == "__SAVE__" ? "Uložit importované slevy" : a.Description }).ToList();
            RaisePropertyChanged(nameof(AvailableActionButtons));
            // Set after the buttons are published, from the same server response.
            IsEditable = actionsDto.IsEditable;
        }

        protected override void OnActionPerformed(ActionResultDto<G2NDiscountDto> dto)
        {
        }
    }
}
