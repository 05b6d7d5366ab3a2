namespace Dalnetix.Common.Clm
{
    /// <summary>
    /// Values a CLM runner hands to its actions, read by key ("act", "qnr").
    /// </summary>
    public interface IClmContext
    {
        /// <summary>
        /// The value stored under key, or null when there is none.
        /// </summary>
        object this[string key] { get; }
    }
}
