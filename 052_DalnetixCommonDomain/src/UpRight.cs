using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UpRight : Core.Domain.BaseObject
    {
        public virtual Role Role { get; set; }
        public virtual UpGroup UpGroup { get; set; }
        public virtual bool ReadRight { get; set; }
        public virtual bool WriteRight { get; set; }
        /// <summary>
        /// Either Role or RoleGroup can carry the right; both are optional references.
        /// </summary>
        public virtual Group RoleGroup { get; set; }

        /// <summary>
        /// If true, the user has access to events created by its subordinates.
        /// </summary>
        public virtual bool AccessSubordinates { get; set; }

        /// <summary>
        /// If true and AccessSubordinates = false, the user has access to events created by anyone
        /// (= not just by its subordinates).
        /// </summary>
        public virtual bool AccessAll { get; set; }

        /// <summary>
        /// If true and AccessAll = false, the user has access only to events created by him.
        /// </summary>
        public virtual bool AccessOnlyMy { get; set; }
        
        /// <summary>
        /// Sets no BeTypeNumber, so rights keep the base default.
        /// </summary>
        public UpRight()
        {
            
        }
    }
}
