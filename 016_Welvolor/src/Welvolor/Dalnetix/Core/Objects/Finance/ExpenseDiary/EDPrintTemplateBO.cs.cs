/*
 * Business object for expense diary print templates; all behaviour beyond the two constructors
 * comes from the generic BaseBO paired with EDPrintTemplateDO.
 */
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class EDPrintTemplateBO : BaseBO<EDPrintTemplateVO, EDPrintTemplateDO>
{
    public EDPrintTemplateBO() : base()
    {
    }

    public EDPrintTemplateBO(EDPrintTemplateVO pVO) : base(pVO)
    {
    }
}
