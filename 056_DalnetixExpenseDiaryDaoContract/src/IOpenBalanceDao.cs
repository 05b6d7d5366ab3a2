/*
 * Data access for OpenBalance, adding SearchBalance, which returns a single OpenBalance for a
 * diary id.
 */
using System;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    public interface IOpenBalanceDao : IDao<OpenBalance>
    {
        OpenBalance SearchBalance(Guid diaryid);
    }
}
