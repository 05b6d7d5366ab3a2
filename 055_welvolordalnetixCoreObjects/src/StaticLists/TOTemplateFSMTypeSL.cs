/*
 * Holds the TOTemplateFSMType group of type values in one process-wide instance, whose private
 * constructor fills a cached ArrayList through reload. Every lookup scans List linearly and
 * returns the first match or null. When BaseVO.DisableStaticLists is set, List fetches the group
 * afresh on each read and the cache is bypassed.
 */
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using System.Collections;
using welvolor.dalnetix.Core.Values.TransferOrder;


namespace welvolor.dalnetix.Core.Objects.StaticLists;

public class TOTemplateFSMTypeSL : TypeBO
{
    public static readonly TOTemplateFSMTypeSL Instance = new TOTemplateFSMTypeSL();

    private ArrayList _typesList;

    private TOTemplateFSMTypeSL()
    {
        reload();
    }

    public ArrayList List
    {
        get
        {
            if (BaseVO.DisableStaticLists) return base.getList(TypeVO.TypeGroup.TOTemplateFSMType);
            return _typesList;
        }
    }

    public TOtemplateFSMTypeVO getItemById(System.Guid pId)
    {
        foreach (TypeVO o in List)
        {
            if (o.Id.Equals(pId))
            {
                // The cast throws if an element with a matching id is not a TOtemplateFSMTypeVO.
                return (TOtemplateFSMTypeVO) o;
            }
        }

        return null;
    }

    public TOtemplateFSMTypeVO getItemByObjRef(TOtemplateFSMTypeVO pObj)
    {
        if (pObj == null) return null;
        return getItemById(pObj.Id);
    }


    public TOtemplateFSMTypeVO getItemBySortNo(int pSortNo)
    {
        foreach (TOtemplateFSMTypeVO o in List)
        {
            if (o.SortNo == pSortNo)
            {
                return o;
            }
        }

        return null;
    }

    public TOtemplateFSMTypeVO getItemByKey(string key)
    {
        // A null or empty key returns null; any other key is matched with case-sensitive ordinal
        // ==.
        if (string.IsNullOrEmpty(key)) return null;

        foreach (TOtemplateFSMTypeVO o in List)
        {
            if (o.TypeKey == key)
            {
                return o;
            }
        }

        return null;
    }

    public void reload()
    {
        _typesList = base.getList(TypeVO.TypeGroup.TOTemplateFSMType);
    }
}
