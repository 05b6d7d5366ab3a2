using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

#region Class Data Transfer Object (DTO): TOPrintTemplateVO - binding object derived from PropertyChanged

/// <summary>
/// TOPrintTemplateVO model binding object implements <see cref="System.ComponentModel.INotifyPropertyChanged">INotifyPropertyChanged</see>.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
[RequestNameProperty(nameof(RequestName))]
[EntityLocalizableKey("Transfer Order Print Template")]
public class TOPrintTemplateVO : BEVO
{
    /// <summary>
    /// Creates a new instance of TOPrintTemplateVO
    /// </summary>
	public TOPrintTemplateVO()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates a new instance of TOPrintTemplateVO
    /// </summary>
    public TOPrintTemplateVO(Guid pId)
    {
        Id = pId;
    }

    #region Private and protected members
	#endregion
    #region Public properties

    /// <summary>
    /// Gets or sets the value of PrintTemplateId.
    /// </summary>
    [Synchronization]
    public Guid? PrintTemplateId { get; set; }

    /// <summary>
    /// Gets or sets the value of TOTemplateId.
    /// </summary>
    [Synchronization]
    public Guid? TOTemplateId { get; set; }

    /// <summary>
    /// Gets or sets the value of FsmTypeId.
    /// </summary>
    [Synchronization]
    public Guid? FsmTypeId { get; set; }

    #endregion

    /// <summary>
    /// Return a copy of this instance.
    /// </summary>
    /// <param name="pCloneId">
    /// True if the object is to be cloned together with its Id.
    /// False if the object must be cloned and a new Id assigned.
    /// </param>
    public override AtVO Clone(bool pCloneId)
    {
        TOPrintTemplateVO clone = new();

        // Ids are only copied on request; otherwise the clone keeps the fresh Guid assigned by the
        // parameterless constructor, so it is stored as a new record.
        if (pCloneId)
        {
            clone.Id = Id;
        }

        // The three foreign keys are copied as they are, so the clone still points at the same
        // print template, transfer order template and FSM type.
        clone.PrintTemplateId = PrintTemplateId;
        clone.TOTemplateId = TOTemplateId;
        clone.FsmTypeId = FsmTypeId;

        return clone;
    }
}

#endregion
