/*
 * Answers a form request either by building a new form or by loading a stored one. With no id, or
 * an empty Guid, CreateFormAsync fills default values (owner and a default supplier from module
 * settings), runs a start action through MachineHelper and, for a customer, fills a workplace
 * list. The handler then runs a template-specific value processor over a person or institution
 * context and adds actions, parent forms and the child count. Otherwise FindAsync loads the stored
 * form with its media, actions, template and parent and child data. Both paths run inside the one
 * call marked [Transaction].
 */
using PRIVONOR.Eforms.Contract.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using PRIVONOR.Eforms.Statemachine;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Server;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Serilog;
using Spring.Transaction.Interceptor;

namespace PRIVONOR.Eforms.Queries
{
    public class GetFormQueryHandler : IQueryHandler<GetFormQuery, GetFormResult>
    {
        private static readonly ILogger log = Log.ForContext<GetFormQueryHandler>();

        protected ISecurityService SecurityService { get; set; }
        protected IEformService EFormService { get; set; }
        protected IPersonSearchService PersonSearchService { get; set; }
        protected IContractDao ContractDao { get; set; }
        protected MachineHelper MachineHelper { get; set; }
        protected IFormValueProcessorFactory FormValueProcessor { get; set; }
        protected IWorkplaceDao WorkplaceDao { get; set; }
        protected IInstitutionDao InstitutionDao { get; set; }
        protected IInstitutionSearchService InstitutionSearchService { get; set; }
        public GetFormQueryHandler(ISecurityService securityService, IEformService eformService, IContractDao contractDao, MachineHelper machineHelper, IFormValueProcessorFactory formValueProcessorFactory, IWorkplaceDao wksdao, IInstitutionDao idao, IPersonSearchService personSearchService, IInstitutionSearchService institutionSearchService)
        {
            SecurityService = securityService;
            EFormService = eformService;
            ContractDao = contractDao;
            MachineHelper = machineHelper;
            FormValueProcessor = formValueProcessorFactory;
            WorkplaceDao = wksdao;
            InstitutionDao = idao;
            PersonSearchService = personSearchService;
            InstitutionSearchService = institutionSearchService;
        }

