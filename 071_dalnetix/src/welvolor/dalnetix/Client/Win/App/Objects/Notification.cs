using System;
using System.Drawing;

namespace welvolor.dalnetix.Client.Win.App.Objects
{
    /// <summary>
    /// A notice the client shows in its notification list (the shell's bell, the home page) until it
    /// is removed. Subclasses give the text and what clicking it does.
    /// </summary>
    public abstract class Notification
    {
        protected Notification()
        {
            DateTime = DateTime.Now;
        }

        public abstract string Text { get; }

        /// <summary>When the notice was raised.</summary>
        public DateTime DateTime { get; }

        public virtual NotificationImportance Importance => NotificationImportance.Normal;

        /// <summary>
        /// A singleton notice stands at most once in the list: adding another of the same type
        /// replaces the one there.
        /// </summary>
        public virtual bool IsSingleton => true;

        /// <summary>The picture shown beside the text; none by default.</summary>
        public virtual Image Image => null;

        /// <summary>What clicking the notice does; a plain notice does nothing.</summary>
        public virtual void Action()
        {
        }

        public override string ToString() => Text;
    }
}
