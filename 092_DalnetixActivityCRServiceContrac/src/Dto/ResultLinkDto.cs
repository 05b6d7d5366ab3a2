namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    /// <summary>
    /// Named link attached to a questionnaire result. Its Id is a string, not a Guid.
    /// </summary>
    public class ResultLinkDto
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url { get; set; }
    }
}
