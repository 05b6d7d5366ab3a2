namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// Sales volume and number of sales rows of one week.
    /// </summary>
    public class VolumeAndCount
    {
        public double? Volume { get; set; }
        public int? Count { get; set; }
    }
}
