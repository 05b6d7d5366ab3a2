using System;

namespace Dalnetix.Consulting.Presentation.Utilities
{
    /// <summary>
    /// Reads a value through a chain of references that may be broken by a null on the way.
    /// </summary>
    public static class NullSafeExtensions
    {
        /// <summary>
        /// Returns what the selector reads from the source, or the given default when the source
        /// or any object on the selector's path is null.
        /// </summary>
        public static TResult NullSafeGetValue<TSource, TResult>(this TSource source, Func<TSource, TResult> selector, TResult defaultValue)
        {
            if (source == null)
            {
                return defaultValue;
            }
            try
            {
                return selector(source);
            }
            catch (NullReferenceException)
            {
                return defaultValue;
            }
        }
    }
}
