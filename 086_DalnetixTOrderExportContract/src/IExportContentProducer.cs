/*
 * Turns a batch of orders into export text, given the export time and a sequence number.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract;

public interface IExportContentProducer
{
    string ProduceContent(List<TransferOrderDto> list, DateTime exportTime, int sequenceNumber);
}
