using System;
using System.Collections.Generic;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

#region Class Data Transfer Object (DTO): CarVO - binding object derived from PropertyChanged

/// <summary>
/// CarVO model binding object.
/// Read only: No.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
[RequestNameProperty(nameof(Caption))]
[EntityLocalizableKey("Car")]
public class CarVO : BEVO
{
    /// <summary>
    /// Creates a new instance of CarVO.
    /// </summary>
    public CarVO()
    {
        Id = Guid.NewGuid();
        // Vin starts as an empty string, not null. Plate and Caption stay null until they are set.
        Vin = string.Empty;
    }

    /// <summary>
    /// Creates a new instance of CarVO.
    /// </summary>
    public CarVO(Guid pId)
    {
        Id = pId;
        Vin = string.Empty;
    }

    #region Private and protected members

    /// <summary>
    /// Backing field stays null until DriverList is read, and the getter then creates an empty
    /// list.
    /// </summary>
    private List<DriverVO> driverList;

    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets the value of Plate.
    /// </summary>
    [Synchronization]
    public string Plate
    { get; set; }

    /// <summary>
    /// Gets or sets a value of FuelTypeId.
    /// </summary>
    [Synchronization]
    public Guid? FuelTypeId
    { get; set; }

    /// <summary>
    /// Gets or sets a value of Caption.
    /// </summary>
    [Synchronization]
    public string Caption
    { get; set; }

    /// <summary>
    /// Gets or sets a value of IsSpare.
    /// </summary>
    [Synchronization]
    public bool IsSpare
    { get; set; }

    /// <summary>
    /// Gets or sets a value of Consumption.
    /// </summary>
    [Synchronization]
    public double? Consumption
    { get; set; }

    /// <summary>
    /// Gets or sets a value of TankVolume.
    /// </summary>
    [Synchronization]
    public int? TankVolume
    { get; set; }

    /// <summary>
    /// Gets or sets a value of VIN no. 
    /// </summary>
    [Synchronization]
    public string Vin
    { get; set; }

    /// <summary>
    /// Car is deactivated when deactivation date is different than null
    /// </summary>
    public bool Deactivated
    { get; set; }

    /// <summary>
    /// Gets or sets a value of DriverVOList.
    /// </summary>
    [ChildSynchronization]
    public List<DriverVO> DriverList
    {
        get
        {
            if (driverList == null)
            {
                driverList = [];
            }

            return driverList;
        }
        set { driverList = value; }
    }

    /// <summary>
    /// Gets or sets the starting balance of the car.
    /// </summary>
    public TrackingBalanceVO StartingBalance { get; set; }
    #endregion

    /// <summary>
    /// Return a copy of this instance of CarVO.
    /// </summary>
    /// <param name="pCloneId">
    /// True if the object is to be cloned together with its Id.
    /// False if the object must be cloned and a new Id assigned.
    /// </param>
    public override AtVO Clone(bool pCloneId)
    {
        CarVO clone = new();

        if (pCloneId)
        {
            clone.Id = Id;
        }

        clone.Caption = Caption;
        clone.Consumption = Consumption;
        clone.FuelTypeId = FuelTypeId;
        clone.IsSpare = IsSpare;
        clone.Plate = Plate;
        clone.TankVolume = TankVolume;
        clone.Vin = Vin;
        // Drivers are first cloned with their Ids kept, because for an exact copy they must stay
        // the same records.
        foreach (var drv in DriverList)
        {
            DriverVO cloneDrv = (DriverVO)drv.Clone(true);
            // For a new car, each driver gets a new Id and is moved to the new car's Id. Otherwise
            // the copied drivers would still point at the original car.
            if (!pCloneId)
            {
                cloneDrv.Id = Guid.NewGuid();
                cloneDrv.CarId = clone.Id;
            }

            clone.DriverList.Add(cloneDrv);
        }
        // StartingBalance is not copied, so the clone starts with a null balance.
        clone.Deactivated = Deactivated;
        return clone;
    }
}

#endregion
