/*
 * Carries a setting that pairs products with distributors over optional date ranges, along with
 * the distributor and product lists to choose them from.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class DisableProductsForDistributorModuleSettingDto
    {
        public List<DistributorSelectorDto> Distributors { get; set; }
        public List<KeyValuePair<Guid, string>> Products { get; set; }

        /// <summary>
        /// Each row pairs one ProductId with one DistributorId, and either date may be null.
        /// </summary>
        public List<SettingRow> Rows { get; set; }

        public class SettingRow
        {
            public Guid ProductId { get; set; }
            public Guid DistributorId { get; set; }
            public DateTime? DateFrom { get; set; }
            public DateTime? DateTo { get; set; }
        }

        public class DistributorSelectorDto
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public Guid? ParentId { get; set; }
        }
    }
}
