/*
 * Caches the attachment-type records returned by CoAttachTypeBO.getList in one shared instance,
 * filled once when Instance is created, and looks records up by Id or SortNo with a linear scan.
 * When BaseVO.DisableStaticLists is set, every read of List fetches fresh records from the
 * business object instead, so each lookup then runs a new query.
 */
using System;
using System.Collections;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CoAttachTypeSL
    {
        private ArrayList _typesList;

        private CoAttachTypeSL()
        {
            reload();
        }

        public static readonly CoAttachTypeSL Instance = new CoAttachTypeSL();

        public ArrayList List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                    return new CoAttachTypeBO().getList();
                return _typesList;
            }
        }

        public CoAttachTypeVO getItemById(Guid pId)
        {
            // Returns the first match in list order, or null if none matches, which includes an
            // empty list.
            foreach (CoAttachTypeVO vo in List)
                if (vo.Id.Equals(pId))
                    return vo;
            return null;
        }

        public CoAttachTypeVO getItemByObjRef(CoAttachTypeVO pObj)
        {
            if (pObj == null)
                return null;
            return getItemById(pObj.Id);
        }

        public CoAttachTypeVO getItemBySortNo(int pSortNo)
        {
            foreach (CoAttachTypeVO vo in List)
                if (vo.SortNo == pSortNo)
                    return vo;
            return null;
        }

        public void reload()
        {
            var bo = new CoAttachTypeBO();
            _typesList = bo.getList();
        }
    }
}
