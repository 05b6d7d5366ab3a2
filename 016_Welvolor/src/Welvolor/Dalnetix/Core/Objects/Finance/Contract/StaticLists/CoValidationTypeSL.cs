/*
 * Singleton cache of contract validation types, loaded into _typesList when Instance is first used
 * and refreshed by reload. While BaseVO.DisableStaticLists is set, List ignores the cache and
 * fetches a new list on every access, so each lookup then reads current data. Lookups scan List
 * linearly and cast each hit to CoValidationTypeVO.
 */
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using System;
using System.Collections;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists
{
    public class CoValidationTypeSL
    {
        public static readonly CoValidationTypeSL Instance = new CoValidationTypeSL();
        private ArrayList _typesList;

        private CoValidationTypeSL()
        {
            reload();
        }
        public ArrayList List
        {
            get
            {
                if (BaseVO.DisableStaticLists)
                {
                    CoValidationTypeBO bo = new CoValidationTypeBO();
                    return bo.getList();
                }
                else
                {
                    return _typesList;
                }
            }
        }
        public CoValidationTypeVO getItemById(Guid pId)
        {
            foreach (TypeVO _type in List)
            {
                if (_type.Id.Equals(pId)) { return (CoValidationTypeVO)_type; }
            }
            return null;
        }
        /// <summary>
        /// Resolves a possibly stale instance to the listed one with the same Id; a null argument
        /// gives null.
        /// </summary>
        public CoValidationTypeVO getItemByObjRef(CoValidationTypeVO pObj)
        {
            if (pObj == null) { return null; }
            return getItemById(pObj.Id);
        }

        /// <summary>
        /// Returns the first type with this sort number, or null when none matches.
        /// </summary>
        public CoValidationTypeVO getItemBySortNo(Int32 pSortNo)
        {
            foreach (TypeVO _type in List)
            {
                if (_type.SortNo == pSortNo) { return (CoValidationTypeVO)_type; }
            }
            return null;
        }

        public void reload()
        {
            CoValidationTypeBO bo = new CoValidationTypeBO();
            _typesList = bo.getList();
        }
    }
}
