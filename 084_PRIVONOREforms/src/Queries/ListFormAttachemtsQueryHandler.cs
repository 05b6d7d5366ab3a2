/*
 * Returns the attachments of one form: the query's form id goes to the eform service, and the list
 * it returns becomes the result's items unchanged.
 */
using PRIVONOR.Eforms.Contract.Queries;
using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Statemachine;
using Dalnetix.Common.Service.Contract;
using Serilog;
using Spring.Transaction.Interceptor;

namespace PRIVONOR.Eforms.Queries
{
    public class ListFormAttachemtsQueryHandler : ISyncQueryHandler<ListFormAttachmentsQuery, ListFormAttachmentsResult>
    {
        private static readonly ILogger log = Log.ForContext<ListFormAttachemtsQueryHandler>();

        protected IEformService EFormService { get; set; }
        protected MachineHelper MachineHelper { get; set; }
        public ListFormAttachemtsQueryHandler(IEformService eformService, MachineHelper machineHelper)
        {
            EFormService = eformService;
            MachineHelper = machineHelper;
        }

        [Transaction]
        public ListFormAttachmentsResult ExecuteQuery(ListFormAttachmentsQuery query)
        {
            log.Debug($"Start - {nameof(ListFormAttachemtsQueryHandler)}");
            // The list is passed on as returned, with no filtering or null check in this handler.
            var x = EFormService.FindAttachments(query.FormId, null, false);
            var res = new ListFormAttachmentsResult
            {
                Items = x
            };

            log.Debug($"End - {nameof(ListFormAttachemtsQueryHandler)}");
            return res;
        }
    }
}
