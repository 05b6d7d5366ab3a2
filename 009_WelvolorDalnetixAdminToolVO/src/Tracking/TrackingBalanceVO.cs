using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

#region Class Data Transfer Object (DTO): TrackingBalanceVO - binding object derived from PropertyChanged

/// <summary>
/// TrackingBalance binding object.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
[RequestNameProperty(nameof(TrackingBalanceVO.Name))]
[EntityLocalizableKey("Tracking balance")]
public class TrackingBalanceVO : BEVO
{
    /// <summary>
    /// Creates a new instance of <see cref="TrackingBalanceVO"/>.
    /// </summary>
    public TrackingBalanceVO()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates a new instance of <see cref="TrackingBalanceVO"/>.
    /// </summary>
    public TrackingBalanceVO(Guid pId)
    {
        Id = pId;
    }

    #region Public properties

    /// <summary>
    /// Gets or sets the value of TrackingPeriodId.
    /// </summary>
    [Synchronization]
    public Guid? TrackingPeriodId
    { get; set; }

    /// <summary>
    /// Gets or sets the value of CarId.
    /// </summary>
    [Synchronization]
    public Guid? CarId
    { get; set; }

    /// <summary>
    /// Needed for reports
    /// </summary>
    [Synchronization]
    public Guid? CarIdForLicensePlate
    {
        // Alias of CarId with no setter; it shares CarId's value.
        get { return CarId; }
    }

    /// <summary>
    /// Gets or sets the value of StartKM.
    /// </summary>
    [Synchronization]
    public int StartKM
    { get; set; }

    /// <summary>
    /// Gets or sets a value of StartTankVolume.
    /// </summary>
    [Synchronization]
    public double? StartTankVolume
    { get; set; }

    /// <summary>
    /// Gets or sets a value of EndTankVolume.
    /// </summary>
    [Synchronization]
    public double? EndTankVolume
    { get; set; }

    /// <summary>
    /// Gets or sets a value of KilometerBonus.
    /// </summary>
    [Synchronization]
    public double? KilometerBonus
    { get; set; }

    /// <summary>
    /// Needed for reports
    /// </summary>
    public string Name
    { get; set; }
    #endregion

    /// <summary>
    /// Compares only the stored balance fields; Name is ignored. A null pBalance throws a
    /// NullReferenceException. Example: two balances equal in every field but Id compare equal only
    /// when pIncludeId is false.
    /// </summary>
    public bool ValuesEqual(TrackingBalanceVO pBalance, bool pIncludeId)
    {
        if (pIncludeId)
        {
            if (Id != pBalance.Id)
            {
                return false;
            }
        }

        // Lifted comparison of nullable Guids: two nulls count as equal, and null against a value
        // counts as different.
        if (CarId != pBalance.CarId)
        {
            return false;
        }

        if (TrackingPeriodId != pBalance.TrackingPeriodId)
        {
            return false;
        }

        if (StartKM != pBalance.StartKM)
        {
            return false;
        }

        if (KilometerBonus != pBalance.KilometerBonus)
        {
            return false;
        }

        if (StartTankVolume != pBalance.StartTankVolume)
        {
            return false;
        }

        if (EndTankVolume != pBalance.EndTankVolume)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true as soon as any single field is unset. Example: StartKM 1200, KilometerBonus 0.5
    /// and StartTankVolume null gives true. EndTankVolume is never checked.
    /// </summary>
    public bool ValuesEmpty()
    {
        if (StartKM == 0)
        {
            return true;
        }

        if ((KilometerBonus == null) || (KilometerBonus.Value == 0))
        {
            return true;
        }

        if ((StartTankVolume == null) || (StartTankVolume.Value == 0))
        {
            return true;
        }

        return false;
    }

    #region Clone methods
    /// <summary>
    /// Name is not copied, so a clone has a null Name.
    /// </summary>
    public static TrackingBalanceVO Clone(TrackingBalanceVO pGroup, bool pCloneId)
    {
        TrackingBalanceVO clone = new();

        if (pCloneId)
        {
            clone.Id = pGroup.Id;
        }

        clone.CarId = pGroup.CarId;
        clone.TrackingPeriodId = pGroup.TrackingPeriodId;
        clone.EndTankVolume = pGroup.EndTankVolume;
        clone.KilometerBonus = pGroup.KilometerBonus;
        clone.StartKM = pGroup.StartKM;
        clone.StartTankVolume = pGroup.StartTankVolume;

        return clone;
    }

    /// <summary>
    /// The override passes this object to the static copy.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        return Clone(this, pCloneId);
    }

    #endregion Clone methods

}

#endregion
