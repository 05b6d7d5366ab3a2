/*
 * Note data access contract on top of IDao<Note>, adding two Find overloads keyed by extid with a
 * nullable type id and, in the second, a nullable target id.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
	public interface INoteDao : IDao<Note>
	{
		IList<Note> Find(string extid, Guid? typeid);
		IList<Note> Find(string extid, Guid? typeid, Guid? targetid);
	}
}
