/*
 * Wraps a SalesDataSearchDto together with a list of column name strings.
 */
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Queries.SalesData
{
    public class SearchXmlQuery
    {
        public SalesDataSearchDto Search { get; set; }
        public List<String> Columns { get; set; }
    }
}
