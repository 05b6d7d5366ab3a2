namespace Welvolor.Dalnetix.AdminTool.VO.DBGen
{
    /// <summary>
    /// Object returned after successful registration of a job request
    /// </summary>
    public class GenJobResult
    {
        #region Properties (3)

        /// <summary>
        /// Job id issued upon registering of a successful submission
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Download code issued upon completion of a job
        /// </summary>
        public string DownloadCode { get; set; }

        /// <summary>
        /// Current status of the job
        /// </summary>
        public JobStatus Status { get; set; }

        #endregion Properties
    }

}
