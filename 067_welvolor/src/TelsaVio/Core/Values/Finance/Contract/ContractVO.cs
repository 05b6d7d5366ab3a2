/*
 * Defines the contract value object and its small helper value objects. ContractVO holds
 * references to the person or institution, owner, type, state, template and provider, plus
 * address, bank and symbol strings, a list of entries and a list of state records. Computed
 * properties reformat the stored number by inserting dashes or cutting suffixes, and they filter
 * the entries. DisplayEntries is cached behind the IsDisplayActual flag, so code that changes
 * Entries must set that flag to false before reading it again. The helper classes each pin one
 * TypeVO group, record dated contract states ordered by state SortNo, and link templates, products
 * and types.
 */
namespace TelsaVio.Core.Values.Finance.Contract
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using welvolor.dalnetix.Core.Values;
    using welvolor.dalnetix.Core.Values.Finance.Contract;
    using welvolor.dalnetix.Core.Values.StateMachine;

    /// <summary>
    /// Represents Contract object.
    /// </summary>
    [DataContractAttribute()]
    public class ContractVO : BaseVO
    {
        #region Constructors
        public ContractVO()
        {
        }

        public ContractVO(Guid pId)
            : base(pId)
        {
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The class carries DataContract, so DataContractSerializer writes only members marked
        /// DataMember. Template, Attachment, Address, RelNumber, Acceptor, Country, Description1,
        /// Description2, ConstSymbol, Dic, the provider fields, Signator, ParentContract, Product
        /// and the computed properties are among those left out.
        /// </summary>
        [DataMemberAttribute()]
        public PersonVO Person
        {
            get { return _person; }
            set { _person = value; }
        }

        [DataMemberAttribute()]
        public InstitutionVO Institution
        {
            get { return _institution; }
            set { _institution = value; }
        }

        /// <summary>
        /// The property has no DataMember, and XmlIgnore keeps XmlSerializer away from it, because
        /// XmlSerializer cannot handle interface-typed members. The reference is therefore held
        /// only in memory. BeSupplierId0001 and BeSupplierId0002 are serialized, but nothing in
        /// this class derives them from this reference.
        /// </summary>
        [XmlIgnore]
        public IValueObject BeSupplier
        {
            get { return _refSupplier; }
            set { _refSupplier = value; }
        }

        [DataMemberAttribute()]
        public UserVO Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        [DataMemberAttribute()]
        public CoTypeVO Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public CoTempVO Template
        {
            get { return _temp; }
            set { _temp = value; }
        }

        public CoAttachTypeVO Attachment
        {
            get { return _attach; }
            set { _attach = value; }
        }

        [DataMemberAttribute()]
        public CoStateTypeVO State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string CustomDisplayName { get; set; }

        public AddressVO Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// The backing field starts as string.Empty. The formatting properties below treat that
        /// value as "no number" and return it unchanged.
        /// </summary>
        [DataMemberAttribute()]
        public string Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string RelNumber
        {
            get { return _relNumber; }
            set { _relNumber = value; }
        }

        [DataMemberAttribute()]
        public string Supplier
        {
            get { return _supplier; }
            set { _supplier = value; }
        }

        public string Acceptor
        {
            get { return _acceptor; }
            set { _acceptor = value; }
        }

        [DataMemberAttribute()]
        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }

        [DataMemberAttribute()]
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        [DataMemberAttribute()]
        public string Zip
        {
            get { return _zip; }
            set { _zip = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        [DataMemberAttribute()]
        public string Description0
        {
            get { return _description0; }
            set { _description0 = value; }
        }

        public string Description1
        {
            get { return _description1; }
            set { _description1 = value; }
        }

        public string Description2
        {
            get { return _description2; }
            set { _description2 = value; }
        }

        [DataMemberAttribute()]
        public string AccountNumber
        {
            get { return _accountNumber; }
            set { _accountNumber = value; }
        }

        [DataMemberAttribute()]
        public string SpecSymbol
        {
            get { return _specSymb; }
            set { _specSymb = value; }
        }

        [DataMemberAttribute()]
        public string VarSymbol
        {
            get { return _varSymb; }
            set { _varSymb = value; }
        }

        public string ConstSymbol
        {
            get { return _konstSymb; }
            set { _konstSymb = value; }
        }

        [DataMemberAttribute()]
        public string Bank
        {
            get { return _bank; }
            set { _bank = value; }
        }

        [DataMemberAttribute()]
        public string Iban
        {
            get { return _iban; }
            set { _iban = value; }
        }

        [DataMemberAttribute()]
        public string Rc
        {
            get { return _rc; }
            set { _rc = value; }
        }

        [DataMemberAttribute()]
        public string Ico
        {
            get { return _ico; }
            set { _ico = value; }
        }

        public string Dic
        {
            get { return _dic; }
            set { _dic = value; }
        }

        /// <summary>
        /// DataContractSerializer includes this list, while XmlIgnore excludes it from XML
        /// serialization because it is typed as an interface. Assigning a new list does not reset
        /// IsDisplayActual, so a DisplayEntries list built earlier stays in use.
        /// </summary>
        [DataMemberAttribute()]
        [XmlIgnore]
        public virtual IList<CoEntryVO> Entries
        {
            get { return _coEntries; }
            set { _coEntries = value; }
        }

        /// <summary>
        /// Only entries which can be edited/deleted
        /// </summary>
        public ArrayList DisplayEntries
        {
            get 
            { 
                // The list is built only while the flag is false, and the flag is set once it is
                // built. Later reads return the same ArrayList instance. Adding entries, replacing
                // Entries or flipping an entry's IsDeleted is therefore not seen until
                // IsDisplayActual is set to false again. Entries must be non-null at that point.
                if (_isDisplayActual == false)
                {
                    _coEntriesDisplay = new ArrayList();
                    var coEntries = _coEntries.GetEnumerator();
                    while (coEntries.MoveNext())
                        if (coEntries.Current.IsDeleted == false)
                        {
                            _coEntriesDisplay.Add(coEntries.Current);
                        }
                    _isDisplayActual = true;
                }
                return _coEntriesDisplay; 
            }
        }

        /// <summary>
        /// Unlike DisplayEntries, this property builds a new ArrayList on every read, so it always
        /// reflects Entries. It keeps the non-deleted entries whose Amount.Equals(0.00) is false,
        /// in Entries order.
        /// </summary>
        public ArrayList DisplayEntriesWithNonZeroAmount
        {
            get
            {
                _coEntriesWithNonZeroAmount = new ArrayList();
                var coEntries = _coEntries.GetEnumerator();
                while (coEntries.MoveNext())
                {
                    var cteVO = coEntries.Current;
                    if (cteVO.IsDeleted == false)
                    {
                        if (!cteVO.Amount.Equals(0.00))
                            _coEntriesWithNonZeroAmount.Add(cteVO);
                    }
                }
                return _coEntriesWithNonZeroAmount;
            }
        }

        /// <summary>
        /// This is the DisplayEntries cache flag: true means _coEntriesDisplay matches Entries, and
        /// false forces a rebuild on the next read. If it is set to true before the first build,
        /// DisplayEntries returns null, because the cached list starts unassigned.
        /// </summary>
        public bool IsDisplayActual
        {
            get { return _isDisplayActual; }
            set { _isDisplayActual = value; }
        }

        [DataMemberAttribute()]
        [XmlIgnore]
        public virtual IList<CoStateVO> States
        {
            get { return _coStates; }
            set { _coStates = value; }
        }

        public string DisplayNumber
        {
            get
            {
                // Length is tested on the trimmed value, but the dashes go into the untrimmed one.
                // With more than 10 trimmed characters, a dash goes at 4 and then at 12 of the
                // already lengthened string: 123456789012 becomes 1234-56789012 and then
                // 1234-5678901-2. Otherwise one dash goes at 7, so 1234567890 becomes 1234567-890.
                // This short branch needs at least 7 characters, because String.Insert throws
                // ArgumentOutOfRangeException past the end.
                if (_number != string.Empty)
                {
                    if (_number.TrimEnd().Length > 10)
                        return _number.Insert(4, "-").Insert(12, "-");
                    else
                        return _number.Insert(7, "-");
                }
                return _number;
            }
        }

        public string DisplayNumberWithoutYear
        {
            get
            {
                // This needs at least 10 characters after trimming. It then takes the last 10
                // characters of the untrimmed value, so trailing spaces count toward those 10, and
                // adds one dash at 7: 123456789012 becomes 3456789012 and then 3456789-012.
                // Shorter or empty numbers come back unchanged.
                if (_number != string.Empty && _number.TrimEnd().Length >= 10)
                    return _number.Substring(_number.Length - 10).Insert(7, "-");
                return _number;
            }
        }

        public string NumberWithoutYear
        {
            get
            {
                // This makes the same 10-character cut as DisplayNumberWithoutYear, but on the
                // trimmed value and without a dash. So 123456789012 followed by spaces yields
                // 3456789012.
                if (_number != string.Empty && _number.TrimEnd().Length >= 10)
                    return _number.TrimEnd().Substring(_number.TrimEnd().Length - 10);
                return _number;
            }
        }

        public string SequenceNumber
        {
            get
            {
                // This returns the last three characters of the untrimmed value once the trimmed
                // value has at least 3, so 123456789012 gives 012. Any trailing spaces in the
                // stored value end up in the result.
                if (_number != string.Empty && _number.TrimEnd().Length >= 3)
                    return _number.Substring(_number.Length - 3);
                return _number;
            }
        }

        public string DisplayRelNumber
        {
            get
            {
                // The same dash rules as DisplayNumber are applied to RelNumber, including the
                // 7-character minimum on the short branch.
                if (_relNumber != string.Empty)
                {
                    if (_relNumber.TrimEnd().Length > 10)
                        return _relNumber.Insert(4, "-").Insert(12, "-");
                    else
                        return _relNumber.Insert(7, "-");
                }
                return _relNumber;
            }
        }

        public bool PDAgree
        {
            get { return _PDAgree; }
            set { _PDAgree = value; }
        }

        public DateTime PDAgreeDate
        {
            get { return _PDAgreeDate; }
            set { _PDAgreeDate = value; }
        }

        [DataMemberAttribute()]
        public DateTime SignatureDate
        {
            get { return _signatureDate; }
            set { _signatureDate = value; }
        }

        public string SpecialistDeputy
        {
            get { return _specialistDeputy; }
            set { _specialistDeputy = value; }
        }

        public string Negotiator
        {
            get { return _negotiator; }
            set { _negotiator = value; }
        }

        public InstitutionVO Provider
        {
            get { return _provider; }
            set { _provider = value; }
        }

        /// <summary>
        /// ProviderName, ProviderAddress and ProviderICO are separate strings, not read from
        /// Provider, and nothing here keeps them in step with it.
        /// </summary>
        public string ProviderName
        {
            get { return _providerName; }
            set { _providerName = value; }
        }

        public string ProviderAddress
        {
            get { return _providerAddress; }
            set { _providerAddress = value; }
        }

        public string ProviderICO
        {
            get { return _providerICO; }
            set { _providerICO = value; }
        }

        public ContractSignerVO Signator
        {
            get { return _signator; }
            set { _signator = value; }
        }

        [DataMemberAttribute()]
        public DateTime TaxableFulfillment
        {
            get { return _taxableFulfillment; }
            set { _taxableFulfillment = value; }
        }

        public ContractVO ParentContract
        {
            get { return _parentContract; }
            set { _parentContract = value; }
        }

        [DataMemberAttribute()]
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { _expirationDate = value; }
        }

        public ProductVO Product
        {
            get;
            set;
        }

        [DataMemberAttribute()]
        public Guid BeSupplierId0001
        {
            get { return _beSupplierId0001; }
            set { _beSupplierId0001 = value; }
        }

        [DataMemberAttribute()]
        public int BeSupplierId0002
        {
            get { return _beSupplierId0002; }
            set { _beSupplierId0002 = value; }
        }

        /// <summary>
        /// The getter always returns 3100 and the setter discards the value, so assigning
        /// BeTypeNumber has no effect.
        /// </summary>
        public override int BeTypeNumber
        { 
            get { return 3100; } 
            set { } 
        }

        public override string SyncName
        {
            get { return "Contract"; }
        }

        /// <summary>
        /// This is set independently of ParentContract. Only Clone derives it from
        /// ParentContract.Id, and only when that reference is non-null.
        /// </summary>
        [DataMemberAttribute()]
        public Guid ParentContractId
        {
            get { return _parentContractId; }
            set { _parentContractId = value; }
        }

        public DateTime PotentialSignDate
        {
            get { return _potentialSignDate; }
            set { _potentialSignDate = value; }
        }

        public string NumberAndType
        {
            // The comma and the type name are appended only when Type is set and its TypeName is
            // non-empty. Number 123 with TypeName X gives "123, X"; otherwise the result is just
            // "123".
            get { return Number + (Type != null && !string.IsNullOrEmpty(Type.TypeName) ? ", " + Type.TypeName : ""); }
        }

        public string NumberAndTypeAndState
        {
            // This builds on NumberAndType in the same way with State.TypeName, so the result can
            // be "123, X, Y". With no type but a named state, it is "123, Y".
            get { return NumberAndType + (State != null && !string.IsNullOrEmpty(State.TypeName) ? ", " + State.TypeName : ""); }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns a copy meant as a new contract. It has no Id, number, states, current state,
        /// specific symbol, provider or signer, and gets clones of the non-deleted entries only.
        /// The copy is shallow, so other references such as Person, Institution, Owner and Type
        /// stay shared with this contract. The DisplayEntries cache flag is reset, so the copy
        /// builds its own list on the first DisplayEntries read.
        /// </summary>
        public ContractVO Clone()
        {
            // MemberwiseClone copies every field by reference, including the entry and state lists
            // and the cached _coEntriesDisplay. That is why the lists are replaced and
            // IsDisplayActual is cleared below. Without those steps, the copy would add to this
            // contract's lists and show this contract's cached entries.
            var cloneVO = (ContractVO)this.MemberwiseClone();
            cloneVO.Id = Guid.Empty;
            cloneVO.Number = string.Empty;
            cloneVO.States = new List<CoStateVO>();
            cloneVO.State = null;
            cloneVO.Entries = new List<CoEntryVO>();
            cloneVO.IsDisplayActual = false;
            cloneVO.SpecSymbol = string.Empty;
            // The loop walks this contract's Entries, because the copy's list was just replaced
            // with an empty one.
            foreach (var entryVO in this.Entries)
            {
                if (entryVO.IsDeleted)
                    continue;
                var cloneEntry = entryVO.Clone();
                cloneVO.Entries.Add(cloneEntry);                
            }            
            cloneVO.Provider = null;
            cloneVO.ProviderName = "";
            cloneVO.ProviderAddress = "";
            cloneVO.Signator = null;
            // The copy keeps the same ParentContract reference. ParentContractId is taken from its
            // Id when the reference is set; otherwise it keeps the value copied by
            // MemberwiseClone.
            cloneVO.ParentContract = this.ParentContract;
            if (cloneVO.ParentContract != null)
                cloneVO.ParentContractId = cloneVO.ParentContract.Id;

            return cloneVO;
        }
        #endregion Methods

        #region Member variables
        private InstitutionVO _institution;
        private PersonVO _person;
        private IValueObject _refSupplier;
        private UserVO _owner;
        private CoTypeVO _type;
        private CoTempVO _temp;
        private CoAttachTypeVO _attach;
        private CoStateTypeVO _state;
        private AddressVO _address;
        /// <summary>
        /// Number must stay non-null, because the formatting properties call TrimEnd on it after
        /// the empty check.
        /// </summary>
        private string _number = string.Empty;
        private string _relNumber = string.Empty;
        private string _acceptor = string.Empty;
        private string _supplier = string.Empty;
        private string _street = string.Empty;
        private string _city = string.Empty;
        private string _zip = string.Empty;
        private string _country = string.Empty;
        private string _description0 = string.Empty;
        private string _description1 = string.Empty;
        private string _description2 = string.Empty;
        private string _accountNumber = string.Empty;
        private string _specSymb = string.Empty;
        private string _varSymb = string.Empty;
        private string _konstSymb = string.Empty;
        private string _bank = string.Empty;
        private string _iban = string.Empty;
        private string _rc = string.Empty;
        private string _ico = string.Empty;
        private string _dic = string.Empty;
        private bool _PDAgree = false;
        private DateTime _PDAgreeDate = DateTime.MinValue;
        private DateTime _signatureDate = DateTime.MinValue;
        /// <summary>
        /// Both lists start as empty instances, so Entries and States are non-null on a new object
        /// and DisplayEntries can walk them right away.
        /// </summary>
        private IList<CoEntryVO> _coEntries = new List<CoEntryVO>();
        private IList<CoStateVO> _coStates = new List<CoStateVO>();
        /// <summary>
        /// This flag and the ArrayList below form the DisplayEntries cache. The list stays null
        /// until it is first built, and the flag tells whether it still matches Entries.
        /// </summary>
        private bool _isDisplayActual = false;
        private ArrayList _coEntriesDisplay;
        private string _specialistDeputy = "";
        private string _negotiator = "";
        private InstitutionVO _provider;
        private string _providerName = "";
        private string _providerAddress = "";
        private string _providerICO = "";
        private ContractSignerVO _signator;
        /// <summary>
        /// DisplayEntriesWithNonZeroAmount replaces this list on every read, so it only holds the
        /// most recently returned list.
        /// </summary>
        private ArrayList _coEntriesWithNonZeroAmount;
        /// <summary>
        /// Dates without an initialiser default to default(DateTime), which equals the
        /// DateTime.MinValue set explicitly on the other dates.
        /// </summary>
        private DateTime _taxableFulfillment;
        private ContractVO _parentContract;
        private DateTime _expirationDate;
        private Guid _beSupplierId0001;
        private int _beSupplierId0002;
        private Guid _parentContractId;
        private DateTime _potentialSignDate = DateTime.MinValue;
        #endregion Member variables
    }
    #region Helper VO classes
    /// <summary>
    /// Contract state type, whose Group is fixed at ContractState. ContractVO.State and
    /// CoStateVO.State both refer to it.
    /// </summary>
    public class CoStateTypeVO : TypeVO
    {
        public CoStateTypeVO()
        {
        }
        public CoStateTypeVO(Guid pId)
        {
            this.Id = pId;
        }
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ContractState; }
        }
    }

    /// <summary>
    /// Represents Contract state object.
    /// </summary>
    public class CoStateVO : BaseVO, IComparable
    {
        /// <summary>
        /// One dated entry in a contract's state history: which contract, which state type and
        /// when. The contract is held both as an object and as ContractId, and the two are set
        /// independently.
        /// </summary>
        private ContractVO _contract;
        private CoStateTypeVO _state;
        private DateTime _date = DateTime.MinValue;
        private bool _isUpdated;
        private Guid _contractId;

        public CoStateVO()
        {
        }

        public CoStateVO(Guid pId)
        {
            this.Id = pId;
        }

        /// <summary>
        /// This sets the contract, state and date only. ContractId keeps Guid.Empty, and Id is left
        /// to BaseVO's parameterless construction, so callers that need them must assign them.
        /// </summary>
        public CoStateVO(ContractVO pContract, CoStateTypeVO pCoStateType, DateTime pDate)
        {
            _contract = pContract;
            _state = pCoStateType;
            _date = pDate;
        }

        public ContractVO Contract
        {
            get
            {
                return _contract;
            }
            set
            {
                _contract = value;
            }
        }

        public CoStateTypeVO State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        public bool IsUpdated
        {
            get
            {
                return _isUpdated;
            }
            set
            {
                _isUpdated = value;
            }
        }

        public Guid ContractId
        {
            get { return _contractId; }
            set { _contractId = value; }
        }

        /// <summary>
        /// Like ContractVO, this returns a fixed number, 3106, and ignores assignments.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 3106; }
            set { }
        }

        public override string SyncName
        {
            get { return "CoState"; }
        }

        #region IComparable Members

        /// <summary>
        /// This orders states by SortNo in descending order, because the other state's SortNo is
        /// compared against this one. With this state at 1 and the other at 3, the result is
        /// positive, so this state sorts after. A non-CoStateVO argument, or a null State on either
        /// side, yields -1.
        /// </summary>
        public int CompareTo(object otherState)
        {
            if (otherState is not CoStateVO) return -1;
            if ((otherState as CoStateVO).State ==null || this.State == null) return -1;
            return ((otherState as CoStateVO).State).SortNo.CompareTo(this.State.SortNo);
        }

        #endregion
    }

    /// <summary>
    /// Links a contract template, a state right and a contract type. It is only data, with no
    /// logic.
    /// </summary>
    public class CoTempStateRightVO : BaseVO
    {
        public CoTempStateRightVO()
        { }
        public CoTempStateRightVO(Guid pId)
        {
            this.Id = pId;
        }
        public CoTempVO Template { get; set; }
        public StateRightVO StateRight { get; set; }
        public TypeVO ContractType { get; set; }
    }
    /// <summary>
    /// Contract template: a name, a sort order, the template content as bytes, a manufacturer and
    /// an Obsolete Type reference.
    /// </summary>
    public class CoTempVO : BaseVO
    {
        #region Constructors
        public CoTempVO()
        {
        }

        public CoTempVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion Constructors

        #region Properties
        public string Name
        {
            get;
            set;
        }

        public int Sorder
        {
            get;
            set;
        }

        public byte[] Template
        {
            get { return _template; }
            // The setter stores the caller's array itself, so later changes to that array show
            // through Template.
            set { _template = value; }
        }

        [Obsolete]
        public TypeVO Type
        {
            get;
            set;
        }

        public ManufacturerVO Manufacturer
        {
            get;
            set;
        }
        #endregion Properties

        #region Member variables
        private byte[] _template;
        #endregion Member variables
    }

    /// <summary>
    /// Contract type with Group fixed at ContractType, plus a TypeDetail reference.
    /// ContractVO.NumberAndType reads its TypeName.
    /// </summary>
    public class CoTypeVO : TypeVO
    {
        public CoTypeVO()
        {
        }
        public CoTypeVO(Guid pId)
        {
            this.Id = pId;
        }
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ContractType; }
        }
        public CoTypeDetailVO TypeDetail { get; set; }
    }
    /// <summary>
    /// Type for contract field validation. It only fixes Group at COFieldValidationType.
    /// </summary>
    public class CoValidationTypeVO : TypeVO
    {
        public CoValidationTypeVO()
        {
        }
        public CoValidationTypeVO(Guid pId)
        {
            this.Id = pId;
        }
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.COFieldValidationType; }
        }
    }

    /// <summary>
    /// Type for contract field write-through. It only fixes Group at COFieldWriteThroughType.
    /// </summary>
    public class CoWriteThroughTypeVO : TypeVO
    {
        public CoWriteThroughTypeVO()
        {
        }
        public CoWriteThroughTypeVO(Guid pId)
        {
            this.Id = pId;
        }
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.COFieldWriteThroughType; }
        }
    }

    /// <summary>
    /// Associates a contract type with a product and a product group.
    /// </summary>
    public class ProductCotypeVO : BaseVO
    {
        public ProductCotypeVO()
        {
        }
        public ProductCotypeVO(Guid pId)
        {
            this.Id = pId;
        }
        public ProductVO Product { get; set; }
        public ProductGroupVO ProductGroup { get; set; }
        public CoTypeVO Cotype { get; set; }
    }

    #endregion Helper VO classes
}
