/*
 * Guard checks for method entry: each throws when an argument is missing, blank or empty, naming
 * it by the given name, and the collection checks run the null check first.
 */
using System;
using System.Collections;

namespace PRIVONOR.Core
{
    /// <summary>
    /// Argument checks that throw when a required argument is missing or empty.
    /// </summary>
    public static class PRIVONORAssertUtils
    {
        public static void ArgumentNotNull(object argument, string name)
        {
            if (argument == null)
            {
                throw new ArgumentNullException(name, $"Argument '{name}' cannot be null.");
            }
        }

        public static void ArgumentHasText(string argument, string name)
        {
            // Text of only spaces also fails, and a blank but non-null string still raises
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(argument))
            {
                throw new ArgumentNullException(name, $"Argument '{name}' cannot be null or blank.");
            }
        }

        public static void ArgumentHasLength(IEnumerable argument, string name)
        {
            ArgumentNotNull(argument, name);
            // Reads only the first element, so a lazy sequence is stepped once, not fully
            // enumerated.
            if (!argument.GetEnumerator().MoveNext())
            {
                throw new ArgumentException($"Argument '{name}' must have at least one element.", name);
            }
        }

        public static void ArgumentHasItems(IEnumerable argument, string name)
        {
            // Same checks as ArgumentHasLength, under another name.
            ArgumentHasLength(argument, name);
        }
    }
}
