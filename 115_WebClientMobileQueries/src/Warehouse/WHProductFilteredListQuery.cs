/*
 * Search text with a list of ProductModel objects, a sort column, a page and an optional srcWhId;
 * unlike ProductFilterListQuery, products are full models rather than Guids.
 */
using System.Collections.Generic;
using System;
using Dalnetix.Warehouse.Service.Contract.Dto;
using WebClient.Mobile.Models;

namespace WebClient.Mobile.Queries.Warehouse
{
    public class WHProductFilteredListQuery
    {
        public string search { get; set; }
        public IList<ProductModel> products { get; set; }
        public string sortcolumn { get; set; }
        public int? page { get; set; }
        public Guid? srcWhId { get; set; }
    }
}
