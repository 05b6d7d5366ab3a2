using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

#region Class Data Transfer Object (DTO): DriverVO - binding object derived from PropertyChanged

/// <summary>
/// DriverVO model binding object implements <see cref="System.ComponentModel.INotifyPropertyChanged">INotifyPropertyChanged</see>.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
[EntityLocalizableKey("Driver")]
public class DriverVO : BEVO
{
    /// <summary>
    /// Creates a new instance of DriverVO
    /// </summary>
    public DriverVO()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates a new instance of DriverVO
    /// </summary>
    public DriverVO(Guid pId)
    {
        Id = pId;
    }

    #region Public properties

    /// <summary>
    /// Gets or sets the value of User.
    /// </summary>
    [Synchronization(CompareByProperty = true, ComparableProperty = nameof(User.Id))]
    public UsrManager.User2VO User { get; set; }

    /// <summary>
    /// Gets or sets the value of CarId.
    /// </summary>
    [Synchronization]
    public Guid CarId { get; set; }

    /// <summary>
    /// Gets or sets the value of DateValidFrom.
    /// </summary>
    [Synchronization]
    public DateTime? DateValidFrom
    {
        // DateValidFrom and DateValidTo are stored in the inherited ValidFrom and ValidTo, so
        // setting either name changes the same value.
        get { return ValidFrom; }
        set { ValidFrom = value; }
    }

    /// <summary>
    /// Gets or sets the value of DateValidTo.
    /// </summary>
    [Synchronization]
    public DateTime? DateValidTo
    {
        get { return ValidTo; }
        set { ValidTo = value; }
    }

    /// <summary>
    /// Gets or sets the value of Sorder.
    /// </summary>
    [Synchronization]
    public int Sorder { get; set; }

    /// <summary>
    /// Read-only and taken from User. It returns Guid.Empty when no user is set.
    /// </summary>
    public Guid UserId
    {
        get
        {
            if (User != null)
            {
                return User.Id;
            }

            return System.Guid.Empty;
        }
    }

    /// <summary>
    /// Read-only display name taken from User, with an empty string when no user is set.
    /// </summary>
    public string UserName
    {
        get
        {
            if (User != null)
            {
                return User.PersonSortname;
            }

            return string.Empty;
        }
    }

    #endregion

    /// <summary>
    /// Возвращает копию данного экземпляра
    /// </summary>
    /// <param name="pCloneId">
    /// Признак того, необходимо ли клонировать идентификатор (false - сгенерировать новый)
    /// </param>
    public override AtVO Clone(bool pCloneId)
    {
        DriverVO clone = new();

        if (pCloneId)
        {
            clone.Id = Id;
        }

        // CarId is kept. CarVO.Clone changes it afterwards for a new-car copy.
        clone.CarId = CarId;
        // The user is copied with its own Id, so a new-Id copy of a driver still refers to the
        // same user. A null user stays null.
        clone.User = (UsrManager.User2VO)User?.Clone(true);
        clone.Sorder = Sorder;
        clone.DateValidFrom = DateValidFrom;
        clone.DateValidTo = DateValidTo;
        return clone;
    }
}

#endregion
