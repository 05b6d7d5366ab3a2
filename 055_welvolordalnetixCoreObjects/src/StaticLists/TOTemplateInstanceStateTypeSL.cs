/*
 * Holds the TOtemplateInstanceStateType values in one shared instance whose list comes from a
 * TOtemplateInstanceStateTypeBO rather than from a base class. The list is loaded at construction
 * and again on reload. List returns that cached ArrayList, or one built from a new BO on every
 * read while BaseVO.DisableStaticLists is set. Lookups by id, key, reference or sort number scan
 * List in order and return the first match or null.
 */
using TelsaVio.Core.Values;
using System.Collections;
using welvolor.dalnetix.Core.Objects.TransferOrders;
using welvolor.dalnetix.Core.Values.TransferOrder;

namespace welvolor.dalnetix.Core.Objects.StaticLists
{
    public class TOtemplateInstanceStateTypeSL
    {
        public static readonly TOtemplateInstanceStateTypeSL Instance = new TOtemplateInstanceStateTypeSL();

        private ArrayList _typesList;

        private TOtemplateInstanceStateTypeSL()
        {
            reload();
        }

        public ArrayList List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                {
                    // A new business object is created and asked for its list on each read, so
                    // nothing is shared with the cached list in this mode.
                    TOtemplateInstanceStateTypeBO bo = new TOtemplateInstanceStateTypeBO();
                    return bo.List();
                }

                return _typesList;
            }
        }

        public TOtemplateInstanceStateTypeVO getItemById(System.Guid pId)
        {
            foreach (TypeVO o in List)
            {
                if (o.Id.Equals(pId))
                {
                    return (TOtemplateInstanceStateTypeVO) o;
                }
            }

            return null;
        }

        public TOtemplateInstanceStateTypeVO getItemByKey(string pKey)
        {
            foreach (TypeVO o in List)
            {
                // string.Equals compares ordinally and case-sensitively; a null key matches
                // nothing.
                if (o.TypeKey.Equals(pKey))
                {
                    return (TOtemplateInstanceStateTypeVO) o;
                }
            }

            return null;
        }

        public TOtemplateInstanceStateTypeVO getItemByObjRef(TOtemplateInstanceStateTypeVO pObj)
        {
            if (pObj == null) return null;
            return getItemById(pObj.Id);
        }

        public TOtemplateInstanceStateTypeVO getItemBySortNo(int pSortNo)
        {
            foreach (TOtemplateInstanceStateTypeVO o in List)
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
            TOtemplateInstanceStateTypeBO bo = new TOtemplateInstanceStateTypeBO();
            _typesList = bo.List();
        }
    }
}
