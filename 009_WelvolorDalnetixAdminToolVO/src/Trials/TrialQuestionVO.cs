/*
 * Describes one questionnaire question with its numbering, flags, type, placement ids, answer
 * options and notification conditions. Its numeric range is kept two ways: as the packed
 * Constraint string and as the MinValue, MaxValue and OutOfRangeAllowed fields. Setting Constraint
 * parses it into the fields, while setting any field marks the string dirty so the Constraint
 * getter rebuilds it. Clone copies the question under given section, period and questionnaire ids
 * and clones its options and conditions under the copy's id.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("TrialQuestion")]
public class TrialQuestionVO : BEVO
{
    /// <summary>
    /// Constraint layout is an optional leading '*', the minimum, ';', then the maximum; for
    /// example "*1;10" gives min "1", max "10" and out-of-range answers allowed.
    /// </summary>
    private const char ConstraintRangeSeparator = ';';
    private const char ConstraintOutOfRangeFlag = '*';

    private List<TrialNotificationConditionVO> conditions;
    private List<TrialQuestionOptionVO> options;
    /// <summary>
    /// Set by any range field setter and never cleared, so once a field has changed, every
    /// Constraint read rebuilds the string from the fields.
    /// </summary>
    private bool isConstraintDirty;
    private string constraint;
    private string minValue;
    private string maxValue;
    private bool outOfRangeAllowed;

    public TrialQuestionVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialQuestionVO(Guid pId)
    {
        Id = pId;
    }

    [Synchronization]
    public byte No { get; set; }

    [Synchronization]
    public bool AnswerRequired { get; set; }

    [Synchronization]
    public bool Sae { get; set; }

    [Synchronization]
    public bool HasAttachment { get; set; }

    [Synchronization]
    public string Text { get; set; }

    [Synchronization]
    public Guid QuestionTypeId { get; set; }

    [Synchronization]
    public Guid SectionId { get; set; }

    [Synchronization]
    public Guid TrialQuestionnaireId { get; set; } 

    [Synchronization]
    public Guid QuestionGroupId { get; set; }

    [Synchronization]
    public string PlaceholderKey { get; set; }

    /// <summary>
    /// TrialPeriodId carries no Synchronization attribute, unlike the other placement ids.
    /// </summary>
    public Guid TrialPeriodId { get; set; }

    /// <summary>
    /// Question is counted
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [Synchronization]
    public int IsCounted { get; set; }

    [Synchronization]
    public string Constraint
    {
        // While not dirty, the stored string is returned as assigned, so a value such as "5" comes
        // back unchanged even though the fields hold min "5" and an empty max.
        get
        {
            if (isConstraintDirty)
            {
                constraint = GetConstraintString();
            }

            return constraint;
        }
        set
        {
            // Assigning the current string returns early, so assigning null to a new question
            // leaves the range fields null rather than empty.
            if (constraint == value)
                return;

            constraint = value;
            minValue = GetRangeMin(constraint);
            maxValue = GetRangeMax(constraint);
            outOfRangeAllowed = IsOutOfRangeAllowed(constraint);
        }
    }

    public string MinValue
    {
        get
        {
            return minValue;
        }
        // Changing the minimum, for example to "2" on "*1;10", makes the next Constraint read
        // return "*2;10".
        set
        {
            if (minValue == value)
                return;

            minValue = value;
            isConstraintDirty = true;
        }
    }

    public string MaxValue
    {
        get
        {
            return maxValue;
        }
        set
        {
            if (maxValue == value)
                return;

            maxValue = value;
            isConstraintDirty = true;
        }
    }

    public bool OutOfRangeAllowed
    {
        get
        {
            return outOfRangeAllowed;
        }
        set
        {
            if (outOfRangeAllowed == value)
                return;

            outOfRangeAllowed = value;
            isConstraintDirty = true;
        }
    }

    [XmlIgnore]
    public bool UseForStatistics
    {
        // Only IsCounted equal to 1 reads as true; XmlIgnore keeps this bool out of XML, which
        // carries IsCounted instead.
        get { return IsCounted == 1; }
        set { IsCounted = value ? 1 : 0; }
    }

    [ChildSynchronization]
    public List<TrialQuestionOptionVO> Options
    {
        get
        {
            if (options == null)
                options = new List<TrialQuestionOptionVO>();

            return options;
        }
        set { options = value; }
    }

    [ChildSynchronization]
    public List<TrialNotificationConditionVO> Conditions
    {
        get
        {
            if (conditions == null)
                conditions = new List<TrialNotificationConditionVO>();

            return conditions;
        }
        set { conditions = value; }
    }

    #region Clone method    
    public TrialQuestionVO Clone(bool pCloneId, Guid pSectionId, Guid pPeriodId, Guid pQuestionnaireId)
    {
        TrialQuestionVO vClonedSelf = new TrialQuestionVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }

        vClonedSelf.No = No;
        vClonedSelf.AnswerRequired = AnswerRequired;
        vClonedSelf.Sae = Sae;
        vClonedSelf.HasAttachment = HasAttachment;
        vClonedSelf.Text = Text;
        vClonedSelf.QuestionTypeId = QuestionTypeId;
        vClonedSelf.QuestionGroupId = QuestionGroupId;
        vClonedSelf.SectionId = pSectionId;
        vClonedSelf.TrialQuestionnaireId = pQuestionnaireId;
        vClonedSelf.TrialPeriodId = pPeriodId;
        vClonedSelf.PlaceholderKey = PlaceholderKey;
        vClonedSelf.IsCounted = IsCounted;
        // Reading Constraint here rebuilds it if dirty, and the copy's setter parses it back into
        // the copy's range fields, so both views match in the copy.
        vClonedSelf.Constraint = Constraint;

        foreach (TrialQuestionOptionVO vOption in Options)
        {
            // Options and conditions are attached to the copy's id, which equals the original only
            // when pCloneId is true.
            vClonedSelf.Options.Add(vOption.Clone(pCloneId, vClonedSelf.Id));
        }

        foreach (TrialNotificationConditionVO vCondition in Conditions)
        {
            vClonedSelf.Conditions.Add(vCondition.Clone(pCloneId, vClonedSelf.Id));
        }

        return vClonedSelf;
    }

    public override Common.AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, SectionId, TrialPeriodId, TrialQuestionnaireId);
    }
    #endregion

    #region Helper methods
    private string GetConstraintString()
    {
        // With both bounds empty there is no constraint and null is returned; with only a minimum
        // of "3" the result is "3;".
        if (string.IsNullOrEmpty(MinValue) && string.IsNullOrEmpty(MaxValue))
        {
            return null;
        }
        return $"{(OutOfRangeAllowed ? ConstraintOutOfRangeFlag.ToString() : string.Empty)}{MinValue}{ConstraintRangeSeparator}{MaxValue}";
    }
    private string[] GetRangeValues(string constraint)
    {
        if (string.IsNullOrEmpty(constraint))
            return null;

        // Every '*' is removed, not only a leading one, before splitting on ';'.
        var c = constraint.Replace(ConstraintOutOfRangeFlag.ToString(), "");
        return c.Split(ConstraintRangeSeparator);
    }
    private string GetRangeMin(string constraint)
    {
        var rv = GetRangeValues(constraint);
        if (rv == null || rv.Length < 1)
        {
            return string.Empty;
        }
        return rv[0];
    }

    private string GetRangeMax(string constraint)
    {
        var rv = GetRangeValues(constraint);
        // A maximum exists only for exactly two parts: "5" or "1;2;3" give an empty maximum, while
        // the minimum is still the first part.
        if (rv == null || rv.Length != 2)
        {
            return string.Empty;
        }
        return rv[1];
    }
    private bool IsOutOfRangeAllowed(string constraint)
    {
        if (!string.IsNullOrEmpty(constraint))
        {
            if (constraint.StartsWith(ConstraintOutOfRangeFlag.ToString()))
            {
                return true;
            }
        }
        return false;
    }

    #endregion Helper methods
}
