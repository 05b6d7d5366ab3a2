/*
 * Street contract adding GetStreets for one city id.
 */
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using System;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IStreetDao : IDao<Street>
	{
		IList<Street> GetStreets(Guid cityId);
	}
}
