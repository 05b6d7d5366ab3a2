namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// One error of a processed report file, with the raw row it was met on when there is one.
    /// </summary>
    public class ErrorRowResult
    {
        public string Message { get; set; }
        public string RawData { get; set; }
    }
}
