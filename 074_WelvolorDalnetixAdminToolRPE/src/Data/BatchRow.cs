/*
 * Mutable data row for a batch, carrying its status id, add and change audit stamps, an optional
 * validity window, a flag character and its requests.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE.Data
{
    public class BatchRow
    {
        public int BatchId { get; set; }
        public int BatchStatusId { get; set; }
        public string Name { get; set; }
        public string Note { get; set; }
        public DateTime AddDate { get; set; }
        public string AddUser { get; set; }
        public DateTime ChangeDate { get; set; }
        public string ChangeUser { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public char Flag { get; set; }

        /// <summary>
        /// Each new instance starts with an empty collection, not null, so requests can be added or
        /// enumerated at once.
        /// </summary>
        public RequestRowCollection Requests { get; set; } = new RequestRowCollection();
    }
}
