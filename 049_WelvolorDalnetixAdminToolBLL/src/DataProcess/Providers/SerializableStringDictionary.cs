using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Providers
{
    /// <summary>
    /// Column name to cell text of one spreadsheet row, stored as a DataContract XML collection
    /// (see SerializationExtensions). Reading a column that is not there gives null.
    /// </summary>
    [CollectionDataContract(ItemName = "column", KeyName = "name", ValueName = "value")]
    public class SerializableStringDictionary : Dictionary<string, string>
    {
        public new string this[string key]
        {
            get { return TryGetValue(key, out var value) ? value : null; }
            set { base[key] = value; }
        }
    }
}
