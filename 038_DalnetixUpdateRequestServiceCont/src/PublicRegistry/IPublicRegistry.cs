/*
 * Public registry contract: a web URL for an identity number, plus cancellable asynchronous
 * retrieval of its data.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.UpdateRequest.Service.Contract.PublicRegistry;

public interface IPublicRegistry
{
    string GetWebUrl(string identityNumber);

    Task<OperationResultDto<PublicRegisterDto>> GetData(
        string identityNumber,
        CancellationToken ct = default);
}
