/*
 * Accounting period with a title, start and end dates, optional warning and close dates, a sort
 * order and the diaries that belong to it. Status here is a free string, while ExpenseDiary uses
 * EdStatusTypes.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdPeriod : BaseObject
    {
        public EdPeriod()
        {
            BeTypeNumber = 3001;
        }   
        
        public virtual string Title {get; set;}
        public virtual DateTime DateStart { get; set; }
        public virtual DateTime DateEnd { get; set; }
        public virtual DateTime? DateWarn { get; set; }
        public virtual DateTime? DateClose { get; set; }
        public virtual string Status { get; set; }
        public virtual int Sorder { get; set; }

        public virtual IList<ExpenseDiary> Diaries { get; set; }
    }
}
