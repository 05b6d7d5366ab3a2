using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine.ET;

namespace Dalnetix.StateMachine.Dto
{

	/// <summary>
	/// Állapot-jog kapcsolat DTO
	/// </summary>
	public class StateRightDto : ObjectWithIdDto
	{
		#region Properties
		
		/// <summary>
		/// Szerepkör
		/// </summary>
		public RoleDto Role { get; set; }
		
		/// <summary>
		/// Állapot
		/// </summary>
		public StateDto State { get; set; }
		
		#endregion
	}
}
