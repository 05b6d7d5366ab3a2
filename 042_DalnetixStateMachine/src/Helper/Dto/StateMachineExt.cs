/*
 * Copies StateRight and Role entities into their DTOs.
 */
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine.Domain;
using Dalnetix.StateMachine.Dto;

namespace Dalnetix.StateMachine.Helper.Dto
{
	/// <summary>
	/// Osztálybővítmény
	/// </summary>
	public static class StateMachineExt
	{

		/// <summary>
		/// Entity -&gt; Dto másolás
		/// </summary>
		/// <param name="entry">forrás</param>
		/// <returns>cél Dto</returns>
		public static StateRightDto CreateDto(this StateRight entry)
		{
			// A null Role or State gives a null DTO member instead of throwing. The state's Guid
			// is stored in StateDto.Id in its string form.
			return new StateRightDto
			{
				Id = entry.Id,
				Role = entry.Role == null ? null : new RoleDto
				{
					Id = entry.Role.Id,
					Name = entry.Role.Name
				},
				State = entry.State == null ? null : new StateDto
				{
					Id = entry.State.Id.ToString(),
					Name = entry.State.Name
				}
			};
		}

	    /// <summary>
	    /// Entity -&gt; Dto másolás
	    /// </summary>
	    /// <param name="entry">forrás</param>
	    /// <returns>cél Dto</returns>
	    public static RoleDto CreateDto(this  Dalnetix.Common.Domain.Role entry)
	    {
	        // This copy has no null checks. The entry, its RoleDefinition, and that definition's
	        // Application, Section and Action must all be loaded, or a NullReferenceException
	        // follows.
	        return  new RoleDto
	        {
	            Id=entry.Id, 
                Name = entry.Name,
                Key = entry.Description,
		        ApplicationKey = entry.RoleDefinition.Application.Key,
                SectionKey = entry.RoleDefinition.Section.Key,
                ActionKey = entry.RoleDefinition.Action.Key

	        };
	    }

	
	}
}
