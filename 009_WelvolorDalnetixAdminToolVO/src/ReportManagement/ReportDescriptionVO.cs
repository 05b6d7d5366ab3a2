using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportManagement
{
    /// <summary>
    /// Class for the report description in different languages
    /// </summary>
    public class ReportDescriptionVO : ICloneable
    {
        /// <summary>
        /// Language code
        /// </summary>
        public string Lang { get; set; }

        /// <summary>
        /// Report description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Clone
        /// </summary>
        public ReportDescriptionVO Clone(bool pCloneId)
        {
            // pCloneId has no effect, because this type has no Id.
            return new ReportDescriptionVO()
            {
                Lang = Lang,
                Description = Description
            };
        }

        #region ICloneable Members
        /// <summary>
        /// Clone object
        /// </summary>
        public object Clone()
        {
            // A shallow copy is enough here, since the object holds only two strings.
            return (ReportDescriptionVO)MemberwiseClone();
        }
        #endregion
    }
}