        [Transaction]
        public virtual async Task<GetFormResult> ExecuteQueryAsync(GetFormQuery query, CancellationToken ct = default)
        {
            log.Debug($"Start - {nameof(GetFormQueryHandler)}");

            GetFormResult res;
            // A missing id and Guid.Empty both mean a new form; any other id is a lookup, and
            // FindAsync returns null when no form has that id.
            if (!query.Id.HasValue || query.Id.Value.Equals(Guid.Empty))
            {
                res = await CreateFormAsync(query.TemplateId, SecurityService.CurrentUser.Id, query.CustomerId, ct).ConfigureAwait(false);

                if (query.CustomerId != null)
                {
                    {

                        FormValueProcessorContext pctx = null;
                        // The match ignores case, so "Person" also takes this branch; every other
                        // customer type is treated as an institution.
                        if (query.CustomerType.Equals("person", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Sorting on Primary in descending order puts true before false, so a
                            // primary workplace wins over other active ones for the same person;
                            // First throws InvalidOperationException when the person has no active
                            // workplace.
                            var workplace = WorkplaceDao.GetActive()
                                                        .OrderByDescending(x => x.Primary)
                                                        .First(x => x.Person.Id == query.CustomerId);

                            var person = workplace.CreateDto();

                            pctx = new FormValueProcessorContext
                            {
                                Person = person
                            };
                        }
                        else
                        {
                            // First throws InvalidOperationException when no active institution
                            // has this id.
                            var institution = InstitutionDao.GetActive().First(x => x.Id == query.CustomerId);
                            var institutionDto = institution.CreateDto();
                            // The address is converted separately and stays null when the
                            // institution has none.
                            institutionDto.Address = institution.Address?.CreateDto();

                            pctx = new FormValueProcessorContext
                            {
                                Institution = institutionDto
                            };
                        }

                        // The processor is picked by template id from the injected factory, and
                        // its output replaces the form built by CreateFormAsync.
                        var fvp = FormValueProcessorFactory.Get(query.TemplateId, FormValueProcessor);
                        res.Form = fvp.ProcessValues(res.Form, pctx);
                    }
                }


                // Actions are read again here, on the form after the start action and the value
                // processor have run.
                res.Form.AvailableActions = await MachineHelper.GetAvailableActionsAsync(res.Form, true, ct: ct).ConfigureAwait(false);
                if (res.Form.SupplierId.HasValue)
                {
                    // Parent forms are only listed once the form has a supplier, for example the
                    // default supplier set in GetDefaultValues.
                    res.AvailableParentForms = EFormService.GetAvailableParentForms(res.Form.TypeId, res.Form.SupplierId.Value).ToList();
                }
                // On this path the child count is always filled; FindAsync fills it only when a
                // supplier is set.
                res.AvailableChildFormsCount = EFormService.GetChildForms(res.Form.Id, false, false, false).Count;
            }
            else
            {
                res = await FindAsync(query.Id.Value, ct).ConfigureAwait(false);
            }

            log.Debug($"End - {nameof(GetFormQueryHandler)}");
            return res;
        }


        /// <summary>
        /// The caller passes a null result on unchanged.
        /// </summary>
        private async ValueTask<GetFormResult> FindAsync(Guid value, CancellationToken ct = default)
        {
            FormDto fdto = EFormService.GetForm(value, true, false, true);
            if (fdto == null)
            {
                return null;
            }

            var res = new GetFormResult();

            res.Form = fdto;
            res.Medias = EFormService.FindMedias(value);
            // A null media list gives null?.Count, and null > 0 is false, so HasMedia is false
            // both for null and for an empty list.
            res.HasMedia = res.Medias?.Count > 0;
            fdto.AvailableActions = await MachineHelper.GetAvailableActionsAsync(fdto, true, ct: ct).ConfigureAwait(false);
            res.Template = EFormService.GetTemplate(fdto.TypeId, fdto.StateId);

            if (fdto.SupplierId != null)
            {
                var availParentForms = EFormService.GetAvailableParentForms(fdto.TypeId, fdto.SupplierId.Value);
                // The current parent is added when it is not among the available ones, so the
                // stored choice still shows in the list.
                if (fdto.ParentForm != null && !availParentForms.Any(x => x.Id == fdto.ParentForm.Id) )
                {
                    availParentForms.Add(fdto.ParentForm.ConvertToOrderedKeyNameDto());
                }
                res.AvailableParentForms = availParentForms.ToList();
                // Without a supplier, both parent forms and child count keep their default values.
                res.AvailableChildFormsCount = EFormService.GetChildForms(fdto.Id, false, false, false).Count;
            }
            return res;
        }


        /// <summary>
        /// Builds the form from defaults and then performs a start action on it; the form returned
        /// is the action's result, not the default object.
        /// </summary>
        private async ValueTask<GetFormResult> CreateFormAsync(Guid typeid, Guid userid, Guid? customerId = null, CancellationToken ct = default)
        {
            var sett = EFormService.GetModuleSettings();
            var form = GetDefaultValues(typeid, userid, sett);

            var actions = await MachineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false);
            //from template or modulesettings or first available in array
            string startAction = null;
            // Only types with IsConfiguredForNative set are looked at here, while GetDefaultValues
            // searches all types.
            var cfgDto = sett.Types.Where(t => t.IsConfiguredForNative).FirstOrDefault(x => x.Id == typeid);
            if (cfgDto?.UiSettings?.DefaultNewAction != null)
            {
                startAction = cfgDto.UiSettings.DefaultNewAction.Id;
            }

            // The start action falls back in order: the type's default, then the module default,
            // then the first available action. An empty Id counts as unset, and startAction stays
            // null when no action is available.
            if (string.IsNullOrEmpty(startAction) && sett.DefaultNewAction != null)
            {
                startAction = sett.DefaultNewAction.Id;
            }

            if (string.IsNullOrEmpty(startAction))
            {
                startAction = actions.FirstOrDefault()?.Id;
            }

            //perform the action
            var m = await MachineHelper.PerformActionAsync(form, startAction, null, null, null, null, "EFD_", ct: ct).ConfigureAwait(false);
            //aditional ddata
            if (customerId!=null)
            {
                // Is here a property for the workplace id?
                var field = m.ActionResult.Data.Values.FirstOrDefault(x => x.Type.Equals("combo_workplaces"));
                // Only the first combo_workplaces field is filled, and its existing ValueList is
                // replaced, not added to.
                if (field != null)
                {
                    field.ValueList = new List<FormValueListItemDto>();
                    foreach (var c in PersonSearchService.GetContactDetail(customerId, null, false, false, true, false, true, false, false))
                    {
                        // Inactive contacts are skipped and the primary contact is preselected. A
                        // label reads institution name, then the person's address print name, then
                        // zip code.
                        if (c.IsActive)
                            field.ValueList.Add(new FormValueListItemDto
                            {
                                Label = $"{c.Institution.Name}, {c.Person.Address.PrintName}, {c.Person.Address.Zip}",
                                Value = c.Id.ToString(),
                                Selected = c.IsPrimary
                            });
                    }
                }
            }

            // The template is read for the state reached after the start action, which can differ
            // from the state of the default form.
            return new GetFormResult
            {
                Form = m.ActionResult.Data,
                Template = EFormService.GetTemplate(typeid, m.ActionResult.Data.StateId)
            };
        }
        private FormDto GetDefaultValues(Guid typeid, Guid userid, FormConfigDto sett)
        {
            var formDto = new FormDto();
            formDto.TypeId = typeid;
            formDto.OwnerId = userid;

            var user = SecurityService.GetUser(userid);
            formDto.OwnerName = user.Name;


            // The DefaultSupplier is tried as a person first and as an institution only if that
            // fails.
            var tsett = sett.Types.FirstOrDefault(x => x.Id == typeid);
            if (tsett?.UiSettings != null &&
                     tsett.UiSettings.DefaultSupplier != null)
            {
                // The id is first passed in the first position and, only when that returns null,
                // in the second position.
                var sc = PersonSearchService.GetContactDetail(tsett.UiSettings.DefaultSupplier, null, false, false, false, false, true, false, false) ??
                         PersonSearchService.GetContactDetail(null, tsett.UiSettings.DefaultSupplier, false, false, false, false, true, false, false);
                if (sc != null)
                {
                    // Only the first contact is used; a non-null but empty list would make First
                    // throw.
                    var person = sc.First().Person;
                    formDto.SupplierId = person.Id;
                    formDto.SupplierType = ProviderType.Person;
                    formDto.Supplier = person.PrintName;
                    formDto.AddressId = person.Address?.Id;
                    formDto.Address = person.Address?.PrintName;
                }
                else
                {
                    // Reached only when both person lookups returned null.
                    var iscl = InstitutionSearchService.GetInstitutionDetail(tsett.UiSettings.DefaultSupplier);
                    if (iscl != null)
                    {
                        var institution = iscl.First().Institution;
                        formDto.SupplierId = institution.Id;
                        formDto.SupplierType = ProviderType.Institution;
                        formDto.Supplier = institution.Name;
                        formDto.AddressId = institution.Address?.Id;
                        formDto.Address = institution.Address?.PrintName;
                    }
                }

            }

            return formDto;
        }
    }
}
