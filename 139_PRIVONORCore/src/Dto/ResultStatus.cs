/*
 * Lists result states; Unknown comes first, so it is the default value 0.
 */
namespace PRIVONOR.Core.Dto;

public enum ResultStatus
{
    Unknown,
    Ok,
    Fail,
    Warning
}
