using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Dto.Helper
{
	/// <summary>
	/// Maps DramerexType records to transfer objects, either the full type or only its ordered key and
	/// name.
	/// </summary>
	public static class DramerexTypeExt
	{
		public static DramerexTypeDto CreateDto(this Dalnetix.Common.Domain.DramerexType obj)
		{
			return new DramerexTypeDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// OrderedKeyNameDto
				Key = obj.Key,
				Name = obj.Name,
				Sorder = obj.Sorder,
			};
		}

		public static OrderedKeyNameDto CreateBaseDto(this Dalnetix.Common.Domain.DramerexType obj)
		{

			return new OrderedKeyNameDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// OrderedKeyNameDto
				Key = obj.Key,
				Name = obj.Name,
				Sorder = obj.Sorder,
			};
		}
	}
}
