/*
 * Business object for instance state types that keeps its own value object beside the one in
 * TypeBO.
 */
using System.Collections;
using welvolor.dalnetix.Core.Values.TransferOrder;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Objects.TransferOrders;

public class TOtemplateInstanceStateTypeBO : TypeBO, IBusinessObject
{
    private TOtemplateInstanceStateTypeVO _vo = new();

    public TOtemplateInstanceStateTypeBO()
    {
    }

    public TOtemplateInstanceStateTypeBO(TOtemplateInstanceStateTypeVO pVO)
    {
        _vo = pVO ?? new TOtemplateInstanceStateTypeVO();
    }

    /// <summary>
    /// Declared with new, so code holding this object as a TypeBO reads the base Values, not this
    /// one.
    /// </summary>
    public new TOtemplateInstanceStateTypeVO Values
    {
        get => _vo;
        set => _vo = value;
    }

    public IValueObject ValuesVO => _vo;

    /// <summary>
    /// Lists the types of the USER_DEFINED_1 group through the inherited getList.
    /// </summary>
    public ArrayList List()
    {
        return getList(TypeVO.TypeGroup.USER_DEFINED_1);
    }
}
