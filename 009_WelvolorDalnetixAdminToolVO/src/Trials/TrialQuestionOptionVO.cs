/*
 * Stores one answer option of a trial question: its text, sort order and owning question id.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("TrialQuestionOption")]
public class TrialQuestionOptionVO : BEVO
{
    public TrialQuestionOptionVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialQuestionOptionVO(Guid pId)
    {
        Id = pId;
    }

    [Synchronization]
    public string Text { get; set; }

    [Synchronization]
    public byte Order { get; set; }

    [Synchronization]
    public Guid TrialQuestionId { get; set; } 

    #region Clone method    
    /// <summary>
    /// Copies text and order under pQuestionId, keeping the old id only when pCloneId is true;
    /// TrialQuestionVO.Clone passes the copied question's id here, so options follow their new
    /// parent.
    /// </summary>
    public TrialQuestionOptionVO Clone(bool pCloneId, Guid pQuestionId)
    {
        TrialQuestionOptionVO vClonedSelf = new TrialQuestionOptionVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        vClonedSelf.Text = Text;
        vClonedSelf.Order = Order;
        vClonedSelf.TrialQuestionId = pQuestionId;

        return vClonedSelf;
    }

    /// <summary>
    /// Without a new parent, the copy stays under the same question.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, TrialQuestionId);
    }
    #endregion
}
