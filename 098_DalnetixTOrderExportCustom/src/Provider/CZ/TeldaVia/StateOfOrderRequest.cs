/*
 * getStateofOrder request that adds optional filters to the header after the user and test
 * elements: a stateOrder element when only queued orders are wanted, and dateFrom and dateTo when
 * set.
 */
using System;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal class StateOfOrderRequest : Request
	{
		public bool OrdersInQueueOnly { get; set; }

		public DateTime? DateFrom { get; set; }

		public DateTime? DateTo { get; set; }

		public override MethodType Method
		{
			get { return MethodType.getStateofOrder; }
		}

		protected override XDocument Serialize(XDocument doc)
		{
			if (OrdersInQueueOnly)
			{
				// The state text comes from OrderRequest.MapOrderStateToString, so it matches the
				// text that mapping gives for Queue.
				var stateOrderElement = new XElement("stateOrder", OrderRequest.MapOrderStateToString(OrderState.Queue));
				doc.Element("request").Element("header").Add(stateOrderElement);
			}

			if (DateFrom.HasValue)
			{
				// Only the date is sent; the time of day is dropped.
				var dateFromElement = new XElement("dateFrom", DateFrom.Value.ToString("yyyy-MM-dd"));
				doc.Element("request").Element("header").Add(dateFromElement);
			}

			if (DateTo.HasValue)
			{
				var dateToElement = new XElement("dateTo", DateTo.Value.ToString("yyyy-MM-dd"));
				doc.Element("request").Element("header").Add(dateToElement);
			}

			return doc;
		}
	}
}
