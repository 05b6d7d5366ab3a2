/*
 * Business object for expense diary entry type UP group records; all behaviour beyond the
 * constructors comes from the generic BaseBO.
 */
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class EDEntryTypeUPGroupBO : BaseBO<EDEntryTypeUPGroupVO, EDEntryTypeUPGroupDO>
{
    public EDEntryTypeUPGroupBO() : base()
    {
    }

    public EDEntryTypeUPGroupBO(EDEntryTypeUPGroupVO pVO) : base(pVO)
    {
    }
}
