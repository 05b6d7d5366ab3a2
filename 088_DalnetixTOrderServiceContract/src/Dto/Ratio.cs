/*
 * Holds optional paid and free counts that form a ratio.
 */
namespace Dalnetix.TOrder.Service.Contract.Dto;

public class Ratio : IRatio
{
    public int? Paid { get; set; }
    public int? Free { get; set; }

    public Ratio DeepClone()
    {
        // A memberwise copy fully duplicates both nullable int values, so the clone shares nothing
        // with the source.
        return MemberwiseClone() as Ratio;
    }
}
