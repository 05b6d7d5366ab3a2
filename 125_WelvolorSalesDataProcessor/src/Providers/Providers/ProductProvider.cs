/*
 * Opens the dBASE file named at construction and turns each of its records into a Product through
 * the subclass's ReadProduct, returning a list.
 */
using System.Collections.Generic;
using System.Linq;
using Welvolor.SalesDataProcessor.Providers.Utils;

namespace Welvolor.SalesDataProcessor.Providers.Providers;

public abstract class ProductProvider(string filename)
{
    private readonly string _filename = filename;

    public List<Product> GetAllProducts()
    {
        var dbf = DbfUtil.OpenDbf(_filename);
        return dbf.Records.Select(ReadProduct).ToList();
    }

    protected abstract Product ReadProduct(dBASE.NET.DbfRecord reader);
}
