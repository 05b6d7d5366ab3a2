/*
 * Turns an arbitrary audit payload into a flat list of key/value pairs. Adapt stores the payload,
 * so it must run before GetData. GetData handles three shapes: a dictionary, whose entries are
 * converted one by one; a plain string, which becomes a single "Msg" entry; and any other object
 * not marked NoAudit, whose readable properties are converted by ProcessSingleData. Values are
 * normalised the same way in each case: numbers become decimal, DateTime is converted toward UTC,
 * byte arrays become Base64 strings, and everything else becomes its ToString text.
 */
using Dalnetix.Audit.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Core;
using Spring.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Dalnetix.Audit
{
    public class DataAdapter : IDataAdapter
    {
        /// <summary>
        /// Holds the payload between Adapt and GetData, and is overwritten by each Adapt call.
        /// </summary>
        private object m_data;

        public void Adapt(object data)
        {
            AssertUtils.ArgumentNotNull(data, "data");
            m_data = data;
        }

        public IList<KeyValuePair<string, object>> GetData()
        {
            IList<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            // Dictionary<TKey,TValue> also implements the non-generic IDictionary, so it is
            // handled here as well. Keys are turned into strings.
            if (m_data is IDictionary)
            {
                foreach (object key in ((IDictionary)m_data).Keys)
                {
                    KeyValuePair<string, object> item;
                    string key2 = key.ToString();
                    object obj = ((IDictionary)m_data)[key];
                    // Null values are logged and skipped, so they produce no entry.
                    if (obj == null)
                    {
                        Serilog.Log.Warning($"Value for {key} doesn't exist in dictionary.");
                        continue;
                    }

                    var type = obj.GetType();
                    if (IsNumeric(type))
                    {
                        // For example, an int 5 becomes 5m and a float 1.5f becomes 1.5m.
                        decimal num = Convert.ToDecimal(obj);
                        item = new KeyValuePair<string, object>(key2, num);
                    }
                    else if (IsDate(type))
                    {
                        DateTime value = Convert.ToDateTime(obj);
                        // In this branch the date goes straight to ToUtc, without the
                        // ToUniversalTime step used for properties.
                        item = new KeyValuePair<string, object>(key2, value.ToUtc());
                    }
                    else if(obj is byte[] byte1)
                    {
                        // convert to base64 string to be used later in the audit
                        string encodedObj = System.Convert.ToBase64String(byte1);
                        item = new KeyValuePair<string, object>(key2, encodedObj);
                    }
                    else
                    {
                        string value2 = obj.ToString();
                        item = new KeyValuePair<string, object>(key2, value2);
                    }

                    list.Add(item);
                }
            }
            else if (m_data is String)
            {
                // A string payload yields exactly one pair keyed "Msg".
                KeyValuePair<string, object> item = new KeyValuePair<string, object>("Msg", m_data.ToString());
                list.Add(item);
            }
            else if (m_data.GetType().GetCustomAttribute<NoAuditAttribute>() == null)
            {
                // This branch is reached only when the payload's type lacks NoAudit; otherwise the
                // result is empty. Indexers, write-only properties and properties marked NoAudit
                // are filtered out before conversion.
                PropertyInfo[] properties = m_data.GetType().GetProperties();
                foreach (PropertyInfo pi in properties)
                    if (pi.CanRead && pi.GetIndexParameters().Length == 0 && pi.GetCustomAttribute<NoAuditAttribute>() == null)
                        ProcessSingleData(list, pi);
            }

            return list;
        }

        private void ProcessSingleData(IList<KeyValuePair<string, object>> out_data, PropertyInfo pi)
        {
            object obj = pi.GetValue(m_data, null);
            // Null properties are skipped silently, with no warning as in the dictionary path.
            if (obj == null)
            {
                return;
            }

            KeyValuePair<string, object> item;
            Type type = obj.GetType();
            if (IsNumeric(type))
            {
                string name = pi.Name;
                decimal value = Convert.ToDecimal(obj);
                item = new KeyValuePair<string, object>(name, value);
            }
            else if (IsDate(type))
            {
                string name = pi.Name;
                DateTime value = Convert.ToDateTime(obj);
                // ToUniversalTime treats Local and Unspecified values as local time and shifts
                // them, while values already of Utc kind stay as they are.
                item = new KeyValuePair<string, object>(name, value.ToUniversalTime().ToUtc());
            }
            else if(obj is byte[] byte1)
            {
                // convert to base64 string to be used later in the audit
                string pName = pi.Name;

                string encodedObj = System.Convert.ToBase64String(byte1);
                item = new KeyValuePair<string, object>(pName, encodedObj);
            }
            else
            {
                string name = pi.Name;
                string value2 = obj.ToString();
                item = new KeyValuePair<string, object>(name, value2);
            }

            out_data.Add(item);
        }

        public static bool IsDate(Type dateType)
        {
            // Only exact DateTime matches. DateTimeOffset, for instance, falls through to
            // ToString.
            return dateType == typeof(DateTime);
        }

        /// <summary>
        /// Values arrive boxed, and a boxed nullable reports its underlying type, so plain entries
        /// cover them. Byte, bool and char are absent and end up as text.
        /// </summary>
        public static bool IsNumeric(Type dataType) =>
            dataType == typeof(int) ||
            dataType == typeof(int?) ||
            dataType == typeof(double) ||
            dataType == typeof(double?) ||
            dataType == typeof(decimal) ||
            dataType == typeof(decimal?) ||
            dataType == typeof(long) ||
            dataType == typeof(short) ||
            dataType == typeof(float) ||
            dataType == typeof(short) ||
            dataType == typeof(int) ||
            dataType == typeof(long) ||
            dataType == typeof(uint) ||
            dataType == typeof(ushort) ||
            dataType == typeof(uint) ||
            dataType == typeof(ulong) ||
            dataType == typeof(sbyte) ||
            dataType == typeof(float);
    }
}
