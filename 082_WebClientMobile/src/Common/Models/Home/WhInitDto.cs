/*
 * Holds warehouse start-up data: a serializable list of operation types, each a Guid key with a
 * text value, plus four separate operation Ids that default to Guid.Empty.
 */
using Dalnetix.Core.Dto;
using Dalnetix.Warehouse.Service.Contract.Settings;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Common.Models.Home
{
    public class WhInitDto
    {
        public IEnumerable<KeyValuePairSerializable<Guid, String>> OperationTypes { get; set; }
        public Guid InventoryOperationId { get; set; }
        public Guid TransferOperationId { get; set; }
        public Guid ClosingOperationId { get; set; }
        public Guid StockInOperationId { get; set; }
    }
}
