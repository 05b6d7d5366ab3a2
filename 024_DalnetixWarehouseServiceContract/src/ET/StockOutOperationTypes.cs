/*
 * A separate operation-type table keyed by OperationTypeDto.Key like OperationTypes, exposing only
 * a cached STOCK_OUT shortcut and its own EmptyValue.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace Dalnetix.Warehouse.Service.Contract.ET
{
    public class StockOutOperationTypes : ObjectWithIdEnumerationTable<StockOutOperationTypes, OperationTypeDto>
    {
        private static OperationTypeDto _stockout;

        protected override string GetMemberKey(OperationTypeDto member)
        {
            return member.Key;
        }

        /// <summary>
        /// Read from ET on first access and kept in the static field once non-null, like the
        /// shortcuts in OperationTypes.
        /// </summary>
        public static OperationTypeDto StockOut
        {
            get
            {
                if (_stockout == null)
                {
                    _stockout = ET["STOCK_OUT"];
                }
                return _stockout;
            }
        }

        /// <summary>
        /// Shared static instance with an empty id and name; Key stays null.
        /// </summary>
        public static OperationTypeDto EmptyValue = new OperationTypeDto()
        {
            Id = System.Guid.Empty,
            Name = string.Empty
        };
    }
}
