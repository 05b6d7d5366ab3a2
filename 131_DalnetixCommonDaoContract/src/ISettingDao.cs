/*
 * Setting contract with GetByKey over a nullable owner, an allowed key list and an optional
 * collate string.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface ISettingDao : IDao<Setting>
	{
		IList<Setting> GetByKey(Guid? owner, IList<string> allowedKeys, string collate = null);
	}
}
