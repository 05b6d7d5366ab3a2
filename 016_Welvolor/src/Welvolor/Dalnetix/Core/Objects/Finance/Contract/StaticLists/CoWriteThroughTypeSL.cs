/*
 * Singleton cache of contract write-through types, loaded into _typesList when Instance is first
 * used and refreshed by reload. When BaseVO.DisableStaticLists is true, List bypasses the cache
 * and builds a new CoWriteThroughTypeBO list on each access, so every lookup sees current data.
 * Searches walk List in order and cast the match to CoWriteThroughTypeVO.
 */
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using System;
using System.Collections;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists
{
    public class CoWriteThroughTypeSL
    {
        public static readonly CoWriteThroughTypeSL Instance = new CoWriteThroughTypeSL();
        private ArrayList _typesList;

        private CoWriteThroughTypeSL()
        {
            reload();
        }

        public ArrayList List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                {
                    CoWriteThroughTypeBO bo = new CoWriteThroughTypeBO();
                    return bo.getList();
                }
                else
                {
                    return _typesList;
                }
            }
        }
        public CoWriteThroughTypeVO getItemById(Guid pId)
        {
            foreach (TypeVO _type in List)
            {
                if (_type.Id.Equals(pId)) { return (CoWriteThroughTypeVO)_type; }
            }
            return null;
        }
        /// <summary>
        /// Maps any instance to the listed object with the same Id; null in gives null out.
        /// </summary>
        public CoWriteThroughTypeVO getItemByObjRef(CoWriteThroughTypeVO pObj)
        {
            if (pObj == null) { return null; }
            return getItemById(pObj.Id);
        }

        /// <summary>
        /// The first type whose SortNo equals the argument wins; no match returns null.
        /// </summary>
        public CoWriteThroughTypeVO getItemBySortNo(Int32 pSortNo)
        {
            foreach (TypeVO _type in List)
            {
                if (_type.SortNo == pSortNo) { return (CoWriteThroughTypeVO)_type; }
            }
            return null;
        }

        public void reload()
        {
            CoWriteThroughTypeBO bo = new CoWriteThroughTypeBO();
            _typesList = bo.getList();
        }
    }
}
