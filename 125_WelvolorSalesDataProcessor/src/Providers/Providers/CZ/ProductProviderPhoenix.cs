/*
 * Maps each DBF record to a product: KOD goes through decimal and back to text, so "00123" becomes
 * "123", and NAZ_OBCH is trimmed, staying null when missing.
 */
using System;
using dBASE.NET;
using Dalnetix.Core;
using Welvolor.SalesDataProcessor.Domain;

namespace Welvolor.SalesDataProcessor.Providers.Providers.CZ;

public class ProductProviderPhoenix : ProductProvider
{
    public ProductProviderPhoenix(string filename) : base(filename)
    {
    }

    protected override Product ReadProduct(DbfRecord record)
    {
        return new Product
        {
            ProductCode = Convert.ToDecimal(record["KOD"]).ToString(),
            ProductName = record["NAZ_OBCH"]?.ToString().Trim()
        };
    }
}
