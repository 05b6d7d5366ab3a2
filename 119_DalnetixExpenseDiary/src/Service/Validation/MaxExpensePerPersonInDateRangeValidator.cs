using Dalnetix.Common.Service.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.ExpenseDiary.Dao.Contract;
using Dalnetix.ExpenseDiary.Service.Contract.Dto;
using Dalnetix.ExpenseDiary.Service.Contract.ET;
using Dalnetix.ModuleSettings;
using Spring.Expressions;
using Spring.Validation;

namespace Dalnetix.ExpenseDiary.Service.Validation {
    /// <summary>
    /// The configured limit, the date range expressions and the expense type keys are set from
    /// configuration; this class holds no checking logic of its own.
    /// </summary>
    public class MaxExpensePerPersonInDateRangeValidator : BaseSimpleValidator {
        public IHibernateDaoSupportImpl HibernateDaoSupportImpl { get; set; }

        public int MaxAmount { get; set; }
        public IExpression Since { get; set; }
        public IExpression To { get; set; }
        public string ExpenseTypeKeys { get; set; }
    }
}
