/*
 * Declares the expense diary operations. These are a paged and sorted entry search by filter, and
 * period search, lookup and recent-period listing. It also covers reading, saving and deleting
 * single entries, UP item groups per user, and a period check for an owner, user and date. Omitted
 * optional arguments fall back to the defaults shown, such as five recent periods.
 */
using Dalnetix.Core.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.ExpenseDiary.Service.Contract
{
    public interface IManageExpenseDiaryService
    {
		PagedDataDto<EdEntryDto> SearchEntry(ExpenseDiarySearchFilterDto filter, PagingInfoDto pi, SortingInfoDto si);
		IList<EdPeriodDto> SearchPeriod(Guid? userid = null, DateTime? date = null, bool actualonly = true);
		EdPeriodDto FindPeriod(Guid? userId = null, DateTime? date = null, Guid? periodId = null);
		IList<EdPeriodDto> SearchRecentPeriods(Guid? userid = null, DateTime? date = null, int count = 5);
		EdEntryDto GetEntry(Guid id);
        OperationResultDto SaveEntry(EdEntryDto eddto, bool? force = false);
        bool DeleteEntry(Guid entryid);
		IList<EdEntryTypeDescUpGroupDto> SearchEntryTypeDescUpItems(Guid? userid);
        OperationResultDto CheckPeriod(Guid? ownerid, Guid? userid, DateTime? date);

    }
}
