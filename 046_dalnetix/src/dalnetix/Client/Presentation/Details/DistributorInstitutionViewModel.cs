/*
 * Wraps one distributor–institution customer-code record for editing and copies it to and from
 * DistributorInstitutionCodeVO. The VO constructor keeps the incoming VO as BackupData and copies
 * its fields into the properties through Populate. EndEdit snapshots the current properties into a
 * fresh VO through CreateVO, and CancelEdit reapplies the last snapshot through Populate.
 * BeginEdit does nothing, so a snapshot exists only after construction from a VO or after an
 * EndEdit.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrders;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using dalnetix.Client.Presentation.Shared;
using TelsaVio.Core.Values;
using System;
using System.ComponentModel;

namespace dalnetix.Client.Presentation.Details;

public class DistributorInstitutionViewModel : BaseViewModel, IEditableObject
{
    public Guid Id { get; set; }
    public DistributorVO Distributor { get; set; } = null!;
    public InstitutionVO? Institution { get; set; }
    public string CustomerCode { get; set; } = null!;

    public string? CustomerName { get; set; }
    public string? CustomerStreet { get; set; }
    public string? CustomerCity { get; set; }
    public string? CustomerZip { get; set; }
    public string? CustomerIco { get; set; }
    public bool? Approved { get; set; }
    public string? ApprovedBy { get; set; }
    public string? IdNo1 { get; set; }
    public string? Note { get; set; }
    public string? Chain { get; set; }
    public UserVO? ChangeUserValidation { get; set; }
    public DateTime ValidFrom { get; set; }
    public DateTime ValidTo { get; set; }

    public DistributorInstitutionCodeVO? BackupData { get; set; }

    /// <summary>
    /// This constructor leaves BackupData null, so CancelEdit has nothing to restore until EndEdit
    /// has run at least once.
    /// </summary>
    public DistributorInstitutionViewModel()
    {}

    public DistributorInstitutionViewModel(DistributorInstitutionCodeVO vo)
    {
        // Keeping the loaded VO itself as the backup means a CancelEdit before any EndEdit
        // restores exactly the values that were loaded.
        BackupData = vo;
        Populate(vo);
    }

    private void Populate(DistributorInstitutionCodeVO vo)
    {
        Id = vo.Id;
        // Distributor and Institution are rebuilt as new objects holding only Id and name, so
        // edits to them leave the VO held in BackupData unchanged. A null vo.Distributor throws
        // here, while a null Institution simply stays null.
        Distributor = new DistributorVO { Id = vo.Distributor.Id, Name = vo.Distributor.Name };
        Institution = vo.Institution == null ? null : new InstitutionVO { Id = vo.Institution.Id, CompanyName = vo.Institution.CompanyName };
        CustomerCode = vo.CustomerCode;
        CustomerName = vo.CustomerName;
        CustomerStreet = vo.CustomerStreet;
        CustomerCity = vo.CustomerCity;
        CustomerZip = vo.CustomerZip;
        CustomerIco = vo.CustomerIco;
        Approved = vo.Approved;
        ApprovedBy = vo.ApprovedBy;
        IdNo1 = vo.IdNo1;
        Note = vo.Note;
        Chain = vo.Chain;
        ValidFrom = vo.ValidFrom;
        ValidTo = vo.ValidTo;
    }

    void IEditableObject.BeginEdit()
    {
    }

    void IEditableObject.CancelEdit()
    {
        // When a backup exists, every field is reloaded from it; ChangeUserValidation is not part of the backup,
        // so it is left untouched.
        if (BackupData != null)
            Populate(BackupData);
    }

    void IEditableObject.EndEdit()
    {
        // The snapshot is a separate VO rather than this object, so later property edits can be
        // rolled back to this committed state.
        BackupData = CreateVO();
    }

    public DistributorInstitutionCodeVO CreateVO()
    {
        // Only Id and name of the distributor and institution are carried over. When Institution
        // is null, result.Institution keeps whatever the VO constructor gave it.
        var result = new DistributorInstitutionCodeVO(Id);
        result.Distributor = new DistributorVO{Id = Distributor.Id, Name = Distributor.Name};
        if (Institution != null)
            result.Institution = new InstitutionVO{Id = Institution.Id, CompanyName = Institution.CompanyName};
        result.CustomerCode = CustomerCode;
        result.CustomerName = CustomerName;
        result.CustomerStreet = CustomerStreet;
        result.CustomerCity = CustomerCity;
        result.CustomerZip = CustomerZip;
        result.CustomerIco = CustomerIco;
        result.Approved = Approved;
        result.ApprovedBy = ApprovedBy;
        result.IdNo1 = IdNo1;
        result.Note = Note;
        result.Chain = Chain;
        result.ValidFrom = ValidFrom;
        result.ValidTo = ValidTo;
        return result;
    }
}
