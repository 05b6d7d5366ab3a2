/*
 * One offer with a name, a description and a validity window, read from an offer element.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
    internal class Offer
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public static Offer Deserialize(XElement el)
        {
            var dateTo = el.Element("dateTo").Value;
            var dateFrom = el.Element("dateFrom").Value;
            // An empty dateFrom or dateTo leaves that end open as DateTime.MinValue or MaxValue,
            // so an offer with both empty spans every date. Dates that are present must be in
            // yyyy-MM-dd form.
            return new Offer()
            {
                Name = el.Element("name").Value,
                Description = el.Element("description").Value,
                From = string.IsNullOrEmpty(dateFrom) ? DateTime.MinValue : DateTime.ParseExact(dateFrom, "yyyy-MM-dd", null),
                To = string.IsNullOrEmpty(dateTo) ? DateTime.MaxValue : DateTime.ParseExact(dateTo, "yyyy-MM-dd", null)
            };
        }
    }
}
