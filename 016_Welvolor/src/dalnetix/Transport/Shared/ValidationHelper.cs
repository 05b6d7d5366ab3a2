using System;
using System.Text;
using System.Reflection;
using System.ComponentModel;

namespace dalnetix.Transport.Shared
{
    public static class ValidationHelper
    {
        /// <summary>
        /// Joins one "Property: message" line per failing public property, or returns an empty
        /// string when nothing fails.
        /// </summary>
        public static string GetValidationErrors(this IDataErrorInfo obj)
        {
            StringBuilder errors = new StringBuilder();
            Type t = obj.GetType();
            // All public properties are asked, including the indexer itself and Error, so the
            // indexer must return null or an empty string for names it does not know.
            PropertyInfo[] props = t.GetProperties();
            foreach (PropertyInfo prop in props)
            {
                string err = obj[prop.Name];
                if (!string.IsNullOrEmpty(err))
                {
                    // Uses "\n" rather than Environment.NewLine, so the separator is the same on
                    // every platform.
                    errors.AppendFormat("{0}: {1}\n", prop.Name, err);
                }
            }

            return errors.ToString();
        }
    }
}
