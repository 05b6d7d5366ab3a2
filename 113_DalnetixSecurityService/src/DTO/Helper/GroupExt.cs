/*
 * Maps a Group domain entity to a GroupDto, copying only its Id and Name.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Security.Service.DTO.Helper
{
	public static class GroupExt
	{
		public static GroupDto CreateDto(this Group obj)
		{
			return new GroupDto
			{
				Id = obj.Id,
				Name = obj.Name
			};
		}
	}
}
