/*
 * Adapts a list of row dictionaries to IDataAdapter by storing it in the untyped Data property.
 */
using Welvolor.Templates;
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace WebClient.Mobile.Models.Dashboard
{
    public class DashboardCustomContentList : IDataAdapter
    {
        /// <summary>
        /// XML output is not offered; every call throws NotSupportedException.
        /// </summary>
        public System.Xml.XPath.IXPathNavigable GetXmlData()
        {
            throw new NotSupportedException();
        }

        public Object Data { get; set; }

        public IList<Dictionary<String, Object>> List
        {
            // Returns null whenever Data holds anything other than an IList of dictionaries;
            // setting List simply replaces Data.
            get => Data as IList<Dictionary<String, Object>>;
            set => Data = value;
        }
    }
}
