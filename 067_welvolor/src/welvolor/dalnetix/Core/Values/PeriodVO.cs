/*
 * Holds one period with its key, name, type and date range. It orders periods by start date, so
 * lists of them sort chronologically. Only members marked DataMember are included in data-contract
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using TelsaVio.Core.Values;


namespace welvolor.dalnetix.Core.Values
{
  [Serializable]
  [DataContract]
  public class PeriodVO : BaseVO, IComparable<PeriodVO>
  {
    /// <summary>
    /// Has no DataMember, so data-contract serialization leaves it out.
    /// </summary>
    private int _assignmentsCount;
    private PeriodTypeVO _periodType = new PeriodTypeVO();
    private string _key = "";
    private string _name = "";
    private DateTime _dateTo;
    private DateTime _dateFrom;

    public PeriodVO()
    {
    }

    public PeriodVO(Guid pID)
    {
      Id = pID;
    }

    /// <summary>
    /// Poet priradench objektov
    /// </summary>
    public virtual int AssignmentsCount
    {
      get { return _assignmentsCount; }
      set { _assignmentsCount = value; }
    }

    /// <summary>
    /// Typ obdobia
    /// </summary>
    [DataMember]
    public virtual PeriodTypeVO PeriodType
    {
      get { return _periodType; }
      set { _periodType = value; }
    }

    /// <summary>
    /// Name of PeriodType
    /// </summary>
    public virtual string PeriodTypeName
    {
      get
      {
        // Returns an empty string when PeriodType was set to null. The field otherwise starts as a
        // new PeriodTypeVO.
        if (_periodType != null)
        {
          return _periodType.TypeName;
        }
        return "";
      }
    }

    [DataMember]
    public virtual string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Poradov slo
    /// </summary>
    [DataMember]
    public virtual string Key
    {
      get { return _key; }
      set { _key = value; }
    }

    [DataMember]
    public virtual DateTime DateFrom
    {
      get { return _dateFrom; }
      set { _dateFrom = value; }
    }

    [DataMember]
    public virtual DateTime DateTo
    {
      get { return _dateTo; }
      set { _dateTo = value; }
    }

    /// <summary>
    /// Fixed at 3800 for every instance, and the empty setter ignores assigned values.
    /// </summary>
    public override int BeTypeNumber
    {
      get { return 3800; }
      set { }
    }


    /// <summary>
    /// Compares only DateFrom, so two periods that start at the same moment compare as 0 even if
    /// their DateTo, key or name differ. For example, a period starting on the 1st sorts before one
    /// starting on the 2nd. other must be non-null.
    /// </summary>
    public virtual int CompareTo(PeriodVO other)
    {
      if (DateFrom < other.DateFrom)
      {
        return -1;
      }
      if (DateFrom > other.DateFrom)
      {
        return 1;
      }

      return 0;
    }

  }
}
