/*
 * A plain product id and key pair with value equality, suitable for use as a dictionary or set
 * key.
 */
using System;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class WarehouseProductKeyDto : IWarehouseProductKey
    {
        public WarehouseProductKeyDto()
        {
        }

        public WarehouseProductKeyDto(Guid id, string key)
        {
            ProductId = id;
            ProductKey = key;
        }

        public System.Guid ProductId { get; set; }

        public string ProductKey { get; set; }

        /// <summary>
        /// Equal only to another WarehouseProductKeyDto with the same id and the same non-empty
        /// key. A null or empty key makes an instance unequal even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var right = obj as WarehouseProductKeyDto;
            if (right == null)
            {
                return false;
            }
            if (ProductId != right.ProductId)
            {
                return false;
            }
            if (string.IsNullOrEmpty(ProductKey) || ProductKey != right.ProductKey)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the key's hash to the id's hash only when a key is present, so any two instances
        /// Equals treats as equal get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = ProductId.GetHashCode();
            if (!string.IsNullOrEmpty(ProductKey))
            {
                hash += ProductKey.GetHashCode();
            }
            return hash;
        }
    }
}
