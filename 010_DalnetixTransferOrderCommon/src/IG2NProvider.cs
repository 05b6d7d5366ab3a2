/*
 * Contract looking up G2N calculator entries by distributor identifier and code.
 */
using System;
using System.Collections.Generic;


namespace Dalnetix.TransferOrder.Common
{
    public interface IG2NProvider
    {
        List<G2NCalculatorDto> Search(Guid distibutor, string code);
    }
}
