/*
 * Stores a contract search as a saved user filter. The base class writes the shared Id, Name and
 * flag elements, and this class adds a ContractSearch element that holds the serialized
 * ContractSearchVO and reads it back. CreateContractUserFilter builds an empty filter and fills it
 * from a stored XML string, and getKey gives the key under which these records are saved and
 * looked up.
 */
using System.Xml;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.SearchObjects;
using TelsaVio.Core.Values.Finance.Contract;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
    /// <summary>
    /// Class for users' contract saved filters
    /// </summary>
    public class ContractUserFilter : BaseUserFilter
    {
        public ContractUserFilter()
            : base()
        {
            // A new filter starts with an empty search object, so it can be written before any
            // search is assigned.
            ContractSearch = new ContractSearchVO();
        }

        public static ContractUserFilter CreateContractUserFilter(string xmlData)
        {
            var filter = new ContractUserFilter();
            filter.ReadXml(xmlData);
            return filter;
        }

        public ContractSearchVO ContractSearch { get; set; }

        public override string getKey()
        {
            return "USER_FILTER_CONTRACT";
        }

        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ContractSearchVO));

        protected override void ReadChildXml(System.Xml.Linq.XElement root)
        {
            // If this throws, the base parser logs the error and the filter keeps the search
            // object made in the constructor.
            ContractSearch = root.Element("ContractSearch").Deserialize<ContractSearchVO>();
        }

        protected override void WriteChildXml(XmlWriter writer)
        {
            writer.Serialize("ContractSearch", ContractSearch);
        }
    }
}
