/*
 * Links a trial attachment to a questionnaire section by id.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
public class TrialSectionAttachmentVO : BEVO
{
    public TrialSectionAttachmentVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialSectionAttachmentVO(Guid pId)
    {
        Id = pId;
    }
    #region Members
    [Synchronization]
    public Guid TrialAttachmentId { get; set; }

    [Synchronization]
    public Guid TrialSectionId { get; set; } 
    #endregion
    
    #region Clone method    
    /// <summary>
    /// Copies the link under pSectionId, keeping TrialAttachmentId as is; the section's Clone then
    /// swaps in the mapped attachment id when one exists. The old link id is kept only when
    /// pCloneId is true.
    /// </summary>
    public TrialSectionAttachmentVO Clone(bool pCloneId, Guid pSectionId)
    {
        TrialSectionAttachmentVO vClonedSelf = new TrialSectionAttachmentVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        vClonedSelf.TrialAttachmentId = TrialAttachmentId;
        vClonedSelf.TrialSectionId = pSectionId;                

        return vClonedSelf;
    }

    /// <summary>
    /// Keeps the same section.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, TrialSectionId);
    }
    #endregion
}
