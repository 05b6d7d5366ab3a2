/*
 * One target of a diary entry, held as a bare Target Guid with an int TargetType, an ordinal No,
 * and Name, Idno1 and Ico strings.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.ExpenseDiary.Dao.Contract.Domain
{
    [Serializable]
    public class EdEntryTarget : BaseObject
    {
        public EdEntryTarget()
        {
            BeTypeNumber = 3003;
        }   
        
        public virtual EdEntry EdEntry { get; set; }
        /// <summary>
        /// No reference type ties this Guid to an entity. TargetType is the only field beside it
        /// that tells kinds apart.
        /// </summary>
        public virtual Guid Target { get; set; }
        public virtual int TargetType { get; set; }
        public virtual int No { get; set; }
        public virtual string Name { get; set; }
        public virtual string Idno1 { get; set; }
        public virtual string Ico { get; set; }
    }
}
