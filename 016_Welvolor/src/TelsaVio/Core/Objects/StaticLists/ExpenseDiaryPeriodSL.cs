/*
 * Keeps the expense-diary periods in one shared instance created when the type is initialised, its
 * private constructor loading the list through reload. The list is sorted by PeriodSortComparer,
 * and FirstOpen, ActualPeriod and the next/previous lookups all rely on that order. Each lookup
 * scans the list from the start and returns null when nothing matches.
 */
using System.Collections;
using TelsaVio.Core.Objects.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class ExpenseDiaryPeriodSL
    {
        public static readonly ExpenseDiaryPeriodSL Instance = new ExpenseDiaryPeriodSL();

        #region Constructors and destructors

        private ExpenseDiaryPeriodSL()
        {
            reload();
        }
        #endregion

        #region Accessors and mutators

        public ArrayList List
        {
            get { return _list; }
        }

        public PeriodVO FirstOpen
        {
            get
            {
                foreach (PeriodVO l in _list)
                {
                    // Returns the earliest open period by sort order.
                    if (l.Status.Equals(PeriodVO.PeriodStatus.Open))
                        return l;
                }
                return null;
            }
        }

        public PeriodVO ActualPeriod
        {
            get
            {
                // Both ends are inclusive and compared with today's date without time; for example
                // a period running from the 1st to the 31st matches on the 31st. With overlapping
                // periods the first in sort order wins.
                foreach (PeriodVO l in _list)
                    if (l.DateStart <= System.DateTime.Now.Date)
                        if (l.DateEnd >= System.DateTime.Now.Date)
                            return l;
                return null;
            }
        }

        #endregion

        #region Methods

        public PeriodVO getItemById(System.Guid pId)
        {
            foreach (PeriodVO l in _list)
            {
                if (l.Id.Equals(pId))
                    return l;
            }
            return null;
        }

        public PeriodVO getItemByObjRef(PeriodVO pObj)
        {
            if (pObj == null)
                return null;
            return getItemById(pObj.Id);
        }

        public PeriodVO getNextPeriod(PeriodVO pObj)
        {
            // Stops one short of the end because the last period has no successor; a period that
            // is last or not in the list gives null.
            for (int i = 0; i < _list.Count - 1; i++)
                if (((PeriodVO)_list[i]).Id.Equals(pObj.Id))
                    return (PeriodVO)_list[i + 1];
            return null;
        }

        public PeriodVO getPrevPeriod(PeriodVO pObj)
        {
            // Starts at the second entry because the first period has no predecessor.
            for (int i = 1; i < _list.Count; i++)
                if (((PeriodVO)_list[i]).Id.Equals(pObj.Id))
                    return (PeriodVO)_list[i - 1];
            return null;
        }

        public void reload()
        {
            _list = PeriodBO.listAll();
            _list.Sort(new PeriodVO.PeriodSortComparer());
        }

        #endregion

        #region Variables

        ArrayList _list = null;
        #endregion
    }
}
