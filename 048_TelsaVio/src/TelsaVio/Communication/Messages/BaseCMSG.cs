/*
 * Round-trips a message's simple public members through XML by reflection. Serialize writes each
 * non-null public instance field and property of type int, string, Guid, bool or DateTime as a
 * child element of a root named after the runtime type's full name. Deserialize resolves that name
 * back to a type, creates it with its parameterless constructor and assigns each child element to
 * the member of the same name. Both sides choose members through the same type filter, so a member
 * of any other type, such as an array, is neither written nor read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace TelsaVio.Communication.Messages
{
    /// <summary>
    /// Universal class for all comunication messages
    /// </summary>
    /// <returns></returns>
    [Serializable]
    public abstract class BaseCMSG : object
    {
        /// <summary>
        /// Fields are listed before properties, so when a field and a property share a name,
        /// Deserialize finds the field first. For DataSyncStatCMSG this yields HasData,
        /// SyncScriptId, TurnOffConstraintsForScript, ChunkNo and IsLastChunk, and leaves out the
        /// SyncEntitiesStat array.
        /// </summary>
        private IEnumerable<MemberInfo> GetPropertiesToSerialization()
        {
            var retVal = GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.FieldType == typeof (int) || f.FieldType == typeof (string) || f.FieldType == typeof (Guid) || f.FieldType == typeof (bool) || f.FieldType == typeof (DateTime))
                .Cast<MemberInfo>().ToList();

            retVal.AddRange(GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(f => f.PropertyType == typeof (int) || f.PropertyType == typeof (string) || f.PropertyType == typeof (Guid) || f.PropertyType == typeof (bool) || f.PropertyType == typeof (DateTime))
                .Cast<MemberInfo>());

            return retVal;
        }


        /// <summary>
        /// Converts CMSG object to XML
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // Members holding null are absent from the dictionary. A null string therefore
            // produces no element, and on reading that member keeps whatever its declaration
            // assigns.
            var propDic = GetPropertiesWithValues();
            var xmldoc = new XmlDocument();
            // The root element name is the only type information in the output, and Deserialize
            // depends on it to choose the class to create.
            xmldoc.LoadXml(string.Format("<{0} />", GetType().FullName));
            foreach (var prop in propDic)
            {
                var propNode = xmldoc.CreateElement(prop.Key);
                // DateTime is written with the invariant culture so that the invariant TryParse in
                // Deserialize can read it back. Other types use their default ToString; a bool,
                // for example, becomes True or False, which Convert.ToBoolean accepts.
                if (prop.Value.GetType() == typeof (DateTime))
                    propNode.InnerText = ((DateTime) prop.Value).ToString(CultureInfo.InvariantCulture);
                else
                    propNode.InnerText = prop.Value.ToString();
                xmldoc.DocumentElement.AppendChild(propNode);
            }
            return xmldoc.InnerXml;
        }

        /// <summary>
        /// Converts XML to CMSG object
        /// </summary>
        /// <returns></returns>
        public static BaseCMSG Deserialize(string xml)
        {
            var xmldoc = new XmlDocument();
            xmldoc.LoadXml(xml);
            var typeName = xmldoc.DocumentElement.Name;
            // Type.GetType with a name that carries no assembly qualifier searches only this
            // assembly and the core library. If nothing is found it returns null, and
            // CreateInstance then throws.
            var type = Type.GetType(typeName);
            var obj = (BaseCMSG) Activator.CreateInstance(type);

            var properties = obj.GetPropertiesToSerialization();

            foreach (XmlElement node in xmldoc.DocumentElement.ChildNodes)
            {
                var propertyName = node.Name;
                var prop = properties.FirstOrDefault(p => p.Name == propertyName);
                // Elements whose name matches no serializable member are skipped.
                if (prop == null) continue;

                // Any conversion failure is swallowed by the empty catch. That member stays at its
                // constructed value and the loop moves on to the next element, so the object is
                // returned even if some elements failed.
                try
                {
                    object value;
                    if (prop is FieldInfo)
                    {
                        var field = (FieldInfo) prop;
                        if (field.FieldType == typeof (bool)) value = Convert.ToBoolean(node.InnerText);
                        else if (field.FieldType == typeof (string)) value = node.InnerText;
                        else if (field.FieldType == typeof (int)) value = Convert.ToInt32(node.InnerText);
                        else if (field.FieldType == typeof (Guid)) value = new Guid(node.InnerText);
                        else if (field.FieldType == typeof (DateTime))
                        {
                            var dt = DateTime.MinValue;
                            // Invariant parsing matches what Serialize writes. Text it rejects
                            // falls back to Convert.ToDateTime, which parses with the current
                            // culture.
                            if (DateTime.TryParse(node.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) value = dt; // ISO date
                            else value = Convert.ToDateTime(node.InnerText); // VS ToString() date
                        }
                        else throw new ArgumentOutOfRangeException("FieldType", string.Format("Unknown type: '{0}' of property: '{1}'", field.FieldType.Name, field.Name));
                        field.SetValue(obj, value);
                    }
                    else if (prop is PropertyInfo)
                    {
                        var property = (PropertyInfo) prop;
                        if (property.PropertyType == typeof (bool)) value = Convert.ToBoolean(node.InnerText);
                        else if (property.PropertyType == typeof (string)) value = node.InnerText;
                        else if (property.PropertyType == typeof (int)) value = Convert.ToInt32(node.InnerText);
                        else if (property.PropertyType == typeof (Guid)) value = new Guid(node.InnerText);
                        else if (property.PropertyType == typeof (DateTime))
                        {
                            var dt = DateTime.MinValue;
                            if (DateTime.TryParse(node.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) value = dt; // ISO date
                            else value = Convert.ToDateTime(node.InnerText); // VS ToString() date
                        }
                        else throw new ArgumentOutOfRangeException("PropertyType", string.Format("Unknown type: '{0}' of property: '{1}'", property.PropertyType.Name, property.Name));
                        property.SetValue(obj, value, null);
                    }
                }
                catch {}
            }
            return obj;
        }

        /// <summary>
        /// Gets all property names with property values of the CMSG object
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, object> GetPropertiesWithValues()
        {
            // Value-type members always yield a boxed value, so only null strings are left out.
            var dic = new Dictionary<string, object>();
            var properties = GetPropertiesToSerialization();
            foreach (var prop in properties)
            {
                object value = null;

                if (prop is FieldInfo)
                {
                    var field = (FieldInfo) prop;
                    value = field.GetValue(this);
                }
                else if (prop is PropertyInfo)
                {
                    var property = (PropertyInfo) prop;
                    value = property.GetValue(this, null);
                }

                if (value != null) dic.Add(prop.Name, value);
            }
            return dic;
        }
    }
}
