/*
 * Keeps the TOTemplateInstanceChannelType group of type values in a single shared instance,
 * loading it into a cached ArrayList when the instance is created. Lookups by id, object reference
 * or sort number scan List in order and return the first hit or null. While
 * BaseVO.DisableStaticLists is set, List reloads from the base getList on every read.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Collections;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.TransferOrder;


namespace welvolor.dalnetix.Core.Objects.StaticLists;

public class TOTemplateInstanceChannelTypeSL : TypeBO
{
    public static readonly TOTemplateInstanceChannelTypeSL Instance = new TOTemplateInstanceChannelTypeSL();

    private ArrayList _typesList;

    private TOTemplateInstanceChannelTypeSL()
    {
        reload();
    }

    public ArrayList List
    {
        get
        {
            if (BaseVO.DisableStaticLists) return base.getList(TypeVO.TypeGroup.TOTemplateInstanceChannelType);
            return _typesList;
        }
    }

    public TOTemplateInstanceChannelTypeVO getItemById(System.Guid pId)
    {
        foreach (TypeVO o in List)
        {
            if (o.Id.Equals(pId))
            {
                return (TOTemplateInstanceChannelTypeVO) o;
            }
        }

        return null;
    }

    public TOTemplateInstanceChannelTypeVO getItemByObjRef(TOTemplateInstanceChannelTypeVO pObj)
    {
        if (pObj == null) return null;
        return getItemById(pObj.Id);
    }

	public TOTemplateInstanceChannelTypeVO getItemBySortNo(int pSortNo)
	{
		// The typed loop variable casts each element, so an entry of another type throws before a
		// later match is reached.
		foreach (TOTemplateInstanceChannelTypeVO o in List)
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
        _typesList = base.getList(TypeVO.TypeGroup.TOTemplateInstanceChannelType);
    }
}
