/*
 * Diary lookups. GetDiariesToSetToNewStatus takes the new EdStatusTypes, a user id, an owner id
 * and a date, with allowChangeByOtherUser false by default. GetPrevDiary takes a diary id and an
 * owner id. FindDiaryForDate takes an owner and a date, with includeEditable false by default.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Dao.Contract.ET;

namespace Dalnetix.ExpenseDiary.Dao.Contract
{
    /// <summary>
    /// The type is written as Domain.ExpenseDiary because inside this namespace the bare name
    /// ExpenseDiary binds to the Dalnetix.ExpenseDiary namespace.
    /// </summary>
    public interface IExpenseDiaryDao : IDao<Domain.ExpenseDiary>
    {
        IList<Domain.ExpenseDiary> GetDiariesToSetToNewStatus(EdStatusTypes newStatus,Guid userid, Guid ownerid, DateTime date, bool allowChangeByOtherUser = false);
        Domain.ExpenseDiary GetPrevDiary(Guid diaryid,Guid ownerid);
        Domain.ExpenseDiary FindDiaryForDate(Guid ownerid, DateTime date, bool includeEditable = false);

        
    }
}
