/*
 * Supplies every role definition as a RoleDto for an enumeration table, reading from
 * RoleDefinitionDao on each GetData call.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using Dalnetix.EnumerationTables;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Security.Service.DTO.Helper;
using System.Collections.Generic;
using System.Linq;

namespace Dalnetix.Security.Service.ET
{
	public class RolesDataAdapter : IEnumerationDataAdapter<RoleDto>
	{
		#region IoC

		public IDao<RoleDefinition> RoleDefinitionDao { get; set; }

		#endregion

		#region IEnumerationDataAdapter<RoleDto> Members

		public IEnumerable<RoleDto> GetData()
		{
			// ToList runs the query and mapping immediately, not later when the caller enumerates.
			return RoleDefinitionDao.List(true).Select(x => x.CreateDto()).ToList();
		}

		#endregion
	}
}
