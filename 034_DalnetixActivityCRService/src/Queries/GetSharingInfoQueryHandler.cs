/*
 * Answers a sharing-info query for a CLM presentation by auditing the request and returning a
 * short URL for sharing it with a target. ExecuteQuery first records an audit entry with the
 * presentation and customer ids. When a published version exists, the entry also gets that
 * version's id and number. It then checks that the presentation exists and is single-file before
 * calling Hash. The static Hash repeats those checks, builds a URL from the presentation, target
 * and user ids, and exchanges it for a short one through the short-URL proxy.
 */
using System;
using System.Collections.Generic;
using PRIVONOR.Core.Query;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Queries;
using Dalnetix.ActivityCR.Service.CLM;
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Service.Contract.Proxy;
using Dalnetix.Core;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.ActivityCR.Service.Queries {
    public class GetSharingInfoQueryHandler : ISyncQueryHandler<GetSharingInfoQuery, GetSharingInfoResult> {
        private readonly ISecurityService _securityService;
        private readonly IAuditService _auditService;
        private readonly IManageCLMService _clmService;
        private readonly IPresentationActionFactory _presentationActionFactory;
        private readonly ISupportShortUrlProxy _supportShortUrlProxy;
        private readonly IClmVersionService _clmVersionService;

        public GetSharingInfoQueryHandler(ISecurityService ss, IAuditService auditService, IManageCLMService clmService, IPresentationActionFactory presentationActionFactory, ISupportShortUrlProxy supportShortUrlProxy, IClmVersionService clmVersionService) {
            _securityService = ss;
            _auditService = auditService;
            _clmService = clmService;
            _presentationActionFactory = presentationActionFactory;
            _supportShortUrlProxy = supportShortUrlProxy;
            _clmVersionService = clmVersionService;
        }

        public GetSharingInfoResult ExecuteQuery(GetSharingInfoQuery query) {
            var p = new Dictionary<string, object>();
            p.Add("PresentationId", query.PresentationId);
            p.Add("CustomerId", query.TargetId);
            // The null-conditional allows the version service to be absent, in which case
            // VersionId and Version are left out of the audit.
            var version = _clmVersionService?.GetPublished(query.PresentationId);
            if (version != null) {
                p["VersionId"] = version.Id;
                p["Version"] = version.Version;
            }
            // Falls back to the current user when the query names none; the resulting id is both
            // the audit actor and part of the shared URL.
            var userId = query.UserId ?? _securityService.CurrentUser.Id;
            _auditService.Audit("CLM", "ShareInfo", p, userId);
            var presentation = _clmService.GetClm(query.PresentationId, false);
            // The audit entry is written before this check, so a request for a missing
            // presentation is still audited.
            if (presentation == null) throw new System.IO.FileNotFoundException();
            var config = _presentationActionFactory.GetConfig(presentation.ClmPresentationId, presentation.Manifest);
            if (!config.IsSingleFile) throw new ArgumentOutOfRangeException("Only single file supported");
            return new GetSharingInfoResult {
                Url = Hash(userId, query.TargetId, query.PresentationId, query.UrlBuilder, _clmService, _supportShortUrlProxy, _presentationActionFactory)
            };
        }

        public static string Hash(Guid u, Guid targetid, Guid presid, IUrlBuilder urlBuilder, IManageCLMService clmService, ISupportShortUrlProxy supportShortUrlProxy, IPresentationActionFactory presentationActionFactory) {
            var presentation = clmService.GetClm(presid, false);
            if (presentation == null) throw new System.IO.FileNotFoundException();
            var config = presentationActionFactory.GetConfig(presentation.ClmPresentationId, presentation.Manifest);
            if (!config.IsSingleFile) throw new ArgumentOutOfRangeException("Only single file supported.");

            // The tuple order is presentation, target, user.
            var url = urlBuilder.GetUrl((presid, targetid, u));
            var hashRequest = new HashQuery { Url = url, BundleId = "default" };
            var hashResponse = supportShortUrlProxy.Hash(hashRequest);
            // On failure, the proxy's message becomes the ApplicationException text.
            if (hashResponse.IsOk) return hashResponse.Url;
            throw new ApplicationException(hashResponse.Message);
        }
    }
}
