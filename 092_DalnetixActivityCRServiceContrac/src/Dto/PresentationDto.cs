namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System.Collections.Generic;
    using Dalnetix.Core.Dto;

    /// <summary>
    /// Presentation DTO Class
    /// </summary>
    public class PresentationDto : ObjectWithIdDto
    {
        /// <summary>
        /// The name identifies the actual presentation, for example questionnaire, product, dynamic field, etc.
        /// The name acts as versioning, for example questionnaire@@1, questionaire@@2, etc. When using publish
        /// that name will be changed to questionaire and will be visible on the device.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// This is the URL path on the device where the presentation data is located.
        /// </summary>
        public virtual string Url { get; set; }

        /// <summary>
        /// The data is a JSON structure containing all the information needed to run the presentation on the device.
        /// </summary>
        public virtual string Data { get; set; }

        /// <summary>
        /// Type of presentation, for example questionaire, product, etc.
        /// </summary>
        public virtual string Type { get; set; }

        public virtual int Version { get; set; }

        /// <summary>
        /// The Clm related data to access for the presentation
        /// </summary>
        public virtual IList<ClmDataDto> CLMData { get; set; }
    }
}
