/*
 * Holds one update request: the action it asks for, its status, the owning user, up to three
 * referenced value objects, and free-text data and notes. Both enums are byte-backed, and the four
 * static Map methods translate them to and from short upper-case string keys. Status, Action and
 * the three object references are marked XmlIgnore, so an XmlSerializer writes StatusKey,
 * ActionKey and the Id and BE type number properties in their place. Those derived properties have
 * empty setters, so deserializing them never rebuilds the referenced objects.
 */
using TelsaVio.Core.Values;
using System;
using System.Xml.Serialization;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Summary description for UpdateRequestVO.
	/// </summary>
    public class UpdateRequestVO : BaseVO
    {
        #region UpdateRequestAction enum

        /// <summary>
        /// Byte-backed, so every member must stay at or below 255. Members from
        /// ADD_DUPLICIT_INSTITUTION on have no explicit value and continue counting from 33, so
        /// ADD_DUPLICIT_INSTITUTION is 34 and InstitutionEmailAddress is 83. Inserting a member in
        /// that run renumbers everything after it, while appending at the end keeps the existing
        /// numbers.
        /// </summary>
        public enum UpdateRequestAction : byte
        {
            Unknown = 0,
            Modify = 1,
            Delete = 2,
            NewPerson = 3,
            NewInstitution = 4,
            NewWorkplace = 5,
            NewPersonNewInstitution = 6,
            NewUser = 7,
            NewCostCenter = 8,
            NewInstitutionUnit = 9,
            ModifyPerson = 10,
            ModifyPersonParametres = 11,
            ModifyPersonAddWorkplace = 12,
            ModifyPersonNewInstitution = 13,
            ModifyInstitutionParametres = 14,
            DeletePerson = 15,
            DeleteInstitution = 16,
            DeleteWorkplace = 17,
            ReportDuplicityPerson = 18,
            ReportDuplicityInstitution = 19,
            ReportMissingSales = 20,
            ModifyInstitutionUnit = 21,

            /// <summary>
            /// Explicit numbering resumes at 22, right after ModifyInstitutionUnit = 21, so the
            /// numbered block stays contiguous.
            /// </summary>
            NewActivity = 22,
            ModifyActivity = 23,
            DeleteActivity = 24,
            Activate = 25,
            ChangeHierarchy = 26,
            ChangeSaleAreas = 27,
            ChangeSpecialty = 28,
            ChangeTarget = 29,
            ChangeWorkplace = 30,
            Duplicity = 31,
            DuplicityInstitution = 32,
            MissingSaleAreas = 33,
            ADD_DUPLICIT_INSTITUTION,
            UPDATE_DUPLICIT_INSTITUTION,
            MERGE_DUPLICIT_INSTITUTION,
            UPDATE_INSTITUTION_TO_INDIVIDUAL,
            UPDATE_INSTITUTION_TO_INSTITUTION,
            UPDATE_INSTITUTION_TO_MIXED,
            UPDATE_INSTITUTION_TO_DOCTORAL,
            DEACTIVATE_INSTITUTION,
            ADD_DUPLICIT_PERSON,
            UPDATE_DUPLICIT_PERSON,
            MERGE_DUPLICIT_PERSON,
            DEACTIVATE_PERSON,
            AccountAcceptanceRequest,
            AccountLinkData,
            ChangeInstitutionInactivity,
            Other,
            exSadExDt,
            Mistake_Gender,
            InternChangeRequest,
            Upgrade_Distribution_Network,
            SwitchPersonCompany,
            ResolveDuplicity,
            RenewExpireDistributionNetwork,
            NonRegularEvents,
            NewClone,
            NewBranch,
            MarkForDeletionPerson,
            InternAccountRequest,
            ExtendNRPeriod,
            Edit_Workplace__Unit_Selected,
            Edit_Workplace__Type_Selected,
            Duplicity_Person_NewInstitution,
            Do_Not_Renew_Distribution_Network,
            ClosePerson,
            CloseInstitutionBranch,
            CloseInstitution,
            ChangeStatus,
            Add_Inst_Unit_Workplace,
            AccountRequest,
            AccountChangeRequest,
            ThirdGroupAccountRequest,
            ModifyPayment,
            PersonFunction,
            PersonDynFlds,
            InstitutionChamberLegalStatus,
            InstitutionLegalCommitteeData,
            InstitutionRelatedPersons,
            InstitutionBankMap,
            InstitutionDynFlds,
            InstitutionEmailAddress
        }

        #endregion

        #region UpdateRequestStatus enum

        /// <summary>
        /// Only New has an explicit value and the rest count up from it, so Submitted is 2,
        /// SendForVerification 5, UREStatusAll 8 and ExternalProcessDone 14.
        /// </summary>
        public enum UpdateRequestStatus : byte
        {
            Unknown = 0,
            New = 1,
            Submitted,
            Rejected,
            Accepted,
            SendForVerification,
            NeedMoreInfo,
            InfoAdded,
            UREStatusAll,
            NotProcessed,
            COMPLETED,
            Closed,
            InProcess,
            ExternalProcess,
            ExternalProcessDone,
        }

        /// <summary>
        /// Matches case-insensitively by upper-casing the key first, so "submit" and "Submit" both
        /// give Submitted. Only seven keys are recognised and any other text yields Unknown. pKey
        /// must not be null, because ToUpper is called on it directly.
        /// </summary>
        public static UpdateRequestStatus MapStatusKey(string pKey)
        {
            switch (pKey.ToUpper())
            {
                case "NEW":
                    return UpdateRequestStatus.New;
                case "SUBMIT":
                    return UpdateRequestStatus.Submitted;
                case "REJECT":
                    return UpdateRequestStatus.Rejected;
                case "ACCEPT":
                    return UpdateRequestStatus.Accepted;
                case "NEEDMOREINFO":
                    return UpdateRequestStatus.NeedMoreInfo;
                case "INFOADDED":
                    return UpdateRequestStatus.InfoAdded;
                case "SENDFORVERIFICATION":
                    return UpdateRequestStatus.SendForVerification;
                default:
                    return UpdateRequestStatus.Unknown;
            }
        }

        /// <summary>
        /// Handles the same seven statuses as MapStatusKey. Every other status, such as Closed,
        /// InProcess or Unknown, becomes the empty string, which MapStatusKey turns back into
        /// Unknown. A round trip through both methods therefore keeps only statuses 1 to 7, New
        /// through InfoAdded.
        /// </summary>
        public static string MapStatusEnum(UpdateRequestStatus pStatus)
        {
            switch (pStatus)
            {
                case UpdateRequestStatus.New:
                    return "NEW";
                case UpdateRequestStatus.Submitted:
                    return "SUBMIT";
                case UpdateRequestStatus.Rejected:
                    return "REJECT";
                case UpdateRequestStatus.Accepted:
                    return "ACCEPT";
                case UpdateRequestStatus.NeedMoreInfo:
                    return "NEEDMOREINFO";
                case UpdateRequestStatus.InfoAdded:
                    return "INFOADDED";
                case UpdateRequestStatus.SendForVerification:
                    return "SENDFORVERIFICATION";
                default:
                    return string.Empty;
            }
        }
        #endregion

        #region Action enum

        /// <summary>
        /// Follows the same rules as MapStatusKey: keys are matched case-insensitively, the key
        /// must not be null, and any unlisted key gives Unknown. Only 23 actions have a key, so
        /// members such as ModifyPerson, Activate or Other can never be produced from a string.
        /// </summary>
        public static UpdateRequestAction MapReqActionKey(string pKey)
        {
            switch (pKey.ToUpper())
            {
                case "MODIFY":
                    return UpdateRequestAction.Modify;
                case "DELETE":
                    return UpdateRequestAction.Delete;
                case "NEWPERS":
                    return UpdateRequestAction.NewPerson;
                case "NEWINST":
                    return UpdateRequestAction.NewInstitution;
                case "NEWWPL":
                    return UpdateRequestAction.NewWorkplace;
                case "NEWUSER":
                    return UpdateRequestAction.NewUser;
                case "NEWCOSTCENTER":
                    return UpdateRequestAction.NewCostCenter;
                case "NEWPERSNEWINST":
                    return UpdateRequestAction.NewPersonNewInstitution;
                case "DELETEINST":
                    return UpdateRequestAction.DeleteInstitution;
                case "DELETEPERS":
                    return UpdateRequestAction.DeletePerson;
                case "MODIFINSTPARAM":
                    return UpdateRequestAction.ModifyInstitutionParametres;
                case "MODIFINSTUNIT":
                    return UpdateRequestAction.ModifyInstitutionUnit;
                case "MODIFPERSADDWP":
                    return UpdateRequestAction.ModifyPersonAddWorkplace;
                case "MODIFPERSPARAM":
                    return UpdateRequestAction.ModifyPersonParametres;
                case "NEWINSTUNIT":
                    return UpdateRequestAction.NewInstitutionUnit;
                case "DUPLICITYINST":
                    return UpdateRequestAction.ReportDuplicityInstitution;
                case "DUPLICITYPERS":
                    return UpdateRequestAction.ReportDuplicityPerson;
                case "MISSINGSALES":
                    return UpdateRequestAction.ReportMissingSales;
                case "NEWACTIVITY":
                    return UpdateRequestAction.NewActivity;
                case "MODIFYACTIVITY":
                    return UpdateRequestAction.ModifyActivity;
                case "DELETEACTIVITY":
                    return UpdateRequestAction.DeleteActivity;
                case "MODIFPERSNEWINST":
                    return UpdateRequestAction.ModifyPersonNewInstitution;
                case "DELETEWPL": 
                    return UpdateRequestAction.DeleteWorkplace;
                default:
                    return UpdateRequestAction.Unknown;
            }
        }

        /// <summary>
        /// Inverse of MapReqActionKey. Delete maps to "DELETE", which maps back to Delete.
        /// Unknown itself maps to "UNKNOWN", which also maps back to Unknown.
        /// </summary>
        public static string MapReqActionEnum(UpdateRequestAction pAction)
        {
            // Covers exactly the 23 actions that MapReqActionKey accepts, so those round-trip. Any
            // other action, for example ModifyPerson or ChangeStatus, falls to the default.
            switch (pAction)
            {
                case UpdateRequestAction.Modify:
                    return "MODIFY";
                case UpdateRequestAction.NewPerson:
                    return "NEWPERS";
                case UpdateRequestAction.NewInstitution:
                    return "NEWINST";
                case UpdateRequestAction.NewWorkplace:
                    return "NEWWPL";
                case UpdateRequestAction.NewUser:
                    return "NEWUSER";
                case UpdateRequestAction.NewCostCenter:
                    return "NEWCOSTCENTER";
                case UpdateRequestAction.NewPersonNewInstitution:
                    return "NEWPERSNEWINST";
                case UpdateRequestAction.Delete:
                    return "DELETE";
                case UpdateRequestAction.DeleteInstitution:
                    return "DELETEINST";
                case UpdateRequestAction.DeletePerson:
                    return "DELETEPERS";
                case UpdateRequestAction.ModifyInstitutionParametres:
                    return "MODIFINSTPARAM";
                case UpdateRequestAction.ModifyInstitutionUnit:
                    return "MODIFINSTUNIT";
                case UpdateRequestAction.ModifyPersonAddWorkplace:
                    return "MODIFPERSADDWP";
                case UpdateRequestAction.ModifyPersonParametres:
                    return "MODIFPERSPARAM";
                case UpdateRequestAction.ModifyPersonNewInstitution:
                    return "MODIFPERSNEWINST";
                case UpdateRequestAction.NewInstitutionUnit:
                    return "NEWINSTUNIT";
                case UpdateRequestAction.ReportDuplicityInstitution:
                    return "DUPLICITYINST";
                case UpdateRequestAction.ReportDuplicityPerson:
                    return "DUPLICITYPERS";
                case UpdateRequestAction.ReportMissingSales:
                    return "MISSINGSALES";
                case UpdateRequestAction.NewActivity:
                    return "NEWACTIVITY";
                case UpdateRequestAction.ModifyActivity:
                    return "MODIFYACTIVITY";
                case UpdateRequestAction.DeleteActivity:
                    return "DELETEACTIVITY";
                case UpdateRequestAction.DeleteWorkplace:
                    return "DELETEWPL";
                default:
                    return "UNKNOWN";
            }
        }

        #endregion

        #region Constructors, Destructor

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public UpdateRequestVO()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor before assigning Id, so any setup added there
        /// also runs for this overload.
        /// </summary>
        public UpdateRequestVO(Guid pId)
            : this()
        {
            this.Id = pId;
        }

        #endregion

        #region Class Members

        private Core.Values.UserVO _owner;

        /// <summary>
        /// These two are protected, unlike _refRelatedObj2, so derived classes can read or replace
        /// them without going through the properties.
        /// </summary>
        protected IValueObject _refObj;
        protected IValueObject _refRelatedObj1;
        private IValueObject _refRelatedObj2;

        /// <summary>
        /// Dates start at DateTime.MinValue, so a comparison with MinValue shows that a date was
        /// never assigned.
        /// </summary>
        private System.DateTime _dateCreated = DateTime.MinValue;
        private System.DateTime _dateClosed = DateTime.MinValue;
        /// <summary>
        /// Text fields start as empty strings, so Data, Note and OpNote read as non-null on a new
        /// instance unless null is assigned.
        /// </summary>
        private string _data = "";
        private string _note = "";
        private string _opnote = "";
        private bool _closed = false;

        private UpdateRequestTypeVO _type;

        /// <summary>
        /// Both start at 0, which is Unknown in each enum, until a value or a key is assigned.
        /// </summary>
        private UpdateRequestStatus _status;
        private UpdateRequestAction _action;

        private System.DateTime _serverTime = DateTime.MinValue;
        #endregion

        #region Properties

        /// <summary>
        /// Every instance returns the same constant here.
        /// </summary>
        public override string SyncName
        {
            get
            {
                return "UpdateRequest";
            }
        }

        public string Data
        {
            get { return this._data; }
            set { this._data = value; }
        }
        /// <summary>
        /// Independent of DateClosed: setting one does not change the other.
        /// </summary>
        public bool Closed
        {
            get
            {
                return _closed;
            }
            set
            {
                _closed = value;
            }
        }
        public string Note
        {
            get { return this._note; }
            set { this._note = value; }
        }
        
        /// <summary>
        /// Excluded from XML; ReferencedObjectId and ReferencedObjectBETypeNumber carry its
        /// identity instead.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedObject
        {
            get
            {
                return _refObj;
            }
            set
            {
                _refObj = value;
            }
        }
        /// <summary>
        /// Computed from ReferencedObject and reads Guid.Empty when none is set. The setter
        /// discards its value, so assigning or deserializing an Id never attaches an object.
        /// </summary>
        public Guid ReferencedObjectId
        {
            get { return ReferencedObject?.Id ?? Guid.Empty; }
            set { }
        }
        /// <summary>
        /// Null when no object is referenced; otherwise the referenced object's BeTypeNumber, for
        /// example 90 for a UserVO. The setter is a no-op, like the Id setter.
        /// </summary>
        public int? ReferencedObjectBETypeNumber
        {
            get { return ReferencedObject?.BeTypeNumber; }
            set { }
        }
        /// <summary>
        /// Follows the same pattern as ReferencedObject: excluded from XML and exposed only through
        /// the Id and BE type number properties below it.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedRelatedObject1
        {
            get
            {
                return _refRelatedObj1;
            }
            set
            {
                _refRelatedObj1 = value;
            }
        }
        public Guid ReferencedRelatedObject1Id
        {
            get { return ReferencedRelatedObject1?.Id ?? Guid.Empty; }
            set { }
        }
        public int? ReferencedRelatedObject1BETypeNumber
        {
            get { return ReferencedRelatedObject1?.BeTypeNumber; }
            set { }
        }
        /// <summary>
        /// Backed by the private field, so even derived classes reach this reference only through
        /// the property.
        /// </summary>
        [XmlIgnore]
        public IValueObject ReferencedRelatedObject2
        {
            get
            {
                return _refRelatedObj2;
            }
            set
            {
                _refRelatedObj2 = value;
            }
        }
        public Guid ReferencedRelatedObject2Id
        {
            get { return ReferencedRelatedObject2?.Id ?? Guid.Empty; }
            set { }
        }
        public int? ReferencedRelatedObject2BETypeNumber
        {
            get { return ReferencedRelatedObject2?.BeTypeNumber; }
            set { }
        }
        /// <summary>
        /// Owner of the UpdateRequest
        /// </summary>
        public Core.Values.UserVO Owner
        {
            get { return this._owner; }
            set { this._owner = value; }
        }

        public UpdateRequestTypeVO Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        public DateTime DateCreated
        {
            get { return this._dateCreated; }
            set { this._dateCreated = value; }
        }
        public DateTime DateClosed
        {
            get { return this._dateClosed; }
            set { this._dateClosed = value; }
        }

        /// <summary>
        /// Excluded from XML so that StatusKey is written instead; see MapStatusEnum for which
        /// statuses survive that round trip.
        /// </summary>
        [XmlIgnore]
        public UpdateRequestStatus Status
        {
            get { return this._status; }
            set { this._status = value; }
        }
        /// <summary>
        /// Holds no state of its own. The getter maps the current Status to its key, and the setter
        /// parses a key into Status, so an unrecognised key sets Status to Unknown.
        /// </summary>
        public string StatusKey
        {
            get
            {
                return MapStatusEnum(this.Status);
            }
            set
            {
                this.Status = MapStatusKey(value);
            }
        }
        /// <summary>
        /// Excluded from XML in favour of ActionKey.
        /// </summary>
        [XmlIgnore]
        public UpdateRequestAction Action
        {
            get { return this._action; }
            set { this._action = value; }
        }
        /// <summary>
        /// Serialized form of Action. An Action of Delete serializes as "DELETE" and reads back as
        /// Delete.
        /// </summary>
        public string ActionKey
        {
            get
            {
                return MapReqActionEnum(this.Action);
            }
            set
            {
                this.Action = MapReqActionKey(value);
            }
        }
        public string OpNote
        {
            get { return this._opnote; }
            set { this._opnote = value; }
        }
        public DateTime ServerTime
        {
            get { return _serverTime; }
            set { _serverTime = value; }
        }
        #endregion
    }
}
