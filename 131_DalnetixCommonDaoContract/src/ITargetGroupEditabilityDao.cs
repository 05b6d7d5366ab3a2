/*
 * Target group editability contract with FindBy over nullable user and item ids and an optional
 * date.
 */
using System;
using Dalnetix.Common.Domain;
using System.Collections.Generic;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface ITargetGroupEditabilityDao : IDao<TargetGroupEditability>
	{
		IList<TargetGroupEditability> FindBy(Guid? userid, Guid? item, DateTime? date = null);
	}
}
