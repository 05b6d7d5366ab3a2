/*
 * Serves a synchronous query for a form attachment by delegating to the e-form service and copying
 * the attachment's Id, Data and Name into a new result object.
 */
using PRIVONOR.Eforms.Contract.Queries;
using PRIVONOR.Core.Query;
using PRIVONOR.Eforms.Contract.Dto;

namespace PRIVONOR.Eforms.Queries
{
    public class GetAttachmentQueryHandler : ISyncQueryHandler<GetAttachmentQuery, GetAttachmentResult>
    {
        private static readonly Serilog.ILogger log = Serilog.Log.ForContext<GetAttachmentQueryHandler>();

        private readonly IEformService _eFormService;

        public GetAttachmentQueryHandler(IEformService eformService)
        {
            _eFormService = eformService;
        }

        /// <summary>
        /// ExecuteQuery is virtual so that a proxy-based interceptor can wrap it in the transaction
        /// declared by the attribute.
        /// </summary>
        [Spring.Transaction.Interceptor.Transaction]
        public virtual GetAttachmentResult ExecuteQuery(GetAttachmentQuery query)
        {
            log.Debug("Start - GetAttachmentQueryHandler");

            // If the service returns null, the property reads below throw a
            // NullReferenceException.
            var attachment = _eFormService.GetFormAttachment(query.Id);

            var result = new GetAttachmentResult
            {
                Id = attachment.Id,
                Data = attachment.Data,
                Name = attachment.Name
            };

            log.Debug("End - GetAttachmentQueryHandler");
            return result;
        }
    }
}
