using System;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Shared contract for persisted objects: id, loaded flag and dirty tracking.
    /// </summary>
    public interface IValueObject
    {
        Guid Id { get; set; }
        Boolean IsLoaded { get; set; }
        Boolean IsNew { get; }
        Boolean IsDirty { get; }
        string DisplayName { get; }

        /// <summary>
        /// Getter on "SyncName" - The name that is going to look for in ESP
        /// </summary>
        string SyncName { get; }

        /// <summary>
        /// Compares only ids, not contents.
        /// </summary>
        Boolean IsIdEqual(IValueObject pValueObject);
        Int32 BeTypeNumber { get; }
        /// <summary>
        /// Clears the dirty flag, normally after a save.
        /// </summary>
        void ResetDirty();
        void SetDirty();
    }
}
