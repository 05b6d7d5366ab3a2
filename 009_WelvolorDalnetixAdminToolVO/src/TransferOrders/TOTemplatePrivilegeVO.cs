using System;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.TransferOrders;

#region Class Data Transfer Object (DTO): TOTemplatePrivilegeVO - binding object derived from PropertyChanged

/// <summary>
/// TOTemplatePrivilegeVO model binding object implements <see cref="System.ComponentModel.INotifyPropertyChanged">INotifyPropertyChanged</see>.
/// </summary>
[Serializable]
[SynchronizationId(nameof(Id))]
public class TOTemplatePrivilegeVO : BEVO
{
    /// <summary>
    /// Creates a new instance of TOTemplatePrivilegeVO
    /// </summary>
	public TOTemplatePrivilegeVO()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Creates a new instance of TOTemplatePrivilegeVO
    /// </summary>
    public TOTemplatePrivilegeVO(Guid pId)
    {
        Id = pId;
    }

    #region Private and protected members
	#endregion
    #region Public properties

    /// <summary>
    /// Gets or sets the value of TemplateId.
    /// </summary>
    [Synchronization]
    public Guid TemplateId { get; set; }

    /// <summary>
    /// Gets or sets the value of GroupId.
    /// </summary>
    [Synchronization]
    public Guid GroupId { get; set; }

    #endregion

    /// <summary>
    /// Return a copy of this instance.
    /// </summary>
    /// <param name="pCloneId">
    /// True if the object is to be cloned together with its Id.
    /// False if the object must be cloned and a new Id assigned.
    /// </param>
    /// <param name="pTemplateId">
    /// Id of the template the copy belongs to.
    /// </param>
    public TOTemplatePrivilegeVO Clone(bool pCloneId, Guid pTemplateId)
    {
        // Unlike the other Clone overrides, this one lets the caller reassign the owning template,
        // so a copied template's privileges can point at the copy.
        TOTemplatePrivilegeVO clone = new();

        if (pCloneId)
        {
            clone.Id = Id;
        }
        clone.TemplateId = pTemplateId;

        clone.GroupId = GroupId;

        return clone;
    }

    /// <summary>
    /// The override keeps the current TemplateId, so the copy stays attached to the same template.
    /// </summary>
    public override AtVO Clone(bool pCloneId)
    {
        return Clone(pCloneId, TemplateId);
    }
}

#endregion
