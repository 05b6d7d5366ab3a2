/*
 * Holds one payment due date VO and offers a static list of all payment due dates from the
 * PaymentDueDateDO singleton.
 */
using System.Collections;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class PaymentDueDateBO : IBusinessObject
{
    // PaymentDueDate as VO
    private PaymentDueDateVO _vo = new();

    public PaymentDueDateBO()
    {
    }

    public PaymentDueDateBO(PaymentDueDateVO pVO)
    {
        // A null argument falls back to an empty VO.
        _vo = pVO ?? new PaymentDueDateVO();
    }

    public PaymentDueDateVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    /// <summary>
    /// Returns the untyped ArrayList as the data object gives it, so callers must cast the items
    /// themselves.
    /// </summary>
    public static ArrayList list()
    {
        return PaymentDueDateDO.Instance.list();
    }
}
