/*
 * A lookup table of operation types keyed by OperationTypeDto.Key, with lazily cached shortcuts
 * for five keys. Each shortcut reads the inherited ET indexer on first use and keeps the result in
 * a static field, so later calls skip the lookup. The keys are the same strings TransactionType
 * uses as Description values. EmptyValue is a blank operation type with an empty id and name.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace Dalnetix.Warehouse.Service.Contract.ET
{
    public class OperationTypes : ObjectWithIdEnumerationTable<OperationTypes, OperationTypeDto>
    {
        private static OperationTypeDto _closingTransfer;
        private static OperationTypeDto _inventory;
        private static OperationTypeDto _stockOut;
        private static OperationTypeDto _transfer;
        private static OperationTypeDto _stockIn;

        /// <summary>
        /// Supplies the key the base table indexes members by, so ET["STOCK_OUT"] finds the member
        /// whose Key is STOCK_OUT.
        /// </summary>
        protected override string GetMemberKey(OperationTypeDto member)
        {
            return member.Key;
        }

        public static OperationTypeDto ClosingTransfer
        {
            get
            {
                // Only a non-null result ends the null check, so if the lookup yields null the
                // next access repeats it; the four getters below follow the same pattern.
                if (_closingTransfer == null)
                {
                    _closingTransfer = ET["TRAN_CWARE"];
                }
                return _closingTransfer;
            }
        }

        public static OperationTypeDto Inventory
        {
            get
            {
                if (_inventory == null)
                {
                    _inventory = ET["INVENTORY"];
                }
                return _inventory;
            }
        }

        public static OperationTypeDto StockOut
        {
            get
            {
                if (_stockOut == null)
                {
                    _stockOut = ET["STOCK_OUT"];
                }
                return _stockOut;
            }
        }

        public static OperationTypeDto Transfer
        {
            get
            {
                if (_transfer == null)
                {
                    _transfer = ET["TRAN_WARE"];
                }
                return _transfer;
            }
        }

        public static OperationTypeDto StockIn
        {
            get
            {
                if (_stockIn == null)
                {
                    _stockIn = ET["STOCK_IN"];
                }
                return _stockIn;
            }
        }

        /// <summary>
        /// A single static instance shared by all callers, so a change to it is seen by every user;
        /// its Key stays null.
        /// </summary>
        public static OperationTypeDto EmptyValue = new OperationTypeDto()
        {
            Id = System.Guid.Empty,
            Name = string.Empty
        };
    }
}
