/*
 * Carries the inputs of a duplicate lookup: a record Id, an optional date range, a distributor Id,
 * an optional institution Id and a code string.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

public class FindDicDuplicateQuery
{
    public Guid Id { get; set; }
    public DateTime? From { get; set; }
    public DateTime? To { get; set; }
    public Guid DistributorId { get; set; }
    public Guid? InstitutionId { get; set; }
    public string Code { get; set; }
}
