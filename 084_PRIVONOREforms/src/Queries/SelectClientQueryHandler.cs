/*
 * Applies a chosen client, either a person or an institution, to a submitted form. It returns the
 * processed form together with the parent forms it could attach to. A processor context is built
 * from the query key and the client's details. The processor chosen for the form's type then fills
 * in the values. Finally, the eform service lists the parent forms available for that type and
 * client id, and the whole query runs in a transaction.
 */
using PRIVONOR.Eforms.Contract.Queries;
using PRIVONOR.Core.Query;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using System;
using System.Linq;
using Spring.Transaction.Interceptor;
using PRIVONOR.Eforms.Statemachine;
using Serilog;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Templates;
using PRIVONOR.Eforms.Helper;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Core.Dto;

namespace PRIVONOR.Eforms.Queries
{
    public class SelectClientQueryHandler : ISyncQueryHandler<SelectClientQuery, SelectClientResult>
    {
        private static readonly ILogger log = Log.ForContext<SelectClientQueryHandler>();

        protected ISecurityService SecurityService { get; set; }
        protected IFormValueProcessorFactory FormValueProcessor { get; set; }
        protected MachineHelper MachineHelper { get; set; }
        protected IInstitutionSearchService InstitutionSearchService { get; set; }
        protected IEformService EformService { get; set; }
        protected IWorkplaceDao WorkplaceDao { get; set; }

        public SelectClientQueryHandler(ISecurityService securityService,
            IFormValueProcessorFactory formValue, IWorkplaceDao wksdao,
        IInstitutionSearchService institutionSearchService, IEformService efService)
        {
            SecurityService = securityService;
            FormValueProcessor = formValue;
            WorkplaceDao = wksdao;
            InstitutionSearchService = institutionSearchService;
            EformService = efService;
        }

        [Transaction]
        public virtual SelectClientResult ExecuteQuery(SelectClientQuery query)
        {
            log.Debug("Start - SelectClientQueryHandler");

            FormValueProcessorContext context = new FormValueProcessorContext();
            context.Key = query.Key;
            if (query.Type == SelectClientQuery.ClientType.Person)
            {
                // Active workplaces are ordered primary first, so the person's primary workplace
                // wins when one exists. First throws if the person has no active workplace.
                var wks = WorkplaceDao.GetActive(false).OrderByDescending(x => x.Primary).First(x => x.Person.Id == query.Id);
                context.Person = Dalnetix.Common.Dto.Helper.PersonExt.CreateDto(wks);
                context.Type = ProviderType.Person;
            }
            else
            {
                InstitutionDto inst = null;
                // A null detail result leaves the institution null in the context. A non-null but
                // empty result makes First throw.
                var d = InstitutionSearchService.GetInstitutionDetail(query.Id);
                if (d != null)
                    inst = d.First().Institution;
                context.Institution = inst;
                context.Type = ProviderType.Institution;
            }

            // The static factory picks the processor by the form's type id, using the injected
            // factory instance.
            var processedForm = FormValueProcessorFactory.Get(query.Form.TypeId, FormValueProcessor).ProcessValues(query.Form, context);

            SelectClientResult result = new SelectClientResult
            {
                Form = processedForm
            };


            // Parent forms are looked up by form type and by the query id, whichever kind of
            // client was chosen.
            var aps = this.EformService.GetAvailableParentForms(query.Form.TypeId, query.Id);

            result.AvailableParentForms = aps.ToList();
            log.Debug("End - SelectClientQueryHandler");

            return result;
        }
    }
}
