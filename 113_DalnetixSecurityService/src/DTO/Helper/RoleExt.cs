/*
 * Builds a RoleDto from either of two role sources: a RoleDetail, which already carries flat key
 * strings, or a RoleDefinition, whose keys are read from related objects.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Security.Service.DTO.Helper
{
	public static class RoleExt
	{
		public static RoleDto CreateDto(this RoleDetail obj)
		{
			return new RoleDto
			{
				Id = obj.Id,
				Name = obj.Name,
				Key = obj.DefinitionName,
				ActionKey = obj.ActionKey,
				ApplicationKey = obj.ApplicationKey,
				SectionKey = obj.SectionKey
			};
		}

		/// <summary>
		/// Key is left unset in this overload, and Action, Application and Section must all be
		/// non-null or these reads throw.
		/// </summary>
		public static RoleDto CreateDto(this RoleDefinition obj)
		{
			return new RoleDto
			{
				Id = obj.Id,
				Name = obj.Name,
                ActionKey = obj.Action.Key,
                ApplicationKey = obj.Application.Key,
                SectionKey = obj.Section.Key
			};
		}
	}
}
