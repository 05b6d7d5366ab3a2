/*
 * Loads all expense diary entry descriptions from EntryBO once, sorts them with
 * EntryDescriptionSortComparer, and filters them by entry type on request. It never checks
 * BaseVO.DisableStaticLists and always serves the cached, sorted copy.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class ExpenseDiaryEntryDescriptionSL
    {
        private List<EntryDescriptionVO> _list;

        private ExpenseDiaryEntryDescriptionSL()
        {
            reload();
        }
        
        public static readonly ExpenseDiaryEntryDescriptionSL Instance = new ExpenseDiaryEntryDescriptionSL();

        /// <summary>
        /// Builds a new list on each call and keeps the sorted order; a null pType yields an empty
        /// list rather than null.
        /// </summary>
        public List<EntryDescriptionVO> getListForEntryType(EntryTypeVO pType){
            List<EntryDescriptionVO> retVal = new List<EntryDescriptionVO>();
            if (pType == null)
                return retVal;
            foreach (EntryDescriptionVO vo in _list)
                if (pType.Id.Equals(vo.EntryType.Id))
                    retVal.Add(vo);
            return retVal;
        }

        public void reload()
        {
            _list = EntryBO.getDescriptionsList();
            _list.Sort(new EntryDescriptionVO.EntryDescriptionSortComparer());           
        }
    }
}
