/*
 * Promoted product group contract adding ListByDate for one org unit and a date.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;

namespace Dalnetix.Common.Dao.Contract
{
	public interface IPromotedProductGroupDao : IDao<PromotedProductGroup>
	{
		IList<PromotedProductGroup> ListByDate(Guid orgUnit, DateTime date);
	}
}
