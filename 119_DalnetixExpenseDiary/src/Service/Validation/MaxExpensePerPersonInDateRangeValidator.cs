/*
 * Rejects an expense entry when, for any of its target persons, the amounts on other active
 * entries of matching types within the window plus this entry's amount exceed MaxAmount. Entries
 * without a type or targets, of an unlisted type, or dated outside the window pass without any
 * query. One query runs per distinct target.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Dao.Contract.Domain;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.ModuleSettings;
using Spring.Expressions;
using Spring.Validation;

namespace Dalnetix.ExpenseDiary.Service.Validation {
    /// <summary>
    /// Caps the expenses of the given types (ExpenseTypeKeys, separated by ',' or ';'; none means
    /// every type) per target person over a configurable date range. Missing Since or To bounds
    /// are treated as open-ended.
    /// </summary>
    public class MaxExpensePerPersonInDateRangeValidator : BaseSimpleValidator {
        public IHibernateDaoSupportImpl HibernateDaoSupportImpl { get; set; }

        public int MaxAmount { get; set; }
        public IExpression Since { get; set; }
        public IExpression To { get; set; }
        public string ExpenseTypeKeys { get; set; }

        protected override bool Validate(object objectToValidate) {
            var entry = objectToValidate as EdEntryDto;
            if (entry == null || entry.Type == null || entry.Targets == null || !entry.Targets.Any())
                return true;

            // For example, "A; B,," gives A and B; null or blank gives an empty list, which
            // matches every type.
            var keys = (ExpenseTypeKeys ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
            if (keys.Any() && !keys.Contains(entry.Type.Key))
                return true;

            // Since and To are evaluated against the entry itself and must yield a DateTime or the
            // cast throws; without Since, the lower bound is a fixed early date.
            DateTime since = Since == null ? new DateTime(1970, 1, 1) : (DateTime)Since.GetValue(objectToValidate);
            DateTime to = To == null ? DateTime.MaxValue : (DateTime)To.GetValue(objectToValidate);
            if (entry.Date < since || entry.Date > to)
                return true;

            // The entry being edited is excluded by id so it is not counted twice.
            foreach (var targetId in entry.Targets.Select(x => x.TargetId).Distinct()) {
                // Only active parent entries are read, and filtering by type happens in memory
                // after ToList.
                var stored = HibernateDaoSupportImpl.GetActive<EdEntryTarget>()
                    .Where(x => x.Target == targetId && x.EdEntry.Id != entry.Id && x.EdEntry.Flag == Core.Domain.ObjectState.Active
                        && x.EdEntry.Date >= since && x.EdEntry.Date <= to)
                    .Select(x => new { x.EdEntry.EdEntryType.Key, x.EdEntry.Amount })
                    .ToList();
                // Null amounts count as 0. With MaxAmount 100, stored amounts of 60 and 30 plus a
                // new 15 give 105 and fail, while a total of exactly 100 passes.
                var total = stored.Where(x => !keys.Any() || keys.Contains(x.Key)).Sum(x => x.Amount.GetValueOrDefault())
                    + entry.Amount.GetValueOrDefault();
                if (total > MaxAmount)
                    return false;
            }
            return true;
        }
    }
}
