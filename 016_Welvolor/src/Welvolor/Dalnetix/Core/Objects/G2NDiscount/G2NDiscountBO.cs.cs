/*
 * Holds one G2N discount VO together with four request flags that callers set; the class does no
 * data access itself.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.G2NDiscount;

namespace welvolor.dalnetix.Core.Objects.G2NDiscount;

public class G2NDiscountBO : IBusinessObject
{
    // G2NDiscount as VO
    private G2NDiscountVO _vo = new();

    public IValueObject ValuesVO => _vo;

    public G2NDiscountVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public bool RequestedNew { get; set; }

    public bool RequestedNewChild { get; set; }

    public bool RequestedClone { get; set; }

    public bool RequestedKeepDistrInst { get; set; }

    public G2NDiscountBO()
    {
    }

    public G2NDiscountBO(G2NDiscountVO dis)
    {
        // The given VO is stored as is, with no null fallback, so passing null leaves Values null.
        _vo = dis;
    }
}
