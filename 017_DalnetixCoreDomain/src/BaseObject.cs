using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Dalnetix.Core.Domain
{
    [Serializable]
    public abstract class BaseObject
    {
        private Guid m_id = Guid.Empty;
        private int m_betypenumber = 0;

        /// <summary>
        /// Both stamps are set from separate clock reads, so they can differ by a few ticks.
        /// </summary>
        public BaseObject()
        {
            Adddate = DateTime.Now.ToUtcKind();
            Changedate = DateTime.Now.ToUtcKind();
        }

        public virtual Guid Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public virtual int BeTypeNumber
        {
            get { return m_betypenumber; }
            set { m_betypenumber = value; }
        }

        public virtual DateTime? Adddate { get; set; }
        public virtual String Adduser { get; set; }
        public virtual ObjectState Flag { get; set; }
        public virtual DateTime? Changedate { get; set; }
        public virtual String Changeuser { get; set; }
        public virtual ObjectOrigin Origin { get; set; }

        public virtual DateTime? ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }

        /// <summary>
        /// Equality and hash use only Id, so two unsaved objects with Guid.Empty compare equal and
        /// collide in sets and dictionaries.
        /// </summary>
        public override bool Equals(object obj)
        {
            BaseObject item = obj as BaseObject;

            if (item != null)
                return (this.Id == item.Id);

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public virtual bool IsValid()
        {
            return IsValid(this.ValidFrom, this.ValidTo);
        }

        public static bool IsValid(DateTime? from, DateTime? to)
        {
            var now = DateTime.Now.ToUtcDate();

            // The lower bound is inclusive and the upper bound exclusive, so an object whose
            // ValidTo equals now is already invalid. A null bound is open.
            return (!from.HasValue || from <= now) && (!to.HasValue || to > now);
        }

        /// <summary>
        /// Checks the given bounds, not this object's own ValidFrom and ValidTo.
        /// </summary>
        public virtual bool IsDateValidIn(DateTime? from, DateTime? to)
        {
            // The time of day is dropped here, so this compares against today's date.
            var now = DateTime.Now.Date.ToUtcDate();

            // Unlike IsValid, the upper bound is inclusive, so a range ending today still counts
            // as valid.
            return (!from.HasValue || from <= now) && (!to.HasValue || to >= now);
        }

        public static string GetNewIdno()
        {
            // Takes the 32-bit hash of a new Guid as hex, so the result is at most eight hex
            // digits after the prefix and two calls can collide.
            return "MOB_" + Guid.NewGuid().GetHashCode().ToString("X");
        }
    }

    /// <summary>
    /// Enum for storing if an object is active or deleted
    /// </summary>
    public enum ObjectState
    {
        /// <summary>
        /// Active object Value = 0 (A)
        /// </summary>
        [Description("A")]
        [DefaultValue(true)]
        Active = 0,
        /// <summary>
        /// Deleted object Value = 1 (D)
        /// </summary>
        [Description("D")]
        Deleted = 1
    }

    /// <summary>
    /// Enum for storing what client the object is created on
    /// </summary>
    public enum ObjectOrigin : byte
    {
        /// <summary>
        /// Default client where the object originates Value = 0 (C)
        /// </summary>
        [Description("C")]
        [DefaultValue(true)]
        Default = 0,
        //PocketPC client where the object originates Value = 1 (P)
        [Description("P")]
        PDA = 1,
        //Web client where the object originates Value = 2 (W)
        [Description("W")]
        WEB = 2
    }
}
