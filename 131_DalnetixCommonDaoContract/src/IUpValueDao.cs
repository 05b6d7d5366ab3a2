/*
 * UpValueBase contract with Search by entry id, where activeonly defaults to false, and FindValue
 * by item, related object and date.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IUpValueDao : IDao<UpValueBase>
	{
		IList<UpValueBase> Search(Guid? entryId, bool activeonly = false);

		IList<UpValue> FindValue(Guid? itemid, Guid? relatedobject, DateTime? date);
	}
}
