// Stand-in for Spring.Util.AssertUtils (Spring.Core): argument checks that throw on failure.
using System;
using System.Collections;

namespace Spring.Util
{
    public static class AssertUtils
    {
        public static void ArgumentNotNull(object argument, string name)
        {
            if (argument == null)
                throw new ArgumentNullException(name, $"Argument '{name}' cannot be null.");
        }

        public static void ArgumentNotNull(object argument, string name, string message)
        {
            if (argument == null)
                throw new ArgumentNullException(name, message);
        }

        public static void ArgumentHasText(string argument, string name)
        {
            if (string.IsNullOrWhiteSpace(argument))
                throw new ArgumentNullException(name, $"Argument '{name}' cannot be null or resolve to an empty string : '{argument}'.");
        }

        public static void ArgumentHasText(string argument, string name, string message)
        {
            if (string.IsNullOrWhiteSpace(argument))
                throw new ArgumentNullException(name, message);
        }

        public static void ArgumentHasLength(ICollection argument, string name)
        {
            if (argument == null || argument.Count == 0)
                throw new ArgumentNullException(name, $"Argument '{name}' cannot be null or resolve to an empty array");
        }

        public static void ArgumentHasLength(ICollection argument, string name, string message)
        {
            if (argument == null || argument.Count == 0)
                throw new ArgumentNullException(name, message);
        }

        public static void ArgumentHasItems(ICollection argument, string name)
        {
            ArgumentHasLength(argument, name);
            foreach (var item in argument)
                if (item == null)
                    throw new ArgumentException($"Argument '{name}' must not contain null elements.", name);
        }

        public static void IsTrue(bool expression)
        {
            IsTrue(expression, "[Assertion failed] - this expression must be true");
        }

        public static void IsTrue(bool expression, string message)
        {
            if (!expression)
                throw new ArgumentException(message);
        }
    }
}
