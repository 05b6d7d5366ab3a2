/*
 * Attachment subtype tied to one EdEntry, tagged with BeTypeNumber 174 and not a 3000-range
 * number.
 */
using System;
using Dalnetix.Common.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdEntryAttachment : Attachment
    {
        public EdEntryAttachment()
        {
            BeTypeNumber = 174;
        }   
        
        public virtual EdEntry EdEntry { get; set; }        
    }
}
