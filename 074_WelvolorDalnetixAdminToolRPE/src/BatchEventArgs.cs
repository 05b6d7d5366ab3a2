namespace Welvolor.Dalnetix.AdminTool.RPE
{
    /// <summary>
    /// Udavost akcie s davkou.
    /// </summary>
    public class BatchEventArgs : System.EventArgs
    {
        /// <summary>
        /// Identifikator davky.
        /// </summary>
        public int BatchId { get; private set; }
     
        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="batchId"></param>
        public BatchEventArgs(int batchId)
        {
            // The batch id is fixed at construction, so handlers see the same batch throughout
            // notification.
            BatchId = batchId;
        }
    }
}
