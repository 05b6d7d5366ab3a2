/*
 * Models a period's questionnaire as a tree of sections, each with questions and child sections.
 * Questions flattens the tree depth-first and AllSections flattens it breadth-first. Clone
 * rebuilds the tree under a new period while filling and reading the shared question and
 * attachment id maps.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("TrialQuestionaire")]
public class TrialQuestionaireVO : BEVO
{
    private List<TrialQuestionnaireSectionVO> sections;

    public TrialQuestionaireVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialQuestionaireVO(Guid pId)
    {
        Id = pId;
    }

    [Synchronization]
    public Guid TrialPeriodId { get; set; }    

    public List<TrialQuestionnaireSectionVO> Sections
    {
        get
        {
            if (sections == null)
                sections = new List<TrialQuestionnaireSectionVO>();
            return sections;
        }
        set { sections = value; }
    }

    /// <summary>
    /// Built fresh on each read, so adding to the returned list changes no section; the order is
    /// each top section's own questions, then its children's, recursively.
    /// </summary>
    public List<TrialQuestionVO> Questions
    {
        get
        {
            List<TrialQuestionVO> vList = new List<TrialQuestionVO>();
            foreach (TrialQuestionnaireSectionVO vSection in Sections)
            {
                vList.AddRange(getQuestions(vSection));
            }
            return vList;
        }
    }

    [ChildSynchronization]
    public List<TrialQuestionnaireSectionVO> AllSections
    {
        get
        {
            List<TrialQuestionnaireSectionVO> vList = new List<TrialQuestionnaireSectionVO>();
            List<TrialQuestionnaireSectionVO> vFinalList = new List<TrialQuestionnaireSectionVO>();
            vList.Clear();
            vList.AddRange(Sections);
            // Works as a queue: for top sections A (children A1, A2) and B (child B1), the result
            // is A, B, A1, A2, B1.
            while (vList.Count > 0)
            {
                vFinalList.Add(vList[0]);
                vList.AddRange(vList[0].ChildSections);
                vList.RemoveAt(0);
            }           
            return vFinalList;
        }

    }


    #region Private methods
    private List<TrialQuestionVO> getQuestions(TrialQuestionnaireSectionVO pSec)
    {
        List<TrialQuestionVO> vList = new List<TrialQuestionVO>(pSec.Questions);
        foreach (TrialQuestionnaireSectionVO vSec in pSec.ChildSections)
        {
            vList.AddRange(getQuestions(vSec));
        }
        return vList;
    }
    #endregion

    #region Clone method    
    public TrialQuestionaireVO Clone(bool pCloneId, Guid pPeriodId, Dictionary<Guid, Guid> attachmentDictionary, Dictionary<Guid, Guid> questionDictionary)
    {
        TrialQuestionaireVO vClonedSelf = new TrialQuestionaireVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        // The copy points at pPeriodId, not at the original period.
        vClonedSelf.TrialPeriodId = pPeriodId;

        foreach (TrialQuestionnaireSectionVO vSection in Sections)
        {
            // Top sections get Guid.Empty as parent. The same two dictionaries go to every
            // section, so question ids mapped in earlier sections are visible to later ones.
            vClonedSelf.Sections.Add(vSection.Clone(pCloneId, pPeriodId, vClonedSelf.Id, Guid.Empty, attachmentDictionary, questionDictionary));
        }

        return vClonedSelf;
    }
    #endregion
}
