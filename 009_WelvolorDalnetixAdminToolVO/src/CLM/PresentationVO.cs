using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Newtonsoft.Json;
using System.Xml.Serialization;
using Welvolor.Dalnetix.AdminTool.VO.QuestionaireCreator;

namespace Welvolor.Dalnetix.AdminTool.VO.CLM
{
    /// <summary>
    /// Presentation information for the AT.
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Name")]
    [EntityLocalizableKeyAttribute("Presentation")]
    public class PresentationVO : BEVO
    {

        private List<PresentationDataVO> items;
        /// <summary>
        /// The index into this array is the power of 1024, so a size needs fewer than 1024^5 bytes
        /// to find a suffix. The int range keeps it well below that.
        /// </summary>
        private static readonly string[] SizeSuffixes =
                   { "bytes", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Default constructor
        /// </summary>
        public PresentationVO()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PresentationVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// Name of the page(presentation). Need Name in the VO for mobile cliend.
        /// </summary>
        [SynchronizationAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Url of the presentation.
        /// </summary>
        [SynchronizationAttribute]
        public string Url { get; set; }

        /// <summary>
        /// Presentation size accessor.
        /// </summary>
        [XmlIgnore]
        public string DataSize
        {
            get
            {
                // Zero and negative sizes skip the calculation and show as "0 bytes".
                int magnitude = 0;
                int adjustedSize = 0;
                if (DataSizeValue > 0)
                {
                    // For example, 5,000,000 gives log base 1024 of about 2.2, so magnitude is 2
                    // (MB). Shifting right by 20 gives 4, so the result is "4 MB", rounded down.
                    magnitude = (int)Math.Log(DataSizeValue, 1024);
                    adjustedSize = DataSizeValue >> (magnitude * 10);
                }
                return string.Format("{0} {1}", adjustedSize, SizeSuffixes[magnitude]);
            }
        }

        /// <summary>
        /// Presentation size without format.
        /// </summary>
        [SynchronizationAttribute]
        public int DataSizeValue { get; set; }

        /// <summary>
        /// Type of the presentation. Eg (Images / Questionaire / Video)
        /// </summary>
        [SynchronizationAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Version of the presentation.
        /// </summary>
        [SynchronizationAttribute]
        public int Version { get; set; }

        /// <summary>
        /// Icon of the presentation.
        /// </summary>
        [SynchronizationAttribute]
        public byte[] Icon { get; set; }

        /// <summary>
        /// Icon image accessor.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public Image IconImage
        {
            get
            {
                // Both null and empty byte arrays mean "no icon" and return null, not an empty
                // image.
                if (Icon == null || Icon.Length == 0) { return null; }
                // Every read decodes a new Bitmap that the caller owns. The stream is not disposed
                // here.
                return new Bitmap(new MemoryStream(Icon));
            }
            set
            {
                // Setting null clears the bytes, so a null image and a missing icon look the same.
                if (value == null)
                {
                    Icon = null;
                    return;
                }
                MemoryStream ms = new MemoryStream();
                // Whatever the source image format, it is always stored as PNG bytes.
                new Bitmap(value).Save(ms, ImageFormat.Png);
                Icon = ms.ToArray();
            }
        }

        /// <summary>
        /// Manifest. 
        /// </summary>
        [SynchronizationAttribute]
        public string Manifest { get; set; }

        /// <summary>
        /// Short summary of the presentation
        /// </summary>
        [SynchronizationAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Questionaire related to presentation type
        /// </summary>
        [SynchronizationAttribute]
        public QuestionaireVO Questionaire { get; set; }

        /// <summary>
        /// Attributes of presentation data.
        /// </summary>
        [ChildSynchronizationAttribute]
        public List<PresentationDataVO> Items { get { if (items == null) { items = new List<PresentationDataVO>(); } return items; } set { items = value; } }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public override AtVO Clone(bool pCloneId)
        {
            PresentationVO clone = new PresentationVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            clone.Name = Name;
            clone.Url = Url;
            clone.DataSizeValue = DataSizeValue;
            clone.Type = Type;
            clone.Version = Version;
            // The icon array reference is shared with the source, not copied, so changing the
            // bytes affects both objects.
            clone.Icon = Icon;
            clone.Manifest = Manifest;
            clone.Description = Description;
            // A null questionnaire stays null, so only a present one is cloned.
            if (Questionaire != null)
            {
                // cast can fail since it can be QuestionVO with Questions and QuestionPPI or Questionaire without Questions and QuestionGeneral in QA project
                clone.Questionaire = (QuestionaireVO)this.Questionaire.Clone(pCloneId);
            }
            // Each item is re-parented to clone.Id. When pCloneId is false, that is the clone's
            // new Id, not the source's.
            foreach (PresentationDataVO item in Items)
            {
                clone.Items.Add(item.Clone(pCloneId, clone.Id));
            }
            return clone;
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }

    }
}
