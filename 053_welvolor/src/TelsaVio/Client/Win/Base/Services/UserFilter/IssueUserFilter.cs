/*
 * Stores an issue search as a saved user filter. The base class writes the shared Id, Name and
 * flag elements, and this class writes and reads the IssueSearchDto under an IssueSearch element.
 * CreateFilter builds an empty filter and fills it from a stored XML string, and getKey gives the
 * key under which these records are stored.
 */
using System.Xml;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.SearchObjects;
using Dalnetix.Issues.Contract.Dto;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
    /// <summary>
    /// Class for users' issue saved filters
    /// </summary>
    public class IssueUserFilter : BaseUserFilter
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(IssueSearchDto));

        private IssueSearchDto _SearchObject = new IssueSearchDto();
        public IssueUserFilter()
        {
        }

        public static IssueUserFilter CreateFilter(string xmlData)
        {
            var filter = new IssueUserFilter();
            filter.ReadXml(xmlData);
            return filter;
        }

        public IssueSearchDto SearchObject
        {
            get
            {
                return _SearchObject;
            }
            set
            {
                _SearchObject = value;
            }
        }

        public override string getKey()
        {
            return "USER_FILTER_ISSUE";
        }

        protected override void ReadChildXml(System.Xml.Linq.XElement root)
        {
            // The element name must match the one used in WriteChildXml. If this throws, the base
            // parser logs it and SearchObject keeps the empty IssueSearchDto it started with.
            SearchObject = root.Element("IssueSearch").Deserialize<IssueSearchDto>();
        }

        protected override void WriteChildXml(XmlWriter writer)
        {
            writer.Serialize("IssueSearch", SearchObject);
        }
    }
}
