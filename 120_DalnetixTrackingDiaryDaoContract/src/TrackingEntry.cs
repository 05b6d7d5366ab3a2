/*
 * Defines a TrackingEntry domain object that carries a Date and sets its BeTypeNumber when
 * constructed.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class TrackingEntry : BaseObject
    {
        public TrackingEntry()
        {
            BeTypeNumber = 3052;
        }

        public virtual DateTime Date { get; set; }
        
    }
}
