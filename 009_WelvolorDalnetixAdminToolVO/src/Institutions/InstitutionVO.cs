using System;
using System.Collections.Generic;
using System.ComponentModel;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.Institutions;

/// <summary>
/// Value record for an institution together with its address, its units and its chain relations.
/// Synchronization matches it by Id.
/// </summary>
[Serializable]
[SynchronizationIdAttribute("Id")]
[RequestNameProperty("Name")]
[EntityLocalizableKey("Institution")]
public class InstitutionVO : BEVO
{
    #region Construct

    public InstitutionVO() : base()
    {
        Id = Guid.NewGuid();
    }

    public InstitutionVO(Guid pId) : base()
    {
        Id = pId;
    }

    #endregion

    #region Properties
    /// <summary>
    /// Institution type
    /// </summary>
    [SynchronizationAttribute]
    public Guid Type { get; set; }
    /// <summary>
    /// Institutions name
    /// </summary>
    [SynchronizationAttribute]
    public string Name { get; set; }
    /// <summary>
    /// Company type (like am, gmbh etc)
    /// </summary>
    [SynchronizationAttribute]
    public string CompType { get; set; }
    /// <summary>
    /// Sort name
    /// </summary>
    [SynchronizationAttribute]
    public string SortName
    {
        get { return Name; }
    }
    /// <summary>
    /// Print name
    /// </summary>
    [SynchronizationAttribute]
    public string PrintName
    {
        get { return Name; }
    }
    /// <summary>
    /// Free identifier no1
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo1 { get; set; }
    /// <summary>
    /// Free identifier no2
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo2 { get; set; }
    /// <summary>
    /// Free identifier no3
    /// </summary>
    [SynchronizationAttribute]
    public string IdNo3 { get; set; }
    /// <summary>
    /// The ID of address object
    /// </summary>
    [SynchronizationAttribute]
    public Guid AddressId
    {
        // This is Guid.Empty when there is no address, so a missing address is synchronized as an
        // all-zero Id.
        get
        {
            if (Address == null)
                return Guid.Empty;
            else
                return Address.Id;

        }
    }
    /// <summary>
    /// Address object
    /// </summary>
    [ChildSynchronization]
    public AddressVO Address { get; set; }
    /// <summary>
    /// A nullable int, so a value that is not set stays different from zero.
    /// </summary>
    [SynchronizationAttribute]
    public int? VDL { get; set; }
    /// <summary>
    /// Institutions Pharmacy chain
    /// </summary>
    [SynchronizationAttribute]
    public Guid PharmChainId { get; set; }
    /// <summary>
    /// ICO id number
    /// </summary>
    [SynchronizationAttribute]
    public string ICO
    {
        get;
        set;
    }
    /// <summary>
    /// DIC id number
    /// </summary>
    [SynchronizationAttribute]
    public string DIC
    {
        get;
        set;
    }
    /// <summary>
    /// IBAN number of that institution
    /// </summary>
    [SynchronizationAttribute]
    public string IBAN
    {
        get;
        set;
    }
    /// <summary>
    /// All institution units attached to the institution (subsidiaries)
    /// </summary>
    private List<InstUnitVO>? institutionUnits;

    [ChildSynchronization]
    public List<InstUnitVO> InstitutionUnits
    {
        get
        {

            if (institutionUnits == null)
                institutionUnits = new List<InstUnitVO>();
            return institutionUnits;

        }
        set { institutionUnits = value; }
    }
    /// <summary>
    /// Incharge institution chain provider
    /// </summary>
    [Browsable(false)]
    public Guid ChainProvider { get; set; }
    /// <summary>
    /// The list is created on first read, like InstitutionUnits.
    /// </summary>
    private List<BERelationInstChainVO>? chainRelations;
    /// <summary>
    /// Institution Chain properties relations
    /// </summary>
    [ChildSynchronization]
    public List<BERelationInstChainVO> ChainRelations
    {
        get
        {
            if (chainRelations == null)
                chainRelations = new List<BERelationInstChainVO>();
            return chainRelations;
        }
        set { chainRelations = value; }
    }
    /// <summary>
    /// Institutions street location
    /// </summary>
    public string? Street
    {
        // Street, City, District and Zip return null rather than empty when Address is missing, so
        // display code must allow for null.
        get
        {
            if (Address == null)
                return null;
            return Address.Line1;
        }
    }
    /// <summary>
    /// Institutions addres city location
    /// </summary>
    public string? City
    {
        get
        {
            if (Address == null)
                return null;
            return Address.City;
        }
    }
    /// <summary>
    /// Institution GEO unit name
    /// </summary>
    public string? District
    {
        get
        {
            if (Address == null)
                return null;
            return Address.GeoUnitName;
        }
    }
    /// <summary>
    /// Institution zip code
    /// </summary>
    public string? Zip
    {
        get
        {
            if (Address == null)
                return null;
            return Address.ZipCode;
        }
    }
    /// <summary>
    /// Type name
    /// </summary>
    public String InstitutionType { get; set; }
    /// <summary>
    /// SPC 
    /// </summary>
    public string? Profile1Name { get; set; }
    /// <summary>
    /// SPC value
    /// </summary>
    public string? Profile1Value { get; set; }
    /// <summary>
    /// VAC
    /// </summary>
    public string? Profile2Name { get; set; }
    /// <summary>
    /// VAC value
    /// </summary>
    public string? Profile2Value { get; set; }
    /// <summary>
    /// VLP
    /// </summary>
    public string? Profile3Name { get; set; }
    /// <summary>
    /// VLP value
    /// </summary>
    public string? Profile3Value { get; set; }
    #endregion

    #region Methods

    /// <summary>
    /// Clones an instance of current object
    /// </summary>
    /// <param name="pCloneId">indicates if id should be cloned as well</param>
    /// <returns>New instance of cloned Institution</returns>
    public override AtVO Clone(bool pCloneId)
    {
        InstitutionVO lNew = new InstitutionVO();
        if (pCloneId)
            lNew.Id = Id;
        // Exists is copied even when a new Id is generated. This differs from User2VO, which
        // copies Exists only with Ids.
        lNew.Exists = Exists;
        lNew.Type = Type;
        lNew.Name = Name;
        lNew.CompType = CompType;
        lNew.IdNo1 = IdNo1;
        lNew.IdNo2 = IdNo2;
        lNew.IdNo3 = IdNo3;
        // With new Ids, the address is also given a new Id, so the copy does not share an address
        // record with the source.
        lNew.Address = Address != null ? (AddressVO)Address.Clone(pCloneId) : null;
        lNew.VDL = VDL;
        lNew.PharmChainId = PharmChainId;
        lNew.ICO = ICO;
        lNew.DIC = DIC;
        lNew.IBAN = IBAN;
        lNew.ChainProvider = ChainProvider;
        // Units keep their InstitutionId even with new Ids, so copied units still point at the
        // source institution.
        foreach (InstUnitVO ic in InstitutionUnits)
            lNew.InstitutionUnits.Add((InstUnitVO)ic.Clone(pCloneId));
        // Chain relations keep their provider and member Ids. The copy is linked to the same
        // institutions as the source, not to itself.
        foreach (BERelationInstChainVO ic in ChainRelations)
            lNew.ChainRelations.Add((BERelationInstChainVO)ic.Clone(pCloneId));

        return lNew;
    }
    #endregion
}
