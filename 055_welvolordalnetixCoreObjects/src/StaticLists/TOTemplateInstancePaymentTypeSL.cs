/*
 * Caches the TOTemplateInstancePaymentType group of type values in a singleton, filled by reload
 * from the private constructor and replaceable by calling reload later. List hands out that cached
 * ArrayList unless BaseVO.DisableStaticLists is set, in which case each read fetches the group
 * again. Lookups by id, reference or sort number scan it linearly and yield the first match or
 * null.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Collections;
using welvolor.dalnetix.Core.Values.TransferOrder;


namespace welvolor.dalnetix.Core.Objects.StaticLists;

public class TOTemplateInstancePaymentTypeSL : TypeBO
{
    public static readonly TOTemplateInstancePaymentTypeSL Instance = new TOTemplateInstancePaymentTypeSL();

    private ArrayList _typesList;

    private TOTemplateInstancePaymentTypeSL()
    {
        reload();
    }

    public ArrayList List
    {
        get
        {
            if (BaseVO.DisableStaticLists) return base.getList(TypeVO.TypeGroup.TOTemplateInstancePaymentType);
            return _typesList;
        }
    }

    public TOTemplateInstancePaymentTypeVO getItemById(System.Guid pId)
    {
        foreach (TypeVO o in List)
        {
            if (o.Id.Equals(pId))
            {
                return (TOTemplateInstancePaymentTypeVO) o;
            }
        }

        return null;
    }

    public TOTemplateInstancePaymentTypeVO getItemByObjRef(TOTemplateInstancePaymentTypeVO pObj)
    {
        if (pObj == null) return null;
        return getItemById(pObj.Id);
    }

	/// <summary>
	/// If several entries share a sort number, the earliest in list order wins.
	/// </summary>
	public TOTemplateInstancePaymentTypeVO getItemBySortNo(int pSortNo)
	{
		foreach (TOTemplateInstancePaymentTypeVO o in List)
		{
			if (o.SortNo == pSortNo)
			{
				return o;
			}
		}
		return null;
	}
	
	public void reload()
    {
        _typesList = base.getList(TypeVO.TypeGroup.TOTemplateInstancePaymentType);
    }
}
