/*
 * Data access contract for ToTemplate; FindByDate takes a required date and an optional second
 * date that defaults to null.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using TOrderDomain = Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.TOrder.Dao.Contract
{
    public interface IToTemplateDao : IDao<TOrderDomain.ToTemplate>
    {
        IList<TOrderDomain.ToTemplate> FindByDate(DateTime date, DateTime? datefrom = null);
    }
}
