/*
 * Defines the base update request payload and the enumerations that describe its status and
 * action. A request carries owner, type, status, action key, timestamps, notes and original and
 * updated snapshots of a person and an institution, so the two states can be compared side by
 * side. Derived request classes reuse it. Both enums store byte values and attach codebook key
 * strings through Description attributes.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Dto;

namespace Dalnetix.UpdateRequest.Service.Contract.Dto
{
    public class UpdateRequestDto : ObjectWithIdDto
    {
        /// <summary>
        /// A non-nullable Guid, so an owner that was never set reads as Guid.Empty rather than
        /// null.
        /// </summary>
        public Guid Owner { get; set; }

        /// <summary>
        /// replycated to DramerexType from CodeBooks
        /// </summary>
        public DramerexTypeDto UpdReqType { get; set; }

        /// <summary>
        /// replycated to DramerexType (REQACTKEY) from CodeBooks
        /// </summary>
        public ReqActKey? ReqActKey { get; set; }

        /// <summary>
        /// replycated to DramerexType (REQSTATUS) from CodeBooks
        /// </summary>
        public ReqStatus ReqStatus { get; set; }

        /// <summary>
        /// Non-nullable, so a request built without it carries DateTime.MinValue; ServerTime and
        /// DateClosed below are nullable and can stay unset.
        /// </summary>
        public DateTime DateCreated { get; set; }

        public DateTime? ServerTime { get; set; }

        public DateTime? DateClosed { get; set; }

        /// <summary>
        /// Stored as an int rather than a bool, next to the nullable DateClosed.
        /// </summary>
        public int Closed { get; set; }

        /// <summary>
        /// Overeni na pozadavek. Hodnotyi je pomoci _aIniData -> "VALIDATE_EV_UPDATEREQUEST"
        /// </summary>
        public String Note { get; set; }

        public String OpNote { get; set; }

        public String AddUser { get; set; }

        /// <summary>
        /// Typ pozadavku. Viz.tabulka UprType.
        /// </summary>
        [Obsolete]
        public UprType UprType { get; set; }

        /// <summary>
        /// Person, Institution
        /// </summary>
        public PersonCompleteDto OriginalPerson { get; set; }

        /// <summary>
        /// Person, Institution
        /// </summary>
        public PersonCompleteDto UpdatedPerson { get; set; }

        /// <summary>
        /// Person, Institution
        /// </summary>
        public InstitutionCompleteDto OriginalInstitution { get; set; }

        /// <summary>
        /// Person, Institution
        /// </summary>
        public InstitutionCompleteDto UpdatedInstitution { get; set; }

        /// <summary>
        /// Použita pouze pro profily na individuální či institucionální úrovni.
        /// Profily na vlastníka se ukládají do databáze jiným způsobem.
        /// </summary>
        public List<DFValueDto> Profiles { get; set; }
    }

    /// <summary>
    /// Still used by the obsolete UprType property; members are numbered from 0 in declaration
    /// order, so CostCenter is 3 and Instructions is 4.
    /// </summary>
    [Obsolete]
    public enum UprType : byte
    {
        Person,
        Institution,
        User,
        CostCenter,
        Instructions,
    }

    /// <summary>
    /// Values follow declaration order from 0 (Submit = 0, Accept = 4, Finished = 8), so inserting
    /// or reordering members changes the stored numbers; the Description text carries the codebook
    /// key. The DTO's ReqStatus is non-nullable, so an unset status reads as Submit.
    /// </summary>
    public enum ReqStatus : byte
    {
        [System.ComponentModel.Description("SUBMIT")]
        Submit,
        [System.ComponentModel.Description("REJECT")]
        Reject,
        [System.ComponentModel.Description("NEW")]
        New,
        [System.ComponentModel.Description("NEEDMOREINFO")]
        NeedMoreInfo,
        [System.ComponentModel.Description("ACCEPT")]
        Accept,
        [System.ComponentModel.Description("INFOADDED")]
        InfoAdded,
        [System.ComponentModel.Description("SENDFORVERIFICATION")]
        SendForVerification,
        [System.ComponentModel.Description("NEEDSERVERPROCESSING")]
        NeedServerProcessing,
        [System.ComponentModel.Description("FINISHED")]
        Finished,
    }

    /// <summary>
    /// Numbered by position in the same way (NewWpl = 0, Modify = 4, Personnumberchange = 20); the
    /// 21 members fit easily in a byte. The DTO's ReqActKey is nullable, so null means no action
    /// key, unlike ReqStatus, which falls back to Submit.
    /// </summary>
    public enum ReqActKey : byte
    {
        [System.ComponentModel.Description("NEWWPL")]
        NewWpl,
        [System.ComponentModel.Description("NEWPERSNEWINST")]
        NewPersNewInst,
        [System.ComponentModel.Description("NEWPERS")]
        NewPers,
        [System.ComponentModel.Description("NEWINST")]
        NewInst,
        [System.ComponentModel.Description("MODIFY")]
        Modify,
        [System.ComponentModel.Description("MODIFPERSPARAM")]
        ModifPersParam,
        [System.ComponentModel.Description("MODIFPERSADDWP")]
        ModifPersAddWp,
        [System.ComponentModel.Description("MODIFINSTPARAM")]
        ModifInstParam,
        [System.ComponentModel.Description("MISSINGSALES")]
        MissingSales,
        [System.ComponentModel.Description("DUPLICITYPERS")]
        DuplicityPers,
        [System.ComponentModel.Description("DUPLICITYINST")]
        DuplicityInst,
        [System.ComponentModel.Description("DELETEPERS")]
        DeletePers,
        [System.ComponentModel.Description("DELETEINST")]
        DeleteInst,
        [System.ComponentModel.Description("NEWINSTUNIT")]
        NewInstUnit,
        [System.ComponentModel.Description("MODIFPERSNEWINST")]
        ModifPersNewInst,
        [System.ComponentModel.Description("DELETEWPL")]
        DeleteWpl,
        [System.ComponentModel.Description("PERSONREPORT")]
        PersonReport,
        [System.ComponentModel.Description("INSTITUTIONREPORT")]
        InstitutionReport,
        [System.ComponentModel.Description("SECONDPERSONREPORT")]
        SecondPersonReport,
        [System.ComponentModel.Description("ACTIVATION")]
        Activation,
        [System.ComponentModel.Description("PERSONNUMBERCHANGE")]
        Personnumberchange,
    }
}
