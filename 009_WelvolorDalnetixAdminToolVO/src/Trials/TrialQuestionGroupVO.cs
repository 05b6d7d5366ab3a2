/*
 * Groups trial questions by name under a trial, with a question list created on first read.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("TrialQuestionGroup")]
public class TrialQuestionGroupVO : BEVO
{
    private List<TrialQuestionVO> questions;

    public TrialQuestionGroupVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialQuestionGroupVO(Guid pId)
    {
        Id = pId;
    }

    [Synchronization]
    public string Name { get; set; }

    [Synchronization]
    public Guid TrialId { get; set; }

    public List<TrialQuestionVO> Questions
    {
        get
        {
            // Reading Questions never yields null; a null assigned through the setter is replaced
            // by an empty list on the next read.
            if (questions == null)
                questions = new List<TrialQuestionVO>();
            return questions;
        }
        set { questions = value; }
    }

    #region Clone method    
    /// <summary>
    /// Deep-copies the group under pTrialId. Each question copy keeps its own section, period and
    /// questionnaire ids, since only the owning trial changes here, and gets a new id unless
    /// pCloneId is true.
    /// </summary>
    public TrialQuestionGroupVO Clone(bool pCloneId, Guid pTrialId)
    {
        TrialQuestionGroupVO vClonedSelf = new TrialQuestionGroupVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        vClonedSelf.Name = Name;
        vClonedSelf.TrialId = pTrialId;

        foreach (TrialQuestionVO vQuestion in Questions)
        {
            vClonedSelf.Questions.Add(vQuestion.Clone(pCloneId, vQuestion.SectionId, vQuestion.TrialPeriodId, vQuestion.TrialQuestionnaireId));
        }

        return vClonedSelf;
    }

    /// <summary>
    /// The base-class overload clones into the same trial and returns the copy as Common.AtVO.
    /// </summary>
    public override Common.AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, TrialId);
    }
    #endregion
}
