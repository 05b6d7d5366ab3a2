/*
 * Person to org unit association contract with lookups by org unit, user or person, plus
 * AddPersonToOrgStructure.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IPersonOrgUnitDao : IDao<PersonOrgUnit>
	{
		IList<PersonOrgUnit> GetPersonOUAssociationsByOrgUnit(Guid orgunitid);
		IList<PersonOrgUnit> GetPersonOUAssociationsForUser(Guid userid, DateTime? date = null, bool activeonly = false);
		/// <summary>
		/// Unlike GetPersonOUAssociationsForUser, activeonly here defaults to true, so
		/// GetPersonOUAssociations(id) passes true.
		/// </summary>
		IList<PersonOrgUnit> GetPersonOUAssociations(Guid personid, DateTime? date = null, bool activeonly = true);
		void AddPersonToOrgStructure(Guid personId, Guid orgUnitId, bool hideinwin = false);
	}
}
