/*
 * Business object for an expense diary entry target. It holds one EntryTargetVO and passes load,
 * save, delete and synchronisation calls to the shared EntryTargetDO instance. Callers either
 * build it around an existing VO or call find with an Id. ensureLoaded then skips a repeat read
 * when the VO is already loaded. The static List returns an entry's targets sorted and linked back
 * to that entry.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Data.Sql.Finance.ExpenseDiary;
using System.Data;

namespace TelsaVio.Core.Objects.Finance.ExpenseDiary
{
    public class EntryTargetBO : IBusinessObject
    {
        private EntryTargetVO _vo = new EntryTargetVO();

        public EntryTargetBO() { }

        public EntryTargetBO(EntryTargetVO pVO)
        {
            _vo = pVO == null ? new EntryTargetVO() : pVO;
        }

        public EntryTargetVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool ensureLoaded()
        {
            // A new, unsaved VO has nothing to load, so it reports false without touching the data
            // layer. A VO that is already loaded returns true without a second read.
            if (_vo.IsNew) { return false; }
            return _vo.IsLoaded || find();
        }

        ///<summary>Finds entry target based on Id</summary>
        public bool find(Guid pId)
        {
            // Replaces the held VO, so unsaved changes on the previous one are dropped from this
            // object.
            _vo = new EntryTargetVO(pId);
            return this.find();
        }

        public bool find()
        {
            if (!EntryTargetDO.Instance.find(_vo))
            {
                return false;
            }
            return true;
        }

        public bool save(UserVO pChangeUser, bool pChangeLog)
        {
            return EntryTargetDO.Instance.save(_vo, pChangeUser, pChangeLog);
        }

        public static bool SyncSave(EntryTargetVO pVO)
        {
            return EntryTargetDO.Instance.SyncSave(pVO);
        }

        static public bool SyncSave(DataRow pData)
        {
            return EntryTargetDO.Instance.SyncSave(pData);
        }

        public bool delete(UserVO pChangeUser, bool pChangeLog)
        {            
            return EntryTargetDO.Instance.delete(_vo, pChangeUser, pChangeLog);
        }

        public static List<EntryTargetVO> List(EntryVO pEntry)
        {
            List<EntryTargetVO> targets = EntryTargetDO.Instance.List(pEntry);
            // Sorting is done here with TargetSortComparer. Each target then gets DiaryEntry
            // pointing at the same pEntry object the caller passed in.
            targets.Sort(new EntryTargetVO.TargetSortComparer());
            foreach(EntryTargetVO target in targets) 
            {
                target.DiaryEntry = pEntry;
            }
            return targets;
        }

        static public Dictionary<Guid, string> ListAddress(DiaryVO pDiary)
        {
            return EntryTargetDO.Instance.ListAddress(pDiary);
        }
    }
}
