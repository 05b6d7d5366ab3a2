/*
 * Holds one trial period: its name, type character, optional open window, length, price, paid flag
 * and questionnaire, tied to a trial by TrialId. Date checks go through the base class. Clone
 * copies the period under a new owning trial and passes the two id maps down to the questionnaire,
 * so its sections can remap question and attachment references.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials;

[Serializable]
[SynchronizationId("Id")]
public class TrialPeriodVO : BEVO
{
    /// <summary>
    /// A new period gets a fresh Guid, while the Guid overload keeps a given id; Clone relies on
    /// the former to get a new id unless told to copy the old one.
    /// </summary>
    public TrialPeriodVO()
    {
        Id = Guid.NewGuid();
    }

    public TrialPeriodVO(Guid pId)
    {
        Id = pId;
    }

    [Synchronization]
    public string Name { get; set; }

    [Synchronization]
    public char Type { get; set; }
    [Synchronization]
    public DateTime? OpenFrom { get; set; }
    [Synchronization]
    public DateTime? OpenTo { get; set; }
    [Synchronization]
    public int? Length { get; set; }
    [Synchronization]
    public Guid? RelativeToPeriodId { get; set; }
    [Synchronization]
    public bool Active { get; set; }


    [Synchronization]
    public Guid TrialId { get; set; }

    [Synchronization]
    public byte Order { get; set; }

    [Synchronization]
    public decimal? Price { get; set; }

    /// <summary>
    /// Trial period is paid
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [Synchronization]
    public int IsPaid { get; set; }

    /// <summary>
    /// Bool view of IsPaid: only the value 1 reads as true, and setting writes 1 or 0; XmlIgnore
    /// leaves only IsPaid in XML output.
    /// </summary>
    [XmlIgnore]
    public bool IsTrialPeriodPaid
    {
        get { return IsPaid == 1; }
        set { IsPaid = value ? 1 : 0; }
    }

    [ChildSynchronization]
    public TrialQuestionaireVO Questionaire { get; set; }

    #region Helper methods
    public bool IsDateValid( DateTime pDate)
    {
        // Without both ends of the open window the date counts as invalid, so a period with only
        // OpenFrom set never accepts a date.
        if (OpenFrom == null || OpenTo == null)
            return false;
        else
            return IsDateValid(pDate, OpenFrom, OpenTo);
    }

    public bool IsDateValid(DateTime pDate, DateTime? pDateFrom, DateTime? pDateTo)
    {
        return base.IsDateValid(pDate, pDateFrom, pDateTo);
    }
    #endregion

    #region Clone method
    public TrialPeriodVO Clone(bool pCloneId, Guid pTrialId, Dictionary<Guid, Guid> attachmentDictionary, Dictionary<Guid, Guid> questionDictionary)
    {
        TrialPeriodVO vClonedSelf = new TrialPeriodVO();

        //cloned trial
        if (pCloneId)
        {
            vClonedSelf.Id = Id;
        }            

        vClonedSelf.Name = Name;
        vClonedSelf.Type = Type;
        vClonedSelf.Order = Order;
        vClonedSelf.OpenFrom = OpenFrom;
        vClonedSelf.OpenTo = OpenTo;        
        vClonedSelf.Length = Length;
        vClonedSelf.RelativeToPeriodId = RelativeToPeriodId;
        vClonedSelf.Active = Active;
        vClonedSelf.TrialId = pTrialId;
        vClonedSelf.IsPaid = IsPaid;
        vClonedSelf.Price = Price;

        // The copy's Id is settled before this call, so the questionnaire and everything below it
        // point at the copy.
        if(Questionaire != null)
            vClonedSelf.Questionaire = Questionaire.Clone(pCloneId, vClonedSelf.Id, attachmentDictionary, questionDictionary);

        return vClonedSelf;
    }
    #endregion


    public class TrialPeriodType
    {
        public char Id { get; set; }

        public string Text { get; set; }
    }
}
