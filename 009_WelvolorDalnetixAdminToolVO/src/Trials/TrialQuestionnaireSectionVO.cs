/*
 * Represents one questionnaire section holding questions, nested child sections, conditions and
 * attachments, each list created on first read. Clone copies the subtree depth-first under new
 * questionnaire, period and parent ids. It records each question's old-to-new id in
 * questionDictionary and uses that map, plus attachmentDictionary, to point copied conditions and
 * attachments at the copied targets.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("TrialQuestionnaireSection")]
public class TrialQuestionnaireSectionVO : BEVO
{
    private List<TrialSectionAttachmentVO> attachments;
    private List<TrialSectionConditionVO> conditions;
    private List<TrialQuestionVO> questions;
    private List<TrialQuestionnaireSectionVO> sections;

    public TrialQuestionnaireSectionVO()
    {
        Id = Guid.NewGuid();
        Note = String.Empty;
    }

    public TrialQuestionnaireSectionVO(Guid pId)
    {
        Id = pId;
        Note = String.Empty;
    }


    [Synchronization]
    public string Name { get; set; }

    [Synchronization]
    public string Note { get; set; }

    [Synchronization]
    public byte Order { get; set; }

    [Synchronization]
    public Guid SectionTypeId { get; set; }
    
    [Synchronization]
    public Guid TrialQuestionaireId { get; set; }

    /// <summary>
    /// After Clone, a top-level section holds Guid.Empty here rather than null.
    /// </summary>
    [Synchronization]
    public Guid? ParentSectionId { get; set; }


    [ChildSynchronization]
    public List<TrialQuestionVO> Questions
    {
        get
        {
            if (questions == null)
                questions = new List<TrialQuestionVO>();
            return questions;
        }
        set { questions = value; }
    }

    /// <summary>
    /// ChildSections carries no ChildSynchronization attribute, unlike the other three lists.
    /// </summary>
    public List<TrialQuestionnaireSectionVO> ChildSections
    {
        get
        {
            if (sections == null)
                sections = new List<TrialQuestionnaireSectionVO>();
            return sections;
        }
        set { sections = value; }
    }

    [ChildSynchronization]
    public List<TrialSectionConditionVO> Conditions
    {
        get
        {
            if (conditions == null)
                conditions = new List<TrialSectionConditionVO>();
            return conditions;
        }
        set { conditions = value; }
    }

    [ChildSynchronization]
    public List<TrialSectionAttachmentVO> Attachments
    {
        get
        {
            if (attachments == null)
                attachments = new List<TrialSectionAttachmentVO>();
            return attachments;
        }
        set { attachments = value; }
    }

    #region Clone method    
    public TrialQuestionnaireSectionVO Clone(bool pCloneId, Guid pPeriodId, Guid pQuestionnaireId, Guid pSectionId, Dictionary<Guid, Guid> attachmentDictionary, Dictionary<Guid, Guid> questionDictionary)
    {
        TrialQuestionnaireSectionVO vClonedSelf = new TrialQuestionnaireSectionVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        vClonedSelf.Name = Name;
        vClonedSelf.Note = Note;
        vClonedSelf.Order = Order;
        vClonedSelf.SectionTypeId = SectionTypeId;
        vClonedSelf.TrialQuestionaireId = pQuestionnaireId;
        vClonedSelf.ParentSectionId = pSectionId;

        foreach (TrialQuestionVO vQuestion in Questions)
        {
            // Questions are copied first, so this section's own question ids are in the map before
            // its conditions are remapped below.
            TrialQuestionVO vClone = vQuestion.Clone(pCloneId, vClonedSelf.Id, pPeriodId, pQuestionnaireId);
            // When the section has questions, questionDictionary must be non-null and must not
            // already hold the source id, or Add throws.
            questionDictionary.Add(vQuestion.Id, vClone.Id);
            vClonedSelf.Questions.Add(vClone);
        }

        foreach (TrialQuestionnaireSectionVO vSection in ChildSections)
        {
            // Child sections are cloned before this section's conditions, so conditions here can
            // also resolve questions anywhere below this section and in sections cloned earlier.
            vClonedSelf.ChildSections.Add(vSection.Clone(pCloneId, pPeriodId, pQuestionnaireId, vClonedSelf.Id, attachmentDictionary, questionDictionary));
        }

        foreach (TrialSectionConditionVO vCondition in Conditions)
        {
            TrialSectionConditionVO c = vCondition.Clone(pCloneId, vClonedSelf.Id);
            // A question id not yet in the map, for instance one in a section cloned later, keeps
            // its original value.
            if (questionDictionary != null && questionDictionary.ContainsKey(c.TrialQuestionId))
                c.TrialQuestionId = questionDictionary[c.TrialQuestionId];
            vClonedSelf.Conditions.Add(c);
        }

        foreach (TrialSectionAttachmentVO vAttachment in Attachments)
        {
            TrialSectionAttachmentVO a = vAttachment.Clone(pCloneId, vClonedSelf.Id);
            // attachmentDictionary is only read here and maps old attachment ids to new ones; a
            // null map or an unknown id leaves the original id.
            if (attachmentDictionary != null && attachmentDictionary.ContainsKey(a.TrialAttachmentId))
                a.TrialAttachmentId = attachmentDictionary[a.TrialAttachmentId];
            vClonedSelf.Attachments.Add(a);
        }

        return vClonedSelf;
    }
    #endregion
}
