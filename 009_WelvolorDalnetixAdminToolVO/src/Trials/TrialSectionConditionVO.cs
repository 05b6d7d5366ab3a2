/*
 * Stores a section condition as an expression and a value tied to a question and a section.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
public class TrialSectionConditionVO : BEVO
{
    public TrialSectionConditionVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialSectionConditionVO(Guid pId)
    {
        Id = pId;
    }
    #region Members
    [Synchronization]
    public string Expression { get; set; }

    [Synchronization]
    public string Value { get; set; }

    [Synchronization]
    public Guid TrialQuestionId { get; set; }

    [Synchronization]
    public Guid SectionId { get; set; } 
    #endregion
   
    #region Clone method    
    /// <summary>
    /// Copies the expression, the value and the original question id under pSectionId;
    /// TrialQuestionnaireSectionVO.Clone then remaps the question id through its map.
    /// </summary>
    public TrialSectionConditionVO Clone(bool pCloneId, Guid pSectionId)
    {
        TrialSectionConditionVO vClonedSelf = new TrialSectionConditionVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        vClonedSelf.Expression = Expression;
        vClonedSelf.Value = Value;
        vClonedSelf.TrialQuestionId = TrialQuestionId; 
        vClonedSelf.SectionId = pSectionId;                

        return vClonedSelf;
    }

    /// <summary>
    /// Clones into the same section, and with no map the copy still refers to the original
    /// question.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, SectionId);
    }
    #endregion
}
