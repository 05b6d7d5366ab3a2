/*
 * Contract returning a nullable manager Guid for a rep id; it does not extend IDao.
 */
using System;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IRepManagerRelationDao
	{
		Guid? FindManager(Guid repId);
	}
}
