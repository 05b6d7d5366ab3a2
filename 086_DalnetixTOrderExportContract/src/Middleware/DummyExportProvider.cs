/*
 * An export provider named "Dummy", reachable through a shared static Instance. Both Export and
 * CheckStatus throw NotImplementedException on every call.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Export.Contract.Middleware;

class DummyExportProvider : IExportProvider
{
    public static DummyExportProvider Instance = new DummyExportProvider();

    public string Name => "Dummy";

    public void CheckStatus(List<TransferOrderDto> orders) => throw new NotImplementedException();

    public void Export(List<TransferOrderDto> orders) => throw new NotImplementedException();
}
