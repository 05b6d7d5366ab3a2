/*
 * Copies form field values into dynamic-value items during a state-machine step. For each value in
 * context.Form whose write-through type entry has the key DF, it searches items by the field key
 * with rights checks disabled. It writes the field's value into each match, sets the form's
 * supplier id as the related object and saves the item, then returns Done(form) as an already
 * completed task.
 */
using PRIVONOR.Eforms.Contract.Dto;
using Welvolor.StateMachine;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using System;
using System.Linq;
using System.Threading.Tasks;
using Dalnetix.EnumerationTables;
using PRIVONOR.Eforms.ET;
using System.Text;

namespace PRIVONOR.Eforms.Statemachine
{
    public class WriteThroughDFAction : DalnetixAction<FormProcess>
    {
        public ISecurityService SecurityService { get; set; }

        public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

        protected HibernateDaoSupportImpl Dao { get; set; }

        public WriteThroughDFAction(IMaintainDynamicValuesService maintainDynamicValuesService, ISecurityService securityService)
        {
            this.MaintainDynamicValuesService = maintainDynamicValuesService;
            SecurityService = securityService;
        }

        protected override System.Threading.Tasks.Task<IActionResult> InnerExecuteAsync(FormProcess context, System.Threading.CancellationToken ct = new System.Threading.CancellationToken())
        {
            FormDto form = context.Form;
            // A form without a supplier stores Guid.Empty as the related object on each saved
            // item.
            Guid supplierId = context.Form.SupplierId ?? Guid.Empty;
            foreach (FormFieldValueDto fieldValue in form.Values)
            {
                // A value without a write-through type id is looked up with Guid.Empty; only
                // entries whose Key equals DF, in any letter case, are written through.
                var cps = FormWriteThroughTypes.ET[fieldValue.WriteThroughTypeId ?? Guid.Empty];
                if (cps != null && "DF".Equals(cps.Key, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Every item found for the field key is updated, so one field can write
                    // several items, or none when the search returns nothing.
                    var dfItems = this.MaintainDynamicValuesService.SearchItems(new DFSearchFilterDto
                    {
                        ItemKey = fieldValue.Key,
                        DisableRightsCheck = true,
                    }, true, null, true, false);
                    foreach (var item in dfItems)
                    {
                        // Multivalue selections are joined with |, so a, b, c give "a|b|c" and an
                        // empty selection gives an empty string; when SelectedValues is null, the
                        // item keeps its current value but is still saved with the supplier id.
                        if ("multivalue".Equals(fieldValue.Type, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (fieldValue.SelectedValues != null)
                            {
                                var isFirst = true;
                                var sb = new StringBuilder();
                                foreach (var s in fieldValue.SelectedValues)
                                {
                                    if (!isFirst)
                                    {
                                        sb.Append("|");
                                    }
                                    else
                                    {
                                        isFirst = false;
                                    }
                                    sb.Append(s);
                                }
                                item.Value = sb.ToString();
                            }
                        }
                        else
                        {
                            item.Value = fieldValue.Value;
                        }
                        item.RelatedObject = supplierId;
                        this.MaintainDynamicValuesService.SaveValue(item, false, false);

                    }
                }
            }
            // The loop runs synchronously, so the returned task is already complete; Done receives
            // the same form instance.
            return Task.FromResult(Done(form));
        }
    }
}
