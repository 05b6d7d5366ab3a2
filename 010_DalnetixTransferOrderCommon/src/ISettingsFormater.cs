using System;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Contract for formaters on settings calculation - 
    /// </summary>
    public interface ISettingsFormater
    {
        /// <summary>
        /// Name of formater. If not known use default.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Converts settings object to serializable formater.
        /// </summary>
        /// <param name="settings">Settings object.</param>
        /// <returns>Serializable object.</returns>
        object Format(object settings);
    }
}
