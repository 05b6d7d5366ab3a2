/*
 * Holds an attachment as a filename and a byte array, both marked for synchronization.
 */
using System.Diagnostics.CodeAnalysis;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Administration
{
    [SynchronizationId("Id")]
    [RequestNameProperty("Filename")]
    [EntityLocalizableKey("Attachment")]
    [Serializable]
    public class AttachmentVO : BEVO
    {
        public AttachmentVO()
        {
            this.Id = Guid.NewGuid();
        }

        public AttachmentVO(Guid pId)
        {
            this.Id = pId;
        }


        #region public properties

        [Synchronization]
        public byte[] CompressedData { get; set; }

        [Synchronization]
        public string Filename { get; set; }

        #endregion

        #region methods

        /// <summary>
        /// The copy shares the same CompressedData array rather than a duplicate, so a change to
        /// its bytes shows in both objects. The Id is copied only when CloneIdentifier is true.
        /// </summary>
        public override AtVO Clone(bool CloneIdentifier)
        {
            var c = new AttachmentVO();

            if (CloneIdentifier)
            {
                c.Id = this.Id;
            }

            c.CompressedData = this.CompressedData;

            c.Filename = this.Filename;

            return c;
        }
        #endregion
    }
}
