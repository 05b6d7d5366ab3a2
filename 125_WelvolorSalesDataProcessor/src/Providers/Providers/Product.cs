/*
 * Holds a product code and name read from a file.
 */
using dBASE.NET;

// ReSharper disable InconsistentNaming

namespace Welvolor.SalesDataProcessor.Providers.Providers
{
    public class Product
    {
        public string ProductCode   { get; set; }
        public string ProductName   { get; set; }
    }
}
