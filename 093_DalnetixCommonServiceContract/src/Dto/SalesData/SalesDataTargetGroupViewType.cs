/*
 * Target group view kinds; values jump from 2 to 302 and 303, so they are not contiguous.
 */
namespace Dalnetix.Common.Service.Contract.Dto.SalesData;

public enum SalesDataTargetGroupViewType
{
    None=0,
    View=1,
    Filter=2,
    Institutions=302,
    Firms=303
}
