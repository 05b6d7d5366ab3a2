using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Reflection;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
    /// <summary>
    /// This factory is used to create new instances of <see cref="Request"/>.
    /// Use <see cref="CreateNewRequest"/> to create a new <see cref="Request"/> for a new instance of a business entity,
    /// <see cref="CreateUpdateRequest"/> to create a new <see cref="Request"/> for an update instance of a business entity
    /// and <see cref="CreateDeleteRequest"/> to create a new <see cref="Request"/> for a delete instance of a business entity.
    /// </summary>
    public static class RequestFactory
    {
        /// <summary>
        /// Creates a new <see cref="Request"/> instance for a
        /// new instance of a business entity intialized with
        /// the supplied value.
        /// </summary>
        /// <param name="modified">The instance of the edited business entity.</param>
        /// <param name="requestName">Name of the request (it can be used to set a friendly name of the request instance).</param>
        /// <returns>Returns the initialized <see cref="Request"/> instance.</returns>
        public static Request CreateNewRequest(object modified, string requestName = null)
        {
            // Has no original and null request and batch IDs, so IsInDB is false. Unlike a delete,
            // DisplayName stays null when no name is passed.
            return new Request(null, null, requestName, RequestChangeType.New, null, modified);
        }

        /// <summary>
        /// Creates a <see cref="Request"/> instance for an
        /// update instance of a business entity intialized 
        /// with the supplied <paramref name="original"/> 
        /// and <paramref name="modified"/> values.
        /// </summary>
        /// <param name="original">The instance of original business entity.</param>
        /// <param name="modified">The instance of the edited business entity.</param>
        /// <param name="requestName">Name of the request (it can be used to set a friendly name of the request instance).</param>
        /// <returns>Returns the initialized <see cref="Request"/> instance.</returns>
        public static Request CreateUpdateRequest(object original, object modified, string requestName = null)
        {
            // Both objects must have the same runtime type; BuildRequestChangedInfoFromRequest
            // throws otherwise.
            return new Request(null, null, requestName, RequestChangeType.Update, original, modified);
        }

        /// <summary>
        /// Creates a <see cref="Request"/> instance for a
        /// delete instance of a business entity intialized 
        /// with the supplied value.
        /// </summary>
        /// <param name="original">The instance of original business entity.</param>
        /// <returns>Returns the initialized <see cref="Request"/> instance.</returns>
        public static Request CreateDeleteRequest(object original)
        {
            // No name parameter here, so the display name is always derived from the entity.
            var requestName = GetRequestNameFromObject(original);
            return new Request(null, null, requestName, RequestChangeType.Delete, original, null);
        }

        /// <summary>
        /// The value must not be null. Only the first RequestNamePropertyAttribute is used, and
        /// inherited ones are included. Example: the attribute names a property that holds "" on a
        /// type named Order, so the result is "Order".
        /// </summary>
        public static string GetRequestNameFromObject(object value)
        {
            System.Type type = value.GetType();
            object[] reqNameAtt = type.GetCustomAttributes(typeof(RequestNamePropertyAttribute), true);
            string requestName = null;
            if (reqNameAtt.Length != 0)
            {
                RequestNamePropertyAttribute attRNP = (RequestNamePropertyAttribute)reqNameAtt[0];
                // A property named by the attribute but missing on the type throws rather than
                // silently falling back to the type name.
                PropertyInfo pi = type.GetProperty(attRNP.Name);
                if (pi == null)
                    throw new InvalidOperationException(
                        $"Property '{attRNP.Name}' does not exist on object type of '{type.FullName}'.");
                // A non-string or null value becomes null here and so falls back to the type name
                // below.
                requestName = pi.GetValue(value, null) as string;//as string works fine for string properties.
            }
            if (!string.IsNullOrEmpty(requestName))
                return requestName;
            return type.Name;
        }
    }
}
