using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CLM
{
    /// <summary>
    /// Data for one attribute for one presentation
    /// </summary>
    [Serializable]
    [SynchronizationIdAttribute("Id")]
    [RequestNamePropertyAttribute("Name")]
    [EntityLocalizableKeyAttribute("PresentationData")]
    public class PresentationDataVO : BEVO
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public PresentationDataVO()
        {
            // A new record gets a fresh Id. Use the Guid constructor to rebuild an existing
            // record.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PresentationDataVO(Guid pId)
        {
            Id = pId;
        }

        /// <summary>
        /// ID of presentation
        /// </summary>
        [SynchronizationAttribute]
        public Guid PresentationId { get; set; }

        /// <summary>
        /// Dashboard group item
        /// </summary>
        [SynchronizationAttribute]
        public string GroupKey { get; set; }

        /// <summary>
        /// Frame
        /// </summary>
        [SynchronizationAttribute]
        public string FrameKey { get; set; }

        /// <summary>
        /// Question
        /// </summary>
        [SynchronizationAttribute]
        public string QuestionKey { get; set; }

        /// <summary>
        /// Action
        /// </summary>
        [SynchronizationAttribute]
        public string ActionType { get; set; }

        /// <summary>
        /// Version of the presentation. This is needed since the OmniMobile supports only one presentation for frame etc. in one application version.
        /// </summary>
        [SynchronizationAttribute]
        public int PresentationVersion { get; set; }

        /// <summary>
        /// Name of the attribute
        /// </summary>
        [SynchronizationAttribute]
        public string AttributeName { get; set; }

        /// <summary>
        /// Key of the attribute
        /// </summary>
        [SynchronizationAttribute]
        public string AttributeKey { get; set; }

        /// <summary>
        /// Type of the attribute
        /// </summary>
        [SynchronizationAttribute]
        public string AttributeType { get; set; }

        /// <summary>
        /// Clone method
        /// </summary>
        /// <param name="pCloneId">True for cloning Id also</param>
        /// <returns></returns>
        public PresentationDataVO Clone(bool pCloneId, Guid pPresentationId)
        {
            // The default constructor already gives a new Id, so the Id is only overwritten when
            // pCloneId is true.
            PresentationDataVO clone = new PresentationDataVO();
            if (pCloneId)
            {
                clone.Id = Id;
            }
            // The parent id comes from the argument rather than this instance, which lets a cloned
            // presentation point its items at its own Id.
            clone.PresentationId = pPresentationId;
            clone.GroupKey = this.GroupKey;
            clone.FrameKey = this.FrameKey;
            clone.QuestionKey = this.QuestionKey;
            clone.ActionType = this.ActionType;
            clone.PresentationVersion = this.PresentationVersion;
            clone.AttributeName = this.AttributeName;
            clone.AttributeKey = this.AttributeKey;
            clone.AttributeType = this.AttributeType;
            return clone;
        }

        /// <summary>
        /// Pro <paramref name="pOther"/> zjistí, zda se jedná o totožný záznam
        /// </summary>
        /// <param name="pOther"></param>
        /// <returns></returns>
        public bool IsDuplicate(PresentationDataVO pOther)
        {
            // AttributeName, AttributeType and Id are not compared, so two records that differ
            // only in those fields still count as duplicates. Passing null for pOther throws.
            if (pOther.ActionType != ActionType) { return false; }
            if (pOther.AttributeKey != AttributeKey) { return false; }
            if (pOther.FrameKey != FrameKey) { return false; }
            if (pOther.GroupKey != GroupKey) { return false; }
            if (pOther.PresentationId != PresentationId) { return false; }
            if (pOther.PresentationVersion != PresentationVersion) { return false; }
            if (pOther.QuestionKey != QuestionKey) { return false; }
            return true;
        }

        /// <inheritdoc/>
        public override AtVO Clone(bool pCloneId)
        {
            // Keeps the current parent presentation. Call the two-argument overload to move the
            // clone under a different parent.
            return Clone(pCloneId, PresentationId);
        }

    }
}
