using System.Collections;
using System.Configuration.Provider;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using Welvolor.Dalnetix.AdminTool.RPE.DataAccess;

namespace Welvolor.Dalnetix.AdminTool.RPE.Util;


#pragma warning disable CS1591
[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Param")]
internal static class ProviderUtil
{
    // Get a boolean value from the configuration.
    internal static bool GetBooleanValue(System.Collections.Specialized.NameValueCollection config,
                                         string valueName, bool defaultValue)
    {
        bool val;
        string s = config[valueName];
        if (s == null)
        {
            return defaultValue;
        }

        // bool.TryParse accepts "true" or "false" in any letter case. Any other text throws rather
        // than falling back to the default.
        if (bool.TryParse(s, out val))
        {
            return val;
        }
        throw new ProviderException(string.Format(SR.Value_must_be_boolean, valueName));
    }


    // Get a generic string value from the configuration.
    internal static string GetStringValue(System.Collections.Specialized.NameValueCollection config,
                                          string valueName)
    {
        return GetStringValue(config, valueName, true, null);
    }

    internal static string GetStringValue(System.Collections.Specialized.NameValueCollection config,
                                          string valueName, string? defaultValue)
    {
        return GetStringValue(config, valueName, false, defaultValue);
    }

    /// <summary>
    /// An empty string counts as present and is returned as it is. Only a missing key triggers the
    /// throw or the default.
    /// </summary>
    internal static string? GetStringValue(System.Collections.Specialized.NameValueCollection config,
                                          string valueName, bool throwIfNotExists, string? defaultValue)
    {
        string? sValue = config[valueName];
        if (sValue == null)
        {
            if (throwIfNotExists)
            {
                throw new ProviderException(string.Format(SR.Provider_attribute_not_specified, valueName));
            }
            return defaultValue;
        }
        return sValue;
    }

    // Get a generic int value from the configuration.
    // Throws an exception if the value cannot be negative or 0 and is negative or 0.
    // Throws an exception if the given value is greater than the allowed maximum (if
    // given maximum is > 0).
    // A maximum of 0 means there is no maximum.
    internal static int GetIntValue(System.Collections.Specialized.NameValueCollection config,
                                    string valueName, int defaultValue,
                                    bool zeroAllowed, int maxValueAllowed)
    {
        int iValue;
        string? sValue = config[valueName];

        if (sValue == null)
        {
            return defaultValue;
        }

        // A value that cannot be parsed throws the same message as an out-of-range value, chosen
        // by zeroAllowed. With zeroAllowed set, the range is 0 and above; otherwise it is 1 and
        // above.
        if (!int.TryParse(sValue, out iValue))
        {
            if (zeroAllowed)
            {
                throw new ProviderException(string.Format(SR.Value_must_be_non_negative_integer, valueName));
            }

            throw new ProviderException(string.Format(SR.Value_must_be_positive_integer, valueName));
        }

        if (zeroAllowed && iValue < 0)
        {
            throw new ProviderException(
                string.Format(SR.Value_must_be_non_negative_integer, valueName));
        }

        if (!zeroAllowed && iValue <= 0)
        {
            throw new ProviderException(
                string.Format(SR.Value_must_be_positive_integer, valueName));
        }

        // For example, with a maximum of 100 the value 101 throws and 100 passes.
        if (maxValueAllowed > 0 && iValue > maxValueAllowed)
        {
            throw new ProviderException(
                string.Format(SR.Value_too_big, valueName, maxValueAllowed.ToString(CultureInfo.InvariantCulture)));
        }

        return iValue;
    }

    // Checks to ensure a parameter is a valid array that is not
    // null, empty, or a size greater than maxSize, and optionally checks if a string
    // contains commas or is an empty string.
    // The checks for emptiness or commas are performed for each element in
    // the array.
    // maxSize is the max size of any of the  elements in the array.
    // A maximum size of 0 means there is no maximum size.
    internal static void CheckArrayParameter(ref string[] param,
                                             bool checkForNull, bool checkIfEmpty, bool checkForCommas,
                                             int maxSize, string paramName)
    {
        if (param == null)
        {
            throw new ArgumentNullException(paramName);
        }
        if (param.Length < 1)
        {
            throw new ArgumentException(string.Format(SR.Parameter_array_empty, paramName), paramName);
        }
        var values = new Hashtable(param.Length);
        // The check runs from the last element to the first. Elements are trimmed in place before
        // the duplicate test, so " a" and "a" count as duplicates. The comparison is
        // case-sensitive.
        for (int i = param.Length - 1; i >= 0; i--)
        {
            CheckParameter(ref param[i], checkForNull, checkIfEmpty, checkForCommas,
                           maxSize, paramName + "[ " + i.ToString(CultureInfo.InvariantCulture) + " ]");
            if (values.Contains(param[i]))
            {
                throw new ArgumentException(
                    string.Format(SR.Parameter_duplicate_array_element, paramName), paramName);
            }
            values.Add(param[i], param[i]);
        }
    }
    // Checks if a password parameter is valid. Checks if it is not null,
    // Empty, and below the max password size given.
    // A maximum size of 0 means there is no maximum size.
    internal static void CheckPasswordParameter(ref string param, int maxSize, string paramName)
    {
        if (param == null)
        {
            throw new ArgumentNullException(paramName);
        }
        if (param.Length < 1)
        {
            throw new ArgumentException(string.Format(SR.Parameter_can_not_be_empty, paramName), paramName);
        }

        if (maxSize > 0 && param.Length > maxSize)
        {
            throw new ArgumentException(string.Format(SR.Parameter_too_long, paramName, maxSize.ToString(CultureInfo.InvariantCulture)), paramName);
        }
    }

    // Checks to ensure a parameter is valid and does not exceed the maximum size.
    // If checkForNULL is true, the param is checked for being nonNULL. If checkIfEmpty
    // is true, the parameter is checked for being a nonempty string. If checkForComma is
    // true, the string parameter is checked for not containing embedded commas. The string
    // parameter is also checked to be less than or equal to the maxSize, with 0 standing for
    // infinity of course.
    internal static bool ValidateParameter(ref string? param, bool checkForNull, bool checkIfEmpty,
                                           bool checkForCommas, int maxSize)
    {
        if (param == null)
        {
            return !checkForNull;
        }

        // The trimmed value is written back through ref, so callers keep the trimmed form even
        // when validation fails.
        param = param.Trim();

        if (checkIfEmpty && param.Length < 1)
        {
            return false;
        }

        if (maxSize > 0 && param.Length > maxSize)
        {
            return false;
        }

        if (checkForCommas && param.Contains(","))
        {
            return false;
        }

        return true;
    }

    // Checks if password is valid. Checks if it is not null or empty, and the max size constraint for passwords is met.
    internal static bool ValidatePasswordParameter(ref string? param, int maxSize)
    {
        // Passwords are not trimmed, so surrounding spaces count toward the length and toward
        // being non-empty.
        if (param == null)
        {
            return false;
        }

        if (param.Length < 1)
        {
            return false;
        }

        if (maxSize > 0 && param.Length > maxSize)
        {
            return false;
        }

        return true;
    }
    // Throws an ArgumentException, ArgumentNullException, or an ArgumentOutOfRangeException
    // if the specified parameter is invalid.
    // parameterName is the parameter name to use in the exception message.
    // To do less checks for the parameter, set checkForNull, checkIfEmpty, or checkForCommas
    // to false.
    internal static void CheckParameter(ref string param, bool checkForNull, bool checkIfEmpty,
                                        bool checkForCommas, int maxSize, string paramName)
    {
        if (param != null)
        {
            param = param.Trim();
            if (checkIfEmpty && param.Length < 1)
            {
                throw new ArgumentException(string.Format(SR.Parameter_can_not_be_empty, paramName), paramName);
            }
            if (maxSize > 0 && param.Length > maxSize)
            {
                throw new ArgumentException(string.Format(SR.Parameter_too_long, paramName, maxSize.ToString(CultureInfo.InvariantCulture)), paramName);
            }

            if (checkForCommas && param.Contains(","))
            {
                throw new ArgumentException(string.Format(SR.Parameter_can_not_contain_comma, paramName), paramName);
            }
        }
        else if (checkForNull)
        {
            throw new ArgumentNullException(paramName);
        }
    }

    // Checks if there are any unrecognized configuration attributes and throws
    // an exception if there are.
    internal static void CheckForUnrecognizedAttributes
        (System.Collections.Specialized.NameValueCollection config)
    {
        // This expects the provider to remove each recognized key first. Any key that remains is
        // reported, the first one by name.
        if (config.Count > 0)
        {
            string? attribUnrecognized = config.GetKey(0);
            if (!string.IsNullOrEmpty(attribUnrecognized))
            {
                throw new ProviderException(string.Format(SR.Provider_unrecognized_attribute, attribUnrecognized));
            }
        }
    }

    #region ctr related

    // Get the sql connection string from the configuration using the connection name.
    internal static string GetSqlConnectionString(System.Collections.Specialized.NameValueCollection config)
    {
        string connName = config["connectionStringName"];
        if (connName == null || connName.Length < 1)
        {
            throw new ProviderException(SR.Connection_name_not_specified);
        }
        // An empty connection string is treated the same as a missing one.
        var connStringValue = SqlConnectionHelper.GetConnectionString(connName, true, true);
        if (connStringValue == null || connStringValue.Length < 1)
        {
            throw new ProviderException(string.Format(SR.Connection_string_not_found, connName));
        }
        return connStringValue;
    }

    // Check if the description attribute is present, if it is empty throw exception, if its not present
    // put in a default description.
    internal static void CheckForProviderDescription(System.Collections.Specialized.NameValueCollection config, string defaultDescription)
    {
        if (string.IsNullOrEmpty(config["description"]))
        {
            // Removing the key first replaces a present but empty description, because
            // NameValueCollection.Add would otherwise append a second value.
            config.Remove("description");
            config.Add("description", defaultDescription);
        }
    }
    #endregion ctr related
}
#pragma warning restore CS1591
