/*
 * Accepts an expense entry only if its diary exists and is writable. A reopened diary always
 * accepts. An open one accepts when today, as a UTC date, is on or after its period start and
 * either not past its close date or covered by a reopen. IsDiaryValid is public and static, so it
 * can be called with a diary alone.
 */
using Dalnetix.Core;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Serilog;
using Spring.Validation;

namespace Dalnetix.ExpenseDiary.Service.Validation {
    public class OpenDiaryValidator : BaseSimpleValidator {
        private static readonly ILogger Log = Serilog.Log.ForContext<OpenDiaryValidator>();
        
        private readonly IExpenseDiaryDao _expenseDiaryDao = Locator.Get<IExpenseDiaryDao>("ExpenseDiaryDao");

        public ISecurityService SecurityService { get; set; }
        public IEdPeriodDao EdPeriodDao { get; set; }

        protected override bool Validate(object objectToValidate) {
            if (objectToValidate is not EdEntryDto entryDto)
                return true;

            // An empty diary id is logged and rejected without a lookup.
            if (entryDto.DiaryId == Guid.Empty) {
                Log.Warning("DiaryId is empty");
                return false;
            }

            var data = _expenseDiaryDao.Find(entryDto.DiaryId, false);
            return IsDiaryValid(data);
        }

        public static bool IsDiaryValid(Dao.Contract.Domain.ExpenseDiary diary) {
            if (diary == null)
                return false;

            switch (diary.Status) {
                case Dao.Contract.ET.EdStatusTypes.Reopened:
                    return true;
                case Dao.Contract.ET.EdStatusTypes.Open:

                    var dt = DateTime.Today.ToUtcDate();
                    // Before the period start the diary is closed, even if reopen ranges exist.
                    if (dt >= diary.Period.DateStart) {
                        if (diary.Period.DateClose is { } closedate && dt <= closedate)
                            return true;

                        // Past the close date, or with no close date, only a reopen reaching today
                        // or later allows the entry; a null reopen list yields false.
                        return diary.DiaryReopens?.Any(x => x.ReopenedTo >= dt) ?? false;
                    }

                    return false;

                default:
                    return false;
            }
        }
    }
}
