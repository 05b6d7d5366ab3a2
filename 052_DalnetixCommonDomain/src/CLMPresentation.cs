using System;
using System.Xml.Serialization;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Presentation package: content, icon, manifest, status and version links.
    /// </summary>
    [Serializable]
    public class CLMPresentation : BaseObject
    {
        /// <summary>
        /// Stamps the ClmPresentation type number.
        /// </summary>
        public CLMPresentation()
        {
            BeTypeNumber = (int)BeTypes.ClmPresentation;
        }

        public virtual string Name { get; set; }
        public virtual string Url { get; set; }
        /// <summary>
        /// Package content held in memory as bytes.
        /// </summary>
        public virtual byte[] Data { get; set; }
        public virtual string Type { get; set; }
        public virtual int Version { get; set; }
        public virtual byte[] Icon { get; set; }
        /// <summary>
        /// Size held as a decimal.
        /// </summary>
        public virtual decimal Size { get; set; }
        public virtual string Manifest { get; set; }
        public virtual string FolderName { get; set; }
        public virtual string Description { get; set; }
        /// <summary>
        /// Status of the package.
        /// </summary>
        public virtual ClmStatus StatusCode { get; set; }

        /// <summary>
        /// Optional hierarchical library folder object to which the package is assigned
        /// </summary>
        public virtual StdQuestionaire Questionaire { get; set; }

        /// <summary>
        /// Latest version of this presentation.
        /// This field is assigned when data is uploaded by authoritt
        /// </summary>
        public virtual CLMPresentationVersion PublishedVersion { get; set; }

        /// <summary>
        /// Latest version of this presentation.
        /// </summary>
        public virtual CLMPresentationVersion LatestVersion { get; set; }

        /// <summary>
        /// Gets or sets the job code root that is used to match the folder structure with <see cref="Jobcode"/>.
        /// </summary>
        /// <value>
        /// The job code root that is related with the presentation's assignment and the assigned folder structure.
        /// </value>
        public virtual string JobCodeRoot { get; set; }
    }
}
