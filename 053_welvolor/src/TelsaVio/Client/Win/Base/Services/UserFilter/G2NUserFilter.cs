/*
 * Stores a gross-to-net discount search as a saved user filter. The base class handles the shared
 * Id, Name and flag elements, and this class writes and reads the DiscountSearchDto under a
 * G2NSearch element. CreateFilter rebuilds a filter from a stored XML string, and getKey gives the
 * storage key that UserFilterToolbar uses to find these records.
 */
using Dalnetix.GrossToNet.Contract.Dto;
using System.Xml.Serialization;
using System.Xml;
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
    public class G2NUserFilter : BaseUserFilter
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DiscountSearchDto));

        private DiscountSearchDto _SearchObject = new DiscountSearchDto();
        public G2NUserFilter()
        {
        }

        public static G2NUserFilter CreateFilter(string xmlData)
        {
            var filter = new G2NUserFilter();
            filter.ReadXml(xmlData);
            return filter;
        }
        
        public DiscountSearchDto SearchObject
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
            return "USER_FILTER_G2N";
        }

        protected override void ReadChildXml(System.Xml.Linq.XElement root)
        {
            // The element name must match the one written by WriteChildXml. If deserializing
            // throws, the base parser logs the error and the empty DiscountSearchDto from the
            // field initializer is kept.
            SearchObject = root.Element("G2NSearch").Deserialize<DiscountSearchDto>();
        }

        protected override void WriteChildXml(XmlWriter writer)
        {
            writer.Serialize("G2NSearch", SearchObject);
        }
    }
}
