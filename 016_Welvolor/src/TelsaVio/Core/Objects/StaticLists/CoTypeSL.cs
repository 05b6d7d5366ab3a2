/*
 * Holds the contract type records from CoTypeBO.List for the whole process, loaded once through
 * reload in the private constructor, and offers lookups by Id, TypeKey, an existing object's Id,
 * or SortNo. Each lookup walks List in order and returns the first hit or null.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CoTypeSL
    {
        private List<CoTypeVO> _typesList;

        private CoTypeSL()
        {
            reload();
        }

        public static readonly CoTypeSL Instance = new CoTypeSL();

        public List<CoTypeVO> List
        {
            get
            {
                // If BaseVO.DisableStaticLists is true, the cache is ignored and a fresh list is
                // built on each access; reload still fills the field, but the field is not read
                // while the flag is on.
                if (BaseVO.DisableStaticLists)
                    return new CoTypeBO().List();
                return _typesList;
            }
        }

        public CoTypeVO getItemById(Guid pId)
        {
            foreach (CoTypeVO vo in List)
                if (vo.Id.Equals(pId))
                    return vo;
            return null;
        }

        public CoTypeVO getItemByKey(string pTypeKey)
        {
            foreach (CoTypeVO vo in List)
                if (vo.TypeKey.Equals(pTypeKey))
                    return vo;
            return null;
        }

        public CoTypeVO getItemByObjRef(CoTypeVO pObj)
        {
            if (pObj != null)
                return getItemById(pObj.Id);
            return null;
        }

        public CoTypeVO getItemBySortNo(int pSortNo)
        {
            foreach (CoTypeVO vo in List)
                if (vo.SortNo == pSortNo)
                    return vo;
            return null;
        }

        public void reload()
        {
            _typesList = new CoTypeBO().List();
        }
    }
}
