/*
 * Holds one expense diary field VO and lists fields by key through the EDFieldDO singleton,
 * falling back to a fixed default key when none is given.
 */
using welvolor.dalnetix.Core.Objects.StaticLists;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Objects.Finance.ExpenseDiary;

public class EDFieldBO : IBusinessObject
{
    // EDField as VO
    private EDFieldVO _vo = new();

    public EDFieldBO()
    {
    }

    public EDFieldBO(EDFieldVO pVO)
    {
        // A null argument is replaced by an empty VO.
        _vo = pVO ?? new EDFieldVO();
    }

    public static string DefaultKey => "ED_ACTTYPE_PL";

    public EDFieldVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    public static List<EDFieldVO> listByKey(string pKey)
    {
        return EDFieldDO.Instance.ListByKey(pKey);
    }

    /// <summary>
    /// Gives the same result as passing DefaultKey; callers that need another key must use the
    /// overload above.
    /// </summary>
    public static List<EDFieldVO> listByKey()
    {
        return listByKey(DefaultKey);
    }
}
