/*
 * Product group specialization contract adding FindBySpecialization, which lists records for one
 * specialization id.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IProductGroupSpecializationDao : IDao<ProductGroupSpecialization>
	{
		IList<ProductGroupSpecialization> FindBySpecialization(Guid specid);
	}
}
