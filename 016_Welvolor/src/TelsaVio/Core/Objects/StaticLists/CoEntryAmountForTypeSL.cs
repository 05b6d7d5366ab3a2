/*
 * Holds one process-wide copy of the entry-amount-for records from CoEntryAmountForBO, filled by
 * reload when Instance is constructed, and resolves items by Id, by another item's Id, or by
 * SortNo.
 */
using System;
using System.Collections;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class CoEntryAmountForTypeSL
    {
        private ArrayList _typesList;

        private CoEntryAmountForTypeSL()
        {
            reload();
        }

        public static readonly CoEntryAmountForTypeSL Instance = new CoEntryAmountForTypeSL();

        public ArrayList List
        {
            get
            {
                // With static lists disabled, the cached field is bypassed and each access builds
                // a new business object and list, so every lookup below pays for that query.
                if (BaseVO.DisableStaticLists)
                    return new CoEntryAmountForBO().getList();
                return _typesList;
            }
        }

        public CoEntryAmountForVO getItemById(Guid pId)
        {
            foreach (CoEntryAmountForVO vo in List)
                if (vo.Id.Equals(pId))
                    return vo;
            return null;
        }

        /// <summary>
        /// Maps a possibly detached object to the cached instance with the same Id; null input or
        /// no match gives null.
        /// </summary>
        public CoEntryAmountForVO getItemByObjRef(CoEntryAmountForVO pObj)
        {
            if (pObj == null)
                return null;
            return getItemById(pObj.Id);
        }

        public CoEntryAmountForVO getItemBySortNo(int pSortNo)
        {
            foreach (CoEntryAmountForVO vo in List)
                if (vo.SortNo == pSortNo)
                    return vo;
            return null;
        }

        public void reload()
        {
            var bo = new CoEntryAmountForBO();
            _typesList = bo.getList();
        }
    }
}
