using System;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Va CLM platform annotation
    /// </summary>
    public class ClmComment : Core.Domain.BaseObject
    {
        /// <summary>
        /// Stamps the ClmComment type number. PosX, PosY, PosW and PosH are fractions of the
        /// presentation outline, for example 0.25 for a quarter of the width; null means not
        /// positioned.
        /// </summary>
        public ClmComment()
        {
            BeTypeNumber = (int)BeTypes.ClmComment;
        }

        /// <summary>
        /// Id of the Xamarin excutable (file name as UUID for some reason)
        /// </summary>
        public virtual Guid CommentId { get; set; }

        /// <summary>
        /// Id of the Call, Plan or Account that results of this execution referencing.
        /// </summary>
        public virtual Guid ContractId { get; set; }

        /// <summary>
        /// Version id of the Xamarin excutable set.
        /// </summary>
        public virtual CLMPresentationVersion Version { get; set; }

        /// <summary>
        /// Id of the version that the comment is on
        /// </summary>
        public virtual Guid? VersionId { get; set; }

        /// <summary>
        /// Question Id for or null if the execution was stopped before any questionaire was executed.
        /// </summary>
        public virtual string SlideId { get; set; }

        /// <summary>
        /// X location as a percentage in decimal from the left and right of the presentation outline on the user interface
        /// </summary>
        public virtual double? PosX { get; set; }

        /// <summary>
        /// Y location as a percentage in decimal from the top and bottom of the presentation outline on the user interface
        /// </summary>
        public virtual double? PosY { get; set; }

        /// <summary>
        /// Width of comment clicable x=x, y=y, w, h as a percentage in decimal from the top and bottom of the presentation outline on the user interface
        /// </summary>
        public virtual double? PosW { get; set; }

        /// <summary>
        /// Height of comment clicable as a percentage in decimal from the top and bottom of the presentation outline on the user interface
        /// </summary>
        public virtual double? PosH { get; set; }
    }
}
