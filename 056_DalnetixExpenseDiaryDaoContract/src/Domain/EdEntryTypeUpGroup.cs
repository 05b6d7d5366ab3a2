/*
 * Mapping that relates an UpGroup to an entry type (a DramerexType) and an EdEntryDescription.
 * IEdEntryTypeUpGroupDao.Search returns these rows by group type id.
 */
using System;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdEntryTypeUpGroup : BaseObject
    {
        public EdEntryTypeUpGroup()
        {
            BeTypeNumber = 3018;
        }   
        
        public virtual UpGroup UpGroup { get; set; }
        public virtual DramerexType EdEntryType { get; set; }
        public virtual EdEntryDescription EdEntryDescription { get; set; }
    }   
}
