/*
 * Describes a distributor record with identifiers, a parent and type link, nine Idno strings and
 * three separate validity ranges, labelled SD, TO and Tender. Activity is stored as a single Flag
 * character, and Active reads and writes that flag. Both constructors start the record as active.
 * IsValid tests a date range against the three validity ranges. Clone(bool) copies every stored
 * property and carries the Id over only on request.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.SalesData;

/// <summary>
/// Value object for DistributorVO.
/// </summary>
[Serializable]
[SynchronizationId("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Distributor")]
public class DistributorVO : BEVO
{
    #region Constructor, Clone

    /// <summary>
    /// Initializes a new instance of the DistributorVO class.
    /// </summary>
    public DistributorVO()
    {
        // Setting Active to true stores 'A' in Flag, so a new distributor starts as active.
        Id = Guid.NewGuid();
        Active = true;
    }

    /// <summary>
    /// Initializes a new instance of the DistributorVO class.
    /// </summary>
    public DistributorVO(Guid pId)
    {
        // Here too the record starts as active even when an existing Id is supplied; callers
        // restoring stored data must set Flag or Active afterwards.
        Id = pId;
        Active = true;
    }

    /// <summary>InstId</summary> 
    [Synchronization]
    public Guid InstId { get; set; }

    /// <summary>Key</summary> 
    [Synchronization]
    public string Key { get; set; }

    /// <summary>SalesDataId</summary> 
    [Synchronization]
    public int SalesDataId { get; set; }

    /// <summary>Name</summary> 
    [Synchronization]
    public string Name { get; set; }

    /// <summary>Parent</summary> 
    [Synchronization]
    public Guid ParentId { get; set; }

    /// <summary>ValidFromTO</summary> 
    [Synchronization]
    public DateTime? ValidFromTO { get; set; }

    /// <summary>ValidToTO</summary> 
    [Synchronization]
    public DateTime? ValidToTO { get; set; }

    /// <summary>ValidFromSD</summary> 
    [Synchronization]
    public DateTime? ValidFromSD { get; set; }

    /// <summary>ValidToSD</summary> 
    [Synchronization]
    public DateTime? ValidToSD { get; set; }

    /// <summary>ValidFromTender</summary> 
    [Synchronization]
    public DateTime? ValidFromTender { get; set; }

    /// <summary>ValidToTender</summary> 
    [Synchronization]
    public DateTime? ValidToTender { get; set; }

    /// <summary>Type</summary> 
    [Synchronization]
    public Guid TypeId { get; set; }

    /// <summary>Flag</summary> 
    [Synchronization]
    public char Flag { get; set; }

    /// <summary>
    /// Computed from Flag: true only when Flag is 'A'. Any other character, including the default
    /// '\0' of a Flag never set, reads as false.
    /// </summary>
    public bool Active
    {
        get
        {
            return Flag == 'A';
        }
        set
        {
            // Only two values are ever written: 'A' for true and 'D' for false.
            if (value == true)
                Flag = 'A';
            else Flag = 'D';
        }
    }

    /// <summary>Idno_1</summary> 
    [Synchronization]
    public string Idno1 { get; set; }

    /// <summary>Idno_2</summary> 
    [Synchronization]
    public string Idno2 { get; set; }

    /// <summary>Idno_3</summary> 
    [Synchronization]
    public string Idno3 { get; set; }

    /// <summary>Idno_4</summary> 
    [Synchronization]
    public string Idno4 { get; set; }

    /// <summary>Idno_5</summary> 
    [Synchronization]
    public string Idno5 { get; set; }

    /// <summary>Idno_6</summary> 
    [Synchronization]
    public string Idno6 { get; set; }

    /// <summary>Idno_7</summary> 
    [Synchronization]
    public string Idno7 { get; set; }

    /// <summary>Idno_8</summary> 
    [Synchronization]
    public string Idno8 { get; set; }

    /// <summary>Idno_9</summary> 
    [Synchronization]
    public string Idno9 { get; set; }

    /// <summary>
    /// True when [dateFrom, dateTo] intersects at least one of the SD, TO or Tender ranges. The
    /// checks run in that order and stop at the first match. How open-ended null bounds are treated
    /// is up to AreDateRangesIntersecting.
    /// </summary>
    public bool IsValid(DateTime dateFrom, DateTime dateTo)
    {
        return AreDateRangesIntersecting(dateFrom, dateTo, ValidFromSD,
                ValidToSD) ||
               AreDateRangesIntersecting(dateFrom, dateTo, ValidFromTO,
                ValidToTO) ||
               AreDateRangesIntersecting(dateFrom, dateTo,
          ValidFromTender, ValidToTender);
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>AtVO clone</returns>
    public override AtVO Clone(bool pCloneId)
    {
        // The constructor first sets Flag to 'A'; the later Flag copy overwrites it, so the clone
        // ends up with the same Active state as the source.
        DistributorVO clone = new DistributorVO();
        if (pCloneId)
            clone.Id = Id;
        clone.InstId = InstId;
        clone.Key = Key;
        clone.SalesDataId = SalesDataId;
        clone.Name = Name;
        clone.ParentId = ParentId;
        clone.ValidFromTO = ValidFromTO;
        clone.ValidToTO = ValidToTO;
        clone.ValidFromSD = ValidFromSD;
        clone.ValidToSD = ValidToSD;
        clone.ValidFromTender = ValidFromTender;
        clone.ValidToTender = ValidToTender;
        clone.TypeId = TypeId;
        clone.Flag = Flag;
        clone.Idno1 = Idno1;
        clone.Idno2 = Idno2;
        clone.Idno3 = Idno3;
        clone.Idno4 = Idno4;
        clone.Idno5 = Idno5;
        clone.Idno6 = Idno6;
        clone.Idno7 = Idno7;
        clone.Idno8 = Idno8;
        clone.Idno9 = Idno9;
        return clone;
    }
    #endregion
}
