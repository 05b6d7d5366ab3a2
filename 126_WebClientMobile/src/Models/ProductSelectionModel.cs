/*
 * Groups products under one brand for selection, each product with an optional id, a batch and an
 * amount.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebClient.Mobile.Models
{
    public class ProductModel
    {
        public Guid? ProductId { get; set; }
        public string Batch { get; set; }
        public ProductDto Product { get; set; }
        public decimal? Amount { get; set; }
    }
    public class ProductSelectionModel
    {
        public OrderedKeyNameWithExtIdDto Brand { get; set; }
        public List<ProductModel> Products { get; set; }
        /// <summary>
        /// A null Products list throws, as does a null Product reached before any promoted item; an
        /// empty list gives false.
        /// </summary>
        public bool Promoted => Products.Any(x=>x.Product.Promoted);
    }
}
