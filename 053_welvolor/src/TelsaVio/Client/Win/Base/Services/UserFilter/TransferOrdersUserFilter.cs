/*
 * Holds a saved transfer order search and converts it to and from XML as a single TOSearch
 * element. The factory fills a new filter through the inherited ReadXml. The child overrides read
 * and write that one section under a matching name.
 */
using System.Xml;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.SearchObjects;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Values.TransferOrders;

namespace TelsaVio.Client.Win.Base.Services.UserFilter
{
	public class TransferOrdersUserFilter : BaseUserFilter
	{
		static readonly XmlSerializer Serializer = new XmlSerializer(typeof(TOSearchVO));

		public TransferOrdersUserFilter()
		{ }

		public static TransferOrdersUserFilter CreateTransferOrdersFilter(string xmlData)
		{
			TransferOrdersUserFilter userFilter = new TransferOrdersUserFilter();
			userFilter.ReadXml(xmlData);
			return userFilter;
		}

		/// <summary>
		/// Starts as an empty search, so a new filter never exposes a null section before any XML
		/// is read.
		/// </summary>
		TOSearchVO _TOSearch = new TOSearchVO();
		public TOSearchVO TOSearch
		{
			get { return _TOSearch; }
			set { _TOSearch = value; }
		}
		public override string getKey()
		{
			return "USER_FILTER_TO";
		}
		protected override void ReadChildXml(XElement root)
		{
			// The element name here must match the one WriteChildXml writes.
			this.TOSearch = welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Deserialize<TOSearchVO>(root.Element("TOSearch"));
		}

		protected override void WriteChildXml(XmlWriter writer)
		{
			welvolor.dalnetix.Core.Values.SearchObjects.SerializationHelper.Serialize(writer, "TOSearch", this.TOSearch);
		}
	}
}
