/*
 * Records shares of CLM presentations with a person or institution, tracks visits to the shared
 * links and keeps the share lifetime in step with an external landing site. RegisterShare resolves
 * the recipient through IManageCLMService and either updates the existing share with the same
 * identity or creates a new one. Its list overloads then attach extra URLs as visited-link rows.
 * Visits arrive either by URL or by sharer, recipient, file and landing-site type, and both paths
 * end in counter and timestamp updates saved through the DAOs. ExtendShare and DisableShare first
 * save the new ValidTo and only then call the landing site, whose error turns into an exception.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Proxy;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Settings;
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.ActivityCR.Service
{
    public class CLMShareService: ICLMShareService
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<CLMShareService>();

        /// <summary>
        /// Path segments of the landing-site URLs of CLM presentations. The segment
        /// directly following the matched one is the hash of the share token.
        /// </summary>
        private static readonly string[] LandingSiteHashPrefixes = new[] { "springplayer", "pdfplayer", "unzipped" };

        /// <summary>
        /// Persists the CLMShare rows; visitedLinkDao holds the extra per-share URLs that
        /// RegisterShare attaches and ClmLinkVisited counts.
        /// </summary>
        private ICLMShareDao shareDao;
        private ICLMVisitedLinkDao visitedLinkDao;
        private IManageCLMService manageClmService;
        
        public CLMShareService(ICLMShareDao clmShareDao, ICLMVisitedLinkDao clmVisitedLinkDao,
            IManageCLMService manageClmService)
        {
            shareDao = clmShareDao;
            visitedLinkDao = clmVisitedLinkDao;
            this.manageClmService = manageClmService;
        }


        /// <summary>
        /// Creates or updates the share for one sharer, recipient, presentation and share type, and
        /// returns the saved entity. On a re-share only Url, ValidTo and a non-empty email change;
        /// validFrom keeps the value from the first registration, and ValidTo is overwritten even
        /// with null.
        /// </summary>
        public async Task<CLMShare> RegisterShare(Guid guid, Guid presentationId, Guid currentUser, string selectedEmail, string url, DateTime? validFrom, DateTime? validTo, MediaShareType mediaShareType, CancellationToken cancellationToken)
        {
            // At most one of personId and institutionId is set, chosen by the isInstitution flag
            // returned with the recipient; a null recipient leaves both null.
            var recipient = manageClmService.GetRecipient(guid, out bool isInstitution);
            var personId = isInstitution ? null : recipient?.Person?.Id;
            var institutionId = isInstitution ? recipient?.Institution?.Id : null;
            
            // The share is still saved with both recipient keys null; only this warning marks it.
            if (personId == null && institutionId == null)
            {
                Log.Warning(
                    "CLM share of presentation {PresentationId} by user {UserId}: recipient {RecipientKey} did not resolve to a person or an institution, storing the share without a recipient.",
                    presentationId, currentUser, guid);
            }

            // Without an explicit address the recipient's work email is used, then the home email,
            // taken from the institution's or the person's address by the same flag; the value may
            // stay null.
            if (string.IsNullOrEmpty(selectedEmail))
            {
                var contact = isInstitution
                    ? recipient?.Institution?.Address
                    : recipient?.Person?.Address;
                selectedEmail = contact?.EmailWork ?? contact?.EmailHome;
            }


            // The identity is the tuple of sharer, person, institution, presentation and share
            // type, so sharing the same presentation again updates the existing row instead of
            // adding a second one.
            var mediaShare = shareDao.FindByIdentity(currentUser, personId, institutionId, presentationId, MediaShareTypes.ToGuid(mediaShareType));
            if (mediaShare != null)
            {
                // Ordinal comparison, so a URL that differs only in case counts as new and is
                // logged and replaced.
                if (!string.Equals(mediaShare.Url, url, StringComparison.Ordinal))
                {
                    Log.Information(
                        "CLM re-share {ShareId}: link {Url} replaced by {NewUrl}.",
                        mediaShare.Id,
                        mediaShare.Url,
                        url);
                    mediaShare.Url = url;
                }
                mediaShare.ValidTo = validTo;
                // An empty email keeps the address stored by the earlier share.
                if (!string.IsNullOrEmpty(selectedEmail))
                {
                    mediaShare.Email = selectedEmail;
                }

                return await shareDao.SaveAsync(mediaShare, cancellationToken).ConfigureAwait(false);
            }

            mediaShare = new CLMShare
            {
                PresentationId = presentationId,
                UserId = currentUser,
                InstitutionId = institutionId,
                PersonId = personId,
                Email = selectedEmail,
                Url = url,
                ValidFrom = validFrom,
                ValidTo = validTo,
                MediaShareTypeId = MediaShareTypes.ToGuid(mediaShareType),
            };

            return await shareDao.SaveAsync(mediaShare, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Registers the share, then stores each URL in urls that is not yet a visited link of that
        /// share, so a repeated call with the same list adds no rows for URLs already linked. For
        /// example, with stored links a and b and urls a and c, only c is saved.
        /// </summary>
        public async Task<CLMShare> RegisterShare(Guid guid, Guid presentationId, Guid currentUser, string selectedEmail, string url, DateTime? validFrom, DateTime? validTo,
            List<string> urls, MediaShareType mediaShareType, CancellationToken cancellationToken)
        {
            var cmlShareRes = await RegisterShare(guid, presentationId, currentUser, selectedEmail, url, validFrom, validTo, mediaShareType, cancellationToken).ConfigureAwait(false);
            var registered = cmlShareRes.VisitedLinks.Select(l => l.Url).ToHashSet(StringComparer.Ordinal);
            foreach (var textUrl in urls.Where(u => !registered.Contains(u)))
            {
                await visitedLinkDao.SaveAsync(new CLMVisitedLink() { Url = textUrl, ShareId = cmlShareRes.Id }, cancellationToken).ConfigureAwait(false);
            }
            
            return cmlShareRes;
        }
        
        /// <summary>
        /// Only the dictionary values are passed on as URLs; the keys are ignored.
        /// </summary>
        public Task<CLMShare> RegisterShare(Guid guid, Guid presentationId, Guid currentUser, string selectedEmail, string url, DateTime? validFrom, DateTime? validTo,
            Dictionary<string, string> urls, MediaShareType mediaShareType, CancellationToken cancellationToken)
        {
            return RegisterShare(guid, presentationId, currentUser, selectedEmail, url, validFrom, validTo, urls.Values.ToList(), mediaShareType, cancellationToken);
        }
        
        
        /// <summary>
        /// Set main CLM link or specific url as visited
        /// </summary>
        public async Task<bool> ClmLinkVisited(string url, CancellationToken cancellationToken)
        {
            // The main share URL is tried first, so a URL stored both as a share link and as a
            // visited link is counted only on the share.
            var mainLink = shareDao.FindByMainLink(url);
            if (mainLink != null)
            {
                return await SetLinkVisited(mainLink, cancellationToken).ConfigureAwait(false);
            }

            var clmLink = visitedLinkDao.FindByUrl(url);
            if (clmLink != null)
            {
                // The first visit sets both timestamps to the same UTC instant; later visits only
                // move LastVisit forward, while VisitCount rises on every call.
                var now = DateTime.Now.ToUniversalTime();
                if (clmLink.FirstVisit == null)
                {
                    clmLink.FirstVisit = now;
                    clmLink.LastVisit = now;
                }
                else if (clmLink.LastVisit < now)
                {
                    clmLink.LastVisit = now;
                }

                clmLink.VisitCount++;
                await visitedLinkDao.SaveAsync(clmLink, cancellationToken).ConfigureAwait(false);
                return true;
            }

            // False tells the caller that the URL belongs to no known share or visited link.
            return false;
        }


        public async Task<bool> ClmLinkVisited(Guid sharedBy, string shareTo, string sharedFile, bool isInstitution, string landingSiteShareType, CancellationToken cancellationToken)
        {
            // Maps the landing-site type name to the share types to search: Link to the clip type,
            // Email to the email type, and any other or null value to both. Embedded maps to none,
            // which ends the call with false.
            IList<Guid> mediaShareTypes = landingSiteShareType switch
            {
                "Link" => new List<Guid>() { MediaShareTypes.ToGuid(MediaShareType.DOWNLOAD_LINK_CLIP) },
                "Email" => new List<Guid>() { MediaShareTypes.ToGuid(MediaShareType.DOWNLOAD_LINK_EMAIL) },
                "Embedded" => null,
                _ => new List<Guid>() { MediaShareTypes.ToGuid(MediaShareType.DOWNLOAD_LINK_CLIP), MediaShareTypes.ToGuid(MediaShareType.DOWNLOAD_LINK_EMAIL) },
            };

            if (mediaShareTypes is null)
            {
                return false;
            }
            
            // Guid.Parse throws FormatException when shareTo or sharedFile is not a GUID string,
            // so a malformed request fails instead of returning false.
            var clmShare = shareDao.FindByAll(sharedBy, Guid.Parse(shareTo), Guid.Parse(sharedFile),
                isInstitution, mediaShareTypes);
            if (clmShare == null)
            {
                return false;
            }

            return await SetLinkVisited(clmShare, cancellationToken).ConfigureAwait(false);
        }
        

        public async Task<PagedDataDto<ClmShareDto>> ListBy(PagingInfoDto pid, SortingInfoDto si, Guid? sharedById = null, Guid? sharedToId = null,
            Guid? presentationId = null, bool activeOnly = true, CancellationToken ct = default)
        {
            // The extra false argument is fixed here and is not exposed to callers.
            return await shareDao.ListBy(pid, si, sharedById, sharedToId, presentationId, activeOnly,false, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Extend CLM share validTo and tell the landing site of the new expiry.
        /// </summary>
        public async Task<bool> ExtendShare(Guid shareId, CancellationToken cancellationToken)
        {
            // The new ValidTo is saved before the landing site is told, so a failed landing-site
            // call leaves the extended date stored while the method throws.
            var share = await shareDao.FindAsync(shareId, false, cancellationToken).ConfigureAwait(false);
            if (share == null)
            {
                return false;
            }
            // The new expiry comes from IManageCLMService, based on the share type and
            // presentation, not on the old ValidTo.
            share.ValidTo = manageClmService.SetValidityTime(share.MediaShareTypeId, share.PresentationId);
            await shareDao.SaveAsync(share, cancellationToken).ConfigureAwait(false);

            await PropagateToLandingSite(share, "Extend",
                (proxy, hash) => proxy.Extend(new ExtendTokenDto() { Hash = hash, ValidTo = share.ValidTo }, cancellationToken)).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Disable ClM Share
        /// Set validTo to yesterday
        /// </summary>
        public async Task<bool> DisableShare(Guid shareId, CancellationToken cancellationToken)
        {
            var share = await shareDao.FindAsync(shareId, false, cancellationToken).ConfigureAwait(false);
            if (share == null)
            {
                return false;
            }

            // A ValidTo one day in the past makes the share expired at once in UTC terms.
            share.ValidTo = DateTime.UtcNow.AddDays(-1);
            await shareDao.SaveAsync(share, cancellationToken).ConfigureAwait(false);

            await PropagateToLandingSite(share, "Revoke",
                (proxy, hash) => proxy.Revoke(hash, cancellationToken)).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Tells the landing site of the action that has just been done with the share token. The hash
        /// of the token is the path segment of the landing-site URL following the well known
        /// SpringPlayer, PDFPlayer or unzipped site. A failed call makes the share action fail too.
        /// </summary>
        private static async Task PropagateToLandingSite(CLMShare share, string action, Func<ILandingSiteProxy, string, Task<TokenResultDto>> call)
        {
            // Only the clip and email download-link types have a landing-site token; any other or
            // unknown type returns without a call.
            if (!MediaShareTypes.TryGetId(share.MediaShareTypeId, out var shareType) ||
                (shareType != MediaShareType.DOWNLOAD_LINK_CLIP && shareType != MediaShareType.DOWNLOAD_LINK_EMAIL))
            {
                return;
            }

            // A missing hash is logged and skipped rather than thrown, so the local change still
            // counts as successful.
            var hash = GetLandingSiteHash(share.Url);
            if (hash == null)
            {
                Log.Warning("Landing site {Action} skipped for share {ShareId}: no hash in URL {Url}.", action, share.Id, share.Url);
                return;
            }

            // The proxy is resolved by name from the service locator on each call instead of being
            // injected.
            var proxy = Dalnetix.Core.ServiceLocator.Locator.Get<ILandingSiteProxy>("LandingSiteProxy");
            var result = await call(proxy, hash).ConfigureAwait(false);
            // A null result or an empty Error counts as success. Any error text is logged and
            // rethrown as ApplicationException to the caller of ExtendShare or DisableShare.
            if (!string.IsNullOrEmpty(result?.Error))
            {
                Log.Error("Landing site {Action} for share {ShareId} (hash {Hash}) failed: {Error}", action, share.Id, hash, result.Error);
                throw new ApplicationException($"Landing site {action} for share {share.Id} failed: {result.Error}");
            }
        }

        /// <summary>
        /// The hash of the share token, extracted from the landing-site URL of the CLM presentation:
        /// the path segment following the well known site segment.
        /// </summary>
        private static string GetLandingSiteHash(string url)
        {
            // A relative or unparsable URL gives no hash.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return null;
            }

            // For the path /app/pdfplayer/abc123/index.html the segments are app, pdfplayer,
            // abc123 and index.html, so the loop matches pdfplayer case-insensitively and returns
            // abc123. The loop stops one short of the end, so a site segment with nothing after it
            // yields null, and the first match wins.
            var segments = uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < segments.Length - 1; i++)
            {
                if (LandingSiteHashPrefixes.Contains(segments[i], StringComparer.OrdinalIgnoreCase))
                {
                    return segments[i + 1];
                }
            }

            return null;
        }

        /// <summary>
        /// Used by both ClmLinkVisited overloads: records a visit on the share itself with the same
        /// timestamp rules as for visited links, saves it and always returns true.
        /// </summary>
        private async Task<bool> SetLinkVisited(CLMShare clmShare, CancellationToken cancellationToken)
        {
            var now = DateTime.Now.ToUniversalTime();
            if (clmShare.FirstVisitDate == null)
            {
                clmShare.FirstVisitDate = now;
                clmShare.LastVisitDate = now;
            }
            else if (clmShare.LastVisitDate < now)
            {
                clmShare.LastVisitDate = now;
            }

            clmShare.VisitCount++;
            await shareDao.SaveAsync(clmShare, cancellationToken).ConfigureAwait(false);
            return true;
        }
    }
}
