/*
 * Maps cost centers and cost center groups to transfer objects. A cost center's group is flattened
 * into Id, name and number fields rather than nested.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;

namespace Dalnetix.Common.Dto.Helper
{
	public static class CostCenterExt
	{
		/// <summary>
		/// CcGroup is dereferenced three times, so every cost center passed in must have a group.
		/// </summary>
		public static CostCenterDto CreateDto(this Dalnetix.Common.Domain.CostCenter obj)
		{
			return new CostCenterDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// CostCenterDto
				Name = obj.Name,
				No = obj.No,
				CcGroupId = obj.CcGroup.Id,
				CcGroupName = obj.CcGroup.Name,
				CcGroupNo = obj.CcGroup.No,
			};
		}

		public static CcGroupDto CreateDto(this Dalnetix.Common.Domain.CcGroup obj)
		{
			return new CcGroupDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// OrderedKeyNameDto
				Name = obj.Name,
				No = obj.No,
				Idno1 = obj.Idno1,
				Idno2 = obj.Idno2,
				Idno3 = obj.Idno3,
				// CcGroupDto
				CompCode = obj.CompCode,
				Corporate = obj.Corporate,
			};
		}
	}
}
