using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Atachment objekt
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    public class TrialAttachmentVO : Welvolor.Dalnetix.AdminTool.VO.BEVO
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TrialAttachmentVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID patameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public TrialAttachmentVO(Guid pId)
            : this()
        {
            // The chained default constructor generates a random Id first, and this line replaces
            // it.
            this.Id = pId;
        }

        /// <summary>
        /// Binary Data
        /// </summary>
        [Synchronization]
        public Guid BinaryDataId { get; set; }

        /// <summary>
        /// File in binary context
        /// </summary>
        [Synchronization]
        public byte[] Data { get; set; }

        /// <summary>
        /// File name
        /// </summary>
        [Synchronization]
        public string Name { get; set; }

        /// <summary>
        /// File type
        /// </summary>
        [Synchronization]
        public string Type { get; set; }

        /// <summary>
        /// File name with extension
        /// </summary>
        public string FileName
        {
            get
            {
                // A null or empty Name gives an empty file name even when Type is set.
                if (string.IsNullOrEmpty(Name))
                    return string.Empty;

                // The dot is always added, so a null or empty Type gives a name ending in ".", for
                // example "report.".
                return Name + "." + Type;
            }
            set
            {
                // A value with no dot is ignored and leaves Name and Type unchanged; a null value
                // throws here.
                if (!value.Contains("."))
                    return;

                // The split happens at the last dot, so "scan.v2.pdf" gives Name "scan.v2" and
                // Type "pdf".
                string extension = value.Substring(value.LastIndexOf('.') + 1);
                string newName = value.Substring(0, value.LastIndexOf('.'));
                Name = newName;
                Type = extension;
            }
        }

        /// <summary>
        /// File size
        /// </summary>
        [Synchronization]
        public Int32 Size { get; set; }

        /// <summary>
        /// Order SortIndex
        /// </summary>
        [Synchronization]
        public Byte Order { get; set; }

        /// <summary>
        /// GUID of the Trial in the server database
        /// </summary>
        [Synchronization]
        public Guid TrialId { get; set; }

        /// <summary>
        /// Clone value object
        /// </summary>
        /// <param name="pCloneId">Copy Id or not</param>
        /// <returns>Cloned AT Value Object</returns>
        public TrialAttachmentVO Clone(bool pCloneId, Guid pTrialId)
        {
            TrialAttachmentVO clone = new TrialAttachmentVO();

            // Keeping the Id also keeps the binary-data reference, so the copy points at the same
            // stored file.
            if (pCloneId)
            {
                clone.Id = Id;
                clone.BinaryDataId = BinaryDataId;
            }
            else
            {
                // A copy with a new identity also gets a new binary-data identifier, so it is not
                // linked to the original's stored data.
                clone.BinaryDataId = Guid.NewGuid();
            }


            clone.TrialId = pTrialId;
            clone.Name = Name;
            clone.Type = Type;
            clone.Size = Size;
            clone.Order = Order;
            // The byte array reference itself is assigned, so the original and the copy share the
            // same array.
            clone.Data = Data;

            return clone;
        }

        /// <summary>
        /// Cloning without a trial argument keeps the copy attached to the same trial.
        /// </summary>
        public override Common.AtVO Clone(bool pCloneId)
        {
            return Clone(pCloneId, TrialId);
        }
    }
}
