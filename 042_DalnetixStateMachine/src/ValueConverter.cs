using System;
using Newtonsoft.Json.Linq;

namespace Dalnetix.StateMachine
{
    /// <summary>
    /// Converts a <see cref="System.Object"/> value to the specified type performing
    /// the necessary transformations. The desired type might be
    /// a subclass, a superclass or an interface of the initial value.
    /// </summary>
    public static class ValueConverter
    {
        /// <summary>
        /// Tries, in order: a direct cast, JSON deserialization, null to default, Guid and enum
        /// parsing, then Convert.ChangeType. A failed conversion to string falls back to ToString;
        /// any other failure returns default(T) and never throws.
        /// </summary>
        public static T ConvertTo<T>(object val)
        {
            // Checked before the null test, so a null value reaches the null branch below because
            // "null is T" is false.
            if (val is T)
                return (T)val;
            // JObject ? ToObject<T>() indítandó, ha nem T típusú.
            if (val is JObject jObj)
            {
                // JObject is tested before null and before Convert, because Convert.ChangeType
                // cannot turn a JObject into an arbitrary type.
                return jObj.ToObject<T>();
            }
            if (val == null)
            {
                return default(T);
            }
            Type type = typeof(T);
            // Nullable targets convert to their underlying type, so "5" for int? goes through
            // Convert as int.
            Type underlyingType = Nullable.GetUnderlyingType(type) ?? type;

            try
            {
                // Handle Guid
                if (underlyingType == typeof(Guid))
                {
                    if (val is Guid guidVal)
                        return (T)(object)guidVal;
                    // Only a Guid or a parsable string is accepted; the throw lands in the catch
                    // below and the result becomes default(T).
                    if (val is string strVal && Guid.TryParse(strVal, out var parsedGuid))
                        return (T)(object)parsedGuid;
                    throw new InvalidCastException($"Cannot convert value '{val}' to Guid.");
                }

                // Handle other enums
                if (underlyingType.IsEnum)
                {
                    // Enum names are matched case-insensitively; numbers are first converted to
                    // the enum's underlying integer type.
                    if (val is string)
                        return (T)Enum.Parse(underlyingType, (string)val, true);
                    Type underlyingEnumType = Enum.GetUnderlyingType(underlyingType);
                    object numericValue = Convert.ChangeType(val, underlyingEnumType);
                    return (T)Enum.ToObject(underlyingType, numericValue);
                }

                // Handle regular value types and other types with Convert
                return (T)Convert.ChangeType(val, underlyingType);
            }
            catch
            {
                // Fallback: string-ként kezelje, ha string a cél típus és nem sikerült másképp konvertálni
                if (underlyingType == typeof(string) && val != null)
                    return (T)(object)val.ToString();
            }

            // Fallback: return default
            return default(T);
        }
    }
}
