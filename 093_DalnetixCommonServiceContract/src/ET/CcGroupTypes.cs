/*
 * Enumeration table of cost-center groups keyed by CcGroupDto.Key, with helpers that filter groups
 * by their No field.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Service.Contract.ET;

public class CcGroupTypes :  ObjectWithIdEnumerationTable<CcGroupTypes, CcGroupDto>
{
    public static readonly string PersonalCostCenterKey = "PERNS01";
    public static readonly string ProductCostCenterKey = "LEK01";
    public static readonly string BrandCostCenterKey = "PRODUCTGROUPCC";

    /// <summary>
    /// Each access filters the whole table against a literal equal to PersonalCostCenterKey and
    /// builds a new list.
    /// </summary>
    public static IList<CcGroupDto> PersonalCostCenter => ET.Where(x => x.No == "PERNS01").ToList();
    public static IList<CcGroupDto> ProductCostCenter => ET.Where(x => x.No == "LEK01").ToList();

    protected override string GetMemberKey(CcGroupDto enumerationMember) => enumerationMember.Key;
}
