/*
 * Exposes the TOTemplateInstanceMotivationType group of type values through one static instance.
 * That instance caches the list fetched by the base getList at construction and again on each
 * reload call. All lookups walk List from the start and stop at the first match, returning null
 * otherwise. Setting BaseVO.DisableStaticLists makes List query the group anew each time instead
 * of using the cache.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Collections;
using welvolor.dalnetix.Core.Values.TransferOrder;


namespace welvolor.dalnetix.Core.Objects.StaticLists;

public class TOTemplateInstanceMotivationTypeSL : TypeBO
{
    public static readonly TOTemplateInstanceMotivationTypeSL Instance = new TOTemplateInstanceMotivationTypeSL();

    private ArrayList _typesList;

    private TOTemplateInstanceMotivationTypeSL()
    {
        reload();
    }

    public ArrayList List
    {
        get
        {
            if (BaseVO.DisableStaticLists) return base.getList(TypeVO.TypeGroup.TOTemplateInstanceMotivationType);
            return _typesList;
        }
    }

    public TOTemplateInstanceMotivationTypeVO getItemById(System.Guid pId)
    {
        foreach (TypeVO o in List)
        {
            if (o.Id.Equals(pId))
            {
                return (TOTemplateInstanceMotivationTypeVO) o;
            }
        }

        return null;
    }

    public TOTemplateInstanceMotivationTypeVO getItemByObjRef(TOTemplateInstanceMotivationTypeVO pObj)
    {
        // A null reference returns null; otherwise the listed instance with the same id is
        // returned, not the argument itself.
        if (pObj == null) return null;
        return getItemById(pObj.Id);
    }

	public TOTemplateInstanceMotivationTypeVO getItemBySortNo(int pSortNo)
	{
		foreach (TOTemplateInstanceMotivationTypeVO o in List)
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
        _typesList = base.getList(TypeVO.TypeGroup.TOTemplateInstanceMotivationType);
    }
}
