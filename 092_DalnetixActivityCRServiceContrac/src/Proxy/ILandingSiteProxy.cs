/*
 * Asynchronous contract for landing site token calls: share, create an action token, revoke by
 * hash, and extend. Each returns a TokenResultDto and takes an optional cancellation token.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Proxy;

public interface ILandingSiteProxy
{
    Task<TokenResultDto> ShareAndGet(TokenDto token, CancellationToken ct = default);
    Task<TokenResultDto> CreateActionToken(ActionTokenDto token, CancellationToken ct = default);
    Task<TokenResultDto> Revoke(string hash, CancellationToken ct = default);
    Task<TokenResultDto> Extend(ExtendTokenDto token, CancellationToken ct = default);
}
