/*
 * Carries criteria for product searches and product lists: name, types, codes and flags.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductSearchFilterDto
    {
        public ProductSearchFilterDto()
        {
            B2BOnly = false;
            IncludePrice = false;
        }

        /// <summary>
        /// Does not chain to the parameterless constructor, so B2BOnly stays null here rather than
        /// false; IncludePrice is false either way as the bool default.
        /// </summary>
        public ProductSearchFilterDto(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Chains only to the name constructor, so B2BOnly is null here too.
        /// </summary>
        public ProductSearchFilterDto(string name, IList<Guid> types) : this (name)
        {
            Types = types;
        }

        public string Name { get; set; }
        public bool? B2BOnly { get; set; }
        public IList<Guid> Types { get; set; }
        public bool IncludePrice { get; set; }
        public int? Sukl { get; set; }
        public string Ean { get; set; }
        public bool? ActiveOnly { get; set; }
    }
}
