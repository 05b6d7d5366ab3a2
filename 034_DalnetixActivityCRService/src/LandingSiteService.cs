/*
 * Builds a share token for a content item looked up by id, sends it to a landing-site proxy and,
 * unless only a URL was requested, records the share. The one method resolves the sharing user,
 * then an optional recipient (a person or an institution), works out a validity window, calls the
 * proxy, and registers the share using the URL the proxy returned. The four injected services are
 * set once in the constructor and only read afterwards.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.Proxy;

using Dalnetix.Security.Service.Contract;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.ActivityCR.Service
{
    public class LandingSiteService : ILandingSiteService
    {
        private IManageCLMService _manageClmService;
        private ISecurityService _securityService;
        private ILandingSiteProxy _landingSiteProxy;
        private ICLMShareService _clmShareService;
        static readonly ILogger log = Log.ForContext<LandingSiteService>();   
        public LandingSiteService(
            IManageCLMService manageClmService,
            ISecurityService securityService,
            ILandingSiteProxy landingSiteProxy,
            ICLMShareService clmShareService       
            )
        {
            _manageClmService = manageClmService;
            _securityService = securityService;
            _landingSiteProxy = landingSiteProxy;
            _clmShareService = clmShareService;
        }
        public async Task<TokenResultDto> GetLandingSite(Guid id, bool crc, Guid? sharedByKey, Guid? sharedWithKey, string serverUrl, bool? urlonly, Dictionary<string, string> links, Common.Service.Contract.Dto.MediaShareType mediaShareType, CancellationToken cancellationToken)
        {
            // The crc flag is passed straight to the lookup, and the returned item supplies the
            // token's key, name, version and manifest settings.
            var clm = _manageClmService.GetClm(id, crc);
           // Get sharing user
            var sharedBy = _securityService.GetUser(sharedByKey!.Value);
            if (sharedBy == null) // noluna PersonKey gelmiş kontrolü
            {

                // When no user matches the key, the same key is tried again as a person id.
                sharedBy = _securityService.GetUserByPersonId(sharedByKey!.Value);

            }
            Common.Service.Contract.Dto.ContactInformationDto? contact = null;
            var isInstitution = false;
            string userEmail = null;
            // The recipient is looked up only for a non-null, non-empty key, and GetRecipient sets
            // isInstitution through its out parameter.
            if (sharedWithKey != null && sharedWithKey != Guid.Empty)
            {
                contact = _manageClmService.GetRecipient(sharedWithKey!.Value, out isInstitution);


            }
            // The "unknown" placeholder stays when there is no contact or both of its emails are
            // null, and it is turned back into null before the share is registered.
            userEmail = "unknown";
            Guid userKey = Guid.Empty;               
            if (contact != null)   
            {
                if (isInstitution)
                {
                    // A work email is preferred over a home email, so a contact that has both is
                    // recorded with the work address.
                    userEmail = contact.Institution.Address.EmailWork ?? contact.Institution.Address.EmailHome ?? "unknown";
                    userKey = contact.Institution.Id;
                    
                }
                else                    
                {
                    userEmail = contact.Person.Address.EmailWork ?? contact.Person.Address.EmailHome ?? "unknown";
                    userKey = contact.Person.Id;
                }
            }           
            var validFrom = DateTime.UtcNow.Date;
            // For a URL-only request the window is a single day, because validFrom and validTo are
            // both today's UTC date. Otherwise the end date comes from the share type and the
            // item's sharing settings.
            var validTo = urlonly.GetValueOrDefault(false) ? DateTime.UtcNow.Date : _manageClmService.SetValidityTime(mediaShareType, clm.ManifestDto.SharingSettings);
            var res = await _landingSiteProxy.ShareAndGet(new TokenDto()
            {
                NativeKey = clm.Id,
                CanReShare = false,
                InnerUrl = clm.ManifestDto.Url,
                IsCompressed = clm.ManifestDto.Compressed,
                IsSingleFile = clm.ManifestDto.IsSingleFile,
                Name = clm.Name,
                Version = int.Parse(clm.Version),
                ServerUrl = serverUrl,
                SharedBy = new TokenUserDto()
                {
                    Email = sharedBy.Email,
                    NativeKey = sharedBy.Id
                },
                User = new TokenUserDto()
                {
                    Email = userEmail,
                    NativeKey = userKey
                },
                ValidFrom = validFrom,
                ValidTo = validTo,
                IsEmbedded = urlonly.GetValueOrDefault(false),
                IsEmail = mediaShareType == Common.Service.Contract.Dto.MediaShareType.DOWNLOAD_LINK_EMAIL

            }, cancellationToken).ConfigureAwait(false);
            // A null urlonly counts as false here, for IsEmbedded and when picking validTo above,
            // so a null request gets the full validity window and its share is recorded.
            if (urlonly.GetValueOrDefault(false))
                return res;
            // This is Guid.Empty when no recipient was resolved.
            var userKeyForCLMShare = userKey;
            //insert paylasim islemi, useremail null olabiliyor， önyüzden gelmemesi durumu
            var emailValue = userEmail == "unknown" ? null : userEmail;
            // The overload that takes links is used only for a non-empty dictionary. Both calls
            // pass CancellationToken.None, so once the proxy call has succeeded, the caller's
            // token cannot cancel the recording.
            if(links!= null && links.Count > 0)
            await _clmShareService.RegisterShare(userKeyForCLMShare, clm.Id, sharedBy.Id, emailValue, res.Url, validFrom, validTo, links, mediaShareType, CancellationToken.None).ConfigureAwait(false);
            else
            await _clmShareService.RegisterShare(userKeyForCLMShare, clm.Id, sharedBy.Id, emailValue, res.Url, validFrom, validTo, mediaShareType, CancellationToken.None).ConfigureAwait(false);
            // The proxy's result is returned unchanged, the same as in the URL-only branch.
            return res;
        }

        
    }
}
