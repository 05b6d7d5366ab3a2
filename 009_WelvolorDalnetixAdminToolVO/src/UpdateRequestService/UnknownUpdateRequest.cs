/*
 * Concrete request with no extra data; UpdateRequest.Create uses it to carry the shared request
 * fields.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
    public class UnknownUpdateRequest: UpdateRequest
    {
        public UnknownUpdateRequest()
        { }
    }
}
