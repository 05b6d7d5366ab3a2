/*
 * Holds one data row: five text labels (rep, region, product, molecule, package) and an array of
 * values. ToString joins the five labels with spaces and leaves out Values.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

public class FentafenSkImsDataRow
{
    public string RepName { get; set; }
    public string Region { get; set; }
    public string Product { get; set; }
    public string Molecule { get; set; }
    public string Package { get; set; }
    public string[] Values { get; set; }

    public override string ToString()
    {
        // A null label becomes empty text, so missing fields produce doubled spaces rather than an
        // exception.
        return $"{RepName} {Region} {Product} {Molecule} {Package}";
    }
}
