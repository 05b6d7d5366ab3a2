using NHibernate.Engine;
using System.Reflection;

namespace Dalnetix.Core.Dao.Hibernate
{
	/// <summary>
	/// Extensions that reach into NHibernate internals by reflection.
	/// </summary>
	public static class HibernateExtensions
	{
        static readonly FieldInfo statusFieldInfo = typeof(EntityEntry).GetField("status", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Sets the status of the entry directly
        /// </summary>
        /// <param name="entry">The entry to change</param>
        /// <param name="status">The status to set</param>
        public static void BackSetStatus(this EntityEntry entry, Status status)
        {
            // Writes the private status field directly, skipping NHibernate's own status
            // transitions; the call fails if the field is missing.
            statusFieldInfo.SetValue(entry, status);
        }
	}
}
