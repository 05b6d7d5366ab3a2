/*
 * Declares an empty type that is visible only within this assembly.
 */
namespace Dalnetix.Social.Service.Contract.Dto
{
    internal class RequestDto
    {
    }
}
