/*
 * Describes one org unit with its name, numeric level and the employees working in it.
 */
using Dalnetix.Core.Dto;
using System.Collections.Generic;

namespace Dalnetix.OrgStructure.Service.Contract.Dto;

public class OrgUnitDto :
    ObjectWithExtIdDto
{
    public string Name { get; set; }

    public int Level { get; set; }

    public IList<EmployeeDto> Workers { get; set; }
}
