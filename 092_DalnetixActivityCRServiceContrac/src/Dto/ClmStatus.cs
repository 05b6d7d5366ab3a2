/*
 * Status values numbered implicitly, from INACTIVE at 0 to Rejected at 3.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public enum ClmStatus
    {
        INACTIVE, ACTIVE,
        PUBLISHED,
        Rejected
    }
}
