/*
 * Extension methods copy a domain org unit or person into a service DTO, field by field; the two
 * mappings are independent and share no state.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.OrgStructure.Service.Contract.Dto;

namespace Dalnetix.OrgStructure.Service.Dto.Helper;

public static class EmpExt
{
	public static OrgUnitDto CreateDto(this OrgUnit obj) =>
		new()
			{
				Id = obj.Id,
				Name = obj.Name,
				Idno1 = obj.Idno1,
				Idno2 = obj.Idno2,
				Idno3 = obj.Idno3
			};

	/// <summary>
	/// Every field is copied as is, except the person type, which is looked up in
	/// PersonBaseTypes.ET by its Id.
	/// </summary>
	public static EmployeeDto CreateEmpDto(this Person obj) =>
		new EmployeeDto
			{
				Id = obj.Id,
				FirstName = obj.FirstName,
				Gender = obj.Gender,
				LastName = obj.LastName,
				MiddleName = obj.MiddleName,
				PersonType = PersonBaseTypes.ET[obj.PersonType.Id],
				PrintName = obj.PrintName,
				SortName = obj.SortName,
				Title1 = obj.Title1,
				Title2 = obj.Title2
			};
}
