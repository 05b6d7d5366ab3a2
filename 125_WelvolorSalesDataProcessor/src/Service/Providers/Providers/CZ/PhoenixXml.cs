/*
 * Reads the whole XML file into Phoenix.results and yields one SalesInputRow for each result item,
 * copying the product, date, quantity and customer fields. Items marked "R" get a negated
 * quantity. The price is the quantity times the unit price, and it is set only when the unit price
 * is not zero.
 */
using Welvolor.SalesDataProcessor.Providers.Providers;
using Welvolor.SalesDataProcessor.Providers.Providers.CZ;
using Welvolor.SalesDataProcessor.Providers.Providers.InputFileProviders;
using System.Xml.Serialization;

namespace Welvolor.SalesDataProcessor.Service.Providers.Providers.CZ;

public class PhoenixXml : Phoenix_v1
{
    /// <summary>
    /// Each instance creates its own serializer, and that serializer is reused for every file the
    /// instance reads.
    /// </summary>
    private readonly XmlSerializer _serializer = new( typeof(Phoenix.results));
    public PhoenixXml()
    {
        ProcessAsReader = false;
    }

    public override IEnumerable<SalesInputRow> ReadSales(InputFileInfo fileInfo)
    {
        Phoenix.results results;
        using( var fs = File.OpenRead(fileInfo.DownloadPath))
        {
            // The whole document is deserialized and the file is closed before the first row is
            // yielded.
            results = (Phoenix.results)_serializer.Deserialize( fs );
        }
        foreach (var xmlItem in results.result)
        {
            SalesInputRow parsed = new SalesInputRow() {
                ProductCode = xmlItem.kod.ToString(),
                ProductName = xmlItem.nazev,
                Date = xmlItem.datum,
                Quantity = (int)xmlItem.mnozstvi,

            };
            parsed.Pharmacy.PlaceCode = xmlItem.cispart.ToString();
            parsed.Pharmacy.PlaceName = xmlItem.jmeno;
            parsed.Pharmacy.PlaceAddress = xmlItem.ulice;
            parsed.Pharmacy.PlaceCity = xmlItem.mesto;
            parsed.Pharmacy.PlaceIco = xmlItem.ico;
            parsed.Pharmacy.PlacePostalCode = xmlItem.psc;
            if(xmlItem.ret == "R")
                parsed.Quantity = - parsed.Quantity;

            // When pcena is zero, Price keeps the default that SalesInputRow gives it.
            if(xmlItem.pcena != 0)
                parsed.Price = xmlItem.mnozstvi * xmlItem.pcena;

            yield return parsed;
        }
    }
}
