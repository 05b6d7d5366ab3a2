/*
 * Produces a landing-site token result for an id, with optional sharer and recipient keys, a
 * server URL, a nullable link map and a media share type.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace Dalnetix.ActivityCR.Service;

public interface ILandingSiteService
{
    Task<TokenResultDto> GetLandingSite(Guid id, bool crc, Guid? sharedByKey, Guid? sharedWithKey, string serverUrl, bool? urlonly, Dictionary<string, string>? links, MediaShareType mediaShareType, CancellationToken cancellationToken);
}
