/*
 * Extension methods that turn an object into a DataContractSerializer XML string and back, both
 * using root name "data", an empty namespace and DBNull as a known type so the two sides agree.
 */
using System;
using System.IO;
using System.Xml;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    public static class SerializationExtensions
    {
        public static string Serialize<T>(this T obj) {
                // Uses the runtime type, so a derived object serializes with its own contract; a
                // null obj throws here.
                System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer (obj.GetType (), "data", "", new Type[] { typeof (DBNull) });
                using (StringWriter output = new StringWriter ())
                {
                    using (XmlTextWriter writer = new XmlTextWriter (output))
                    {
                        serializer.WriteObject (writer, obj);
                        return output.ToString ();
                    }
                }
            }
        public static T Deserialize<T>(this string serialized) {

            var serializer = new System.Runtime.Serialization.DataContractSerializer (typeof(T), "data", "", new Type[] { typeof (DBNull) });

            using (StringReader input = new StringReader (serialized))
            {
                using (XmlTextReader reader = new XmlTextReader(input))
                {
                    // DTDs are rejected and no external resource is resolved while reading.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    reader.XmlResolver = null;
                    return (T)serializer.ReadObject (reader);
                }
            }

        }
    }
}
