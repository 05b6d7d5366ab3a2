/*
 * Turns Excel file bytes into discount DTOs and reports problems through an out string.
 */
using System;
using System.Collections.Generic;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.GrossToNet.Import
{
    public interface IBulkImport
    {
        List<G2NDiscountDto> ImportFromExcel(Byte[] data, out string errors);
    }
}
