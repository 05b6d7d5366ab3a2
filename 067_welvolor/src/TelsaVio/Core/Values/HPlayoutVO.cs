/*
 * Value objects for home-page layouts and messages, message locations, link, institution and unit
 * type codes, institution units and institutions, plus a marker attribute for members that take
 * part in comparison. Most classes hold state behind get/set pairs. Their behaviour comes from
 * fixed Group and BeTypeNumber overrides, TypeKey string checks, computed display and sort names,
 * and Clone methods that deep-clone some referenced value objects while sharing others. Layout and
 * message objects keep audience relation lists that start empty, while InstitutionVO keeps its
 * chain links in two ArrayLists that start null. InstitutionUnitVO.Clone calls InstitutionVO.Clone
 * for its institution, so changes there affect unit cloning too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using welvolor.dalnetix.Core.Values;
using welvolor.Common.Utils;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Holds one home-page layout: name, author, submitter, publication flag, validity window, the
    /// structured Layout grid, the raw layout XML and three audience relation lists. No code in
    /// this class derives LayoutDefinition from LayoutXML or the reverse, so each one keeps
    /// whatever was last assigned to it.
    /// </summary>
    public class HPlayoutVO : BaseVO
    {
        private String _name;
        private Layout _layoutDefinition;
        private String _layoutXML;
        private String _author;
        private String _submitter;
        private Boolean _published;
        /// <summary>
        /// Both validity bounds start at DateTime.MinValue rather than a nullable value, so code
        /// reading an unset bound sees MinValue and not null.
        /// </summary>
        private DateTime _validFrom = DateTime.MinValue;
        private DateTime _validTo = DateTime.MinValue;
        /// <summary>
        /// The audience lists start as empty lists, so callers can call Add on a fresh object
        /// without a null check. The setters below replace the whole instance and accept null.
        /// </summary>
        private List<HPUserRelationVO> users = new List<HPUserRelationVO>();
        private List<HPOrgUnitRelationVO> orgUnits = new List<HPOrgUnitRelationVO>();
        private List<HPPersonTypeRelationVO> userTypes = new List<HPPersonTypeRelationVO>();


        /// <summary>
        /// Leaves Id at whatever BaseVO's parameterless construction gives it; every field keeps
        /// its initializer.
        /// </summary>
        public HPlayoutVO()
        {
        }

        /// <summary>
        /// Sets only Id. The validity dates and audience lists still get their field initializers,
        /// because those run before the constructor body.
        /// </summary>
        public HPlayoutVO(Guid pId)
        {
            Id = pId;
        }

        #region Properties

        public String Name 
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Returns the last assigned Layout, which is null until something sets it.
        /// </summary>
        public Layout LayoutDefinition
        {
            get 
            {
                return _layoutDefinition;
            }
            set 
            {
                _layoutDefinition = value;
            }
        }

        public String Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public String Submitter
        {
            get { return _submitter; }
            set { _submitter = value; }
        }

        public Boolean Published
        {
            get { return _published; }
            set { _published = value; }
        }

        public DateTime ValidFrom
        {
            get { return _validFrom; }
            set { _validFrom = value; }
        }

        public DateTime ValidTo
        {
            get { return _validTo; }
            set { _validTo = value; }
        }

        public List<HPUserRelationVO> Users
        {
            get { return users; }
            set { users = value; }
        }
        public List<HPOrgUnitRelationVO> OrgUnits
        {
            get { return orgUnits; }
            set { orgUnits = value; }
        }

        public List<HPPersonTypeRelationVO> UserTypes
        {
            get { return userTypes; }
            set { userTypes = value; }
        }

        /// <summary>
        /// Stored independently of LayoutDefinition, so setting this string does not rebuild the
        /// grid and setting the grid does not update this string.
        /// </summary>
        public String LayoutXML
        {
            get { return _layoutXML; }
            set { _layoutXML = value; }
        }
 
        /// <summary>
        /// Describes a grid of rows and columns, the windows placed on it and the localized strings
        /// for window types. All four lists start null because neither field initializers nor the
        /// constructor create them, so a reader must check for null before iterating.
        /// </summary>
        [Serializable]
        public class Layout
        {
            #region Private fields

            private List<Row> _rowDefinitions;
            private List<Column> _columnDefinitions;
            private List<Window> _windows;
            private List<StringLocalization> _localization;
            #endregion

            #region Properties

            public List<Row> RowDefinitions
            {
                get 
                {
                    return _rowDefinitions;
                }
                set 
                {
                    _rowDefinitions = value;
                }
            }

            public List<Column> ColumnDefinitions 
            {
                get
                {
                    return _columnDefinitions;
                }
                set
                {
                    _columnDefinitions = value;
                }
            }

            public List<Window> Windows 
            {
                get 
                {
                    return _windows;
                }
                set
                {
                    _windows = value;
                }
            }

            public List<StringLocalization> Localization 
            {
                get 
                {
                    return _localization;
                }
                set
                {
                    _localization = value;
                }
            }

            #endregion

            #region Constructor

            public Layout()
            {
            }

            #endregion

            #region Nested classes

            /// <summary>
            /// One grid row. Height is stored next to SizeType, which picks one of the two
            /// SizeTypeEnum members. A new Row has Height 0 and SizeType percent, because percent
            /// is the enum's zero value.
            /// </summary>
            public class Row 
            {
                #region Private fields

                private double _height;
                private SizeTypeEnum _sizeType;
                
                #endregion

                #region Properties

                public SizeTypeEnum SizeType
                {
                    get
                    {
                        return _sizeType;
                    }
                    set
                    {
                        _sizeType = value;
                    }
                }

                public double Height
                {
                    get 
                    {
                        return _height;
                    }
                    set
                    {
                        _height = value;
                    }
                }

                #endregion

                #region Constructor

                /// <summary>
                /// The explicit base() call only chains to object's constructor; no field is set
                /// here.
                /// </summary>
                public Row()
                    : base()
                {
                }

                #endregion
            }

            /// <summary>
            /// One grid column, shaped like Row but with Width. A new Column has Width 0 and
            /// SizeType percent.
            /// </summary>
            public class Column 
            {
                #region Private fields

                private double _width;
                private SizeTypeEnum _sizeType;
                
                #endregion

                #region Properties

                public SizeTypeEnum SizeType
                {
                    get
                    {
                        return _sizeType;
                    }
                    set
                    {
                        _sizeType = value;
                    }
                }

                public double Width
                {
                    get 
                    {
                        return _width;
                    }
                    set
                    {
                        _width = value;
                    }
                }

                #endregion

                #region Constructor

                public Column()
                {
                }

                #endregion
            }

            /// <summary>
            /// Places one window of a given HPLayoutWindowTypeVO on the grid through four integer
            /// fields. A new Window has Type null and Column, Row, ColumnSpan and RowSpan all 0.
            /// Nothing here checks that these values fit inside the RowDefinitions or
            /// ColumnDefinitions lists.
            /// </summary>
            public class Window 
            {
                #region Private fields

                private HPLayoutWindowTypeVO _type;
                private Int32 _column;
                private Int32 _row;
                private Int32 _columnSpan;
                private Int32 _rowSpan;
                
                #endregion

                #region Properties

                public HPLayoutWindowTypeVO Type
                {
                    get 
                    {
                        return _type;
                    }
                    set
                    {
                        _type = value;
                    }
                }

                public Int32 Column
                {
                    get 
                    {
                        return _column;
                    }
                    set
                    {
                        _column = value;
                    }
                }

                public Int32 Row
                {
                    get 
                    {
                        return _row;
                    }
                    set
                    {
                        _row = value;
                    }
                }

                public Int32 ColumnSpan
                {
                    get 
                    {
                        return _columnSpan;
                    }
                    set
                    {
                        _columnSpan = value;
                    }
                }

                public Int32 RowSpan
                {
                    get 
                    {
                        return _rowSpan;
                    }
                    set
                    {
                        _rowSpan = value;
                    }
                }

                #endregion

                #region Constructor

                public Window()
                {}

                #endregion
            }

            /// <summary>
            /// Pairs a window type with a language string and a text value. The class only stores
            /// the three values and does no lookup or fallback between languages.
            /// </summary>
            public class StringLocalization 
            {
                #region Private fields

                private HPLayoutWindowTypeVO _type;
                private String _language;
                private String _value;

                #endregion

                #region Properties

                public HPLayoutWindowTypeVO Type
                {
                    get 
                    {
                        return _type;
                    }

                    set 
                    {
                        _type = value;
                    }
                }

                public String Language
                {
                    get 
                    {
                        return _language;
                    }
                    set 
                    {
                        _language = value;
                    }
                }

                public String Value
                {
                    get 
                    {
                        return _value;
                    }
                    set 
                    {
                        _value = value;
                    }
                }
                #endregion

                #region Constructor

                public StringLocalization()
                {
                }

                #endregion
            }

            /// <summary>
            /// percent has value 0 and absolute value 1, so default-initialized rows and columns
            /// report percent.
            /// </summary>
            public enum SizeTypeEnum 
            { 
                percent,
                absolute
            }
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Type code whose Group is fixed to HomePageLink. The override has no setter, so every
    /// instance reports that group whatever data it was loaded from.
    /// </summary>
    public class HPLinkTypeVO : TypeVO
    {
        #region Properties

        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.HomePageLink; }
        }

        #endregion        

        #region Constructor

        public HPLinkTypeVO() 
        { }

        public HPLinkTypeVO(Guid pId) 
        { 
            Id = pId; 
        }
        #endregion
    }

    /// <summary>
    /// Type code for the section a home-page message belongs to, with its group fixed to
    /// MessageLocation. The three Is flags test TypeKey against fixed keys.
    /// </summary>
    public class HPMessageLocationVO : TypeVO
    {
        #region Properties

        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.MessageLocation; }
        }

        /// <summary>
        /// Zistuje ci je sekcia hp sekciou seminarov
        /// </summary>
        public Boolean IsSectionSeminary 
        {
            get 
            {
                // TypeKey is a string, so Equals(string) is ordinal and case-sensitive: a key that
                // differs only in letter case gives false. The call is made on TypeKey, so a null
                // TypeKey throws NullReferenceException.
                return base.TypeKey.Equals("HP_SECTION_SEMINARY");
            }
        }

        /// <summary>
        /// Zistuje ci je sekcia hp sekciou systémových noviniek
        /// </summary>
        public Boolean IsSectionNews
        {
            get
            {
                // Same ordinal, case-sensitive key test as IsSectionSeminary, against a different
                // key.
                return base.TypeKey.Equals("HP_SECTION_NEWS");
            }
        }

        /// <summary>
        /// Zistuje ci je sekcia hp sekciou informacii
        /// </summary>
        public Boolean IsSectionInformation
        {
            get
            {
                // Same key test again. At most one of the three flags can be true for a given
                // TypeKey, because the keys differ.
                return base.TypeKey.Equals("HP_SECTION_INFO");
            }
        }

        #endregion        

        #region Constructor

        public HPMessageLocationVO()
        {
        }

        public HPMessageLocationVO(Guid pId) 
        {
            Id = pId;
        }

        #endregion
    }

    /// <summary>
    /// Holds one home-page message: title, description, content, author, submitter, publication
    /// flag, priority, delay, location, application, validity window and five audience lists. Every
    /// audience list starts empty, so all of them can be enumerated on a new object.
    /// </summary>
    public class HPmessageVO : BaseVO
    {
        private String _title;
        private String _description;
        private String _content;
        private String _author;
        private String _submitter;
        private Boolean _published;
        /// <summary>
        /// Priority and Delay default to 0. This class applies no ordering rule or unit to either
        /// value.
        /// </summary>
        private Int32 _priority;
        private Int32 _delay;
        /// <summary>
        /// Location and Application start null and are references to type objects that are shared,
        /// not copied.
        /// </summary>
        private HPMessageLocationVO _location;
        private ApplicationTypeVO _application;
        /// <summary>
        /// Unset validity bounds read as DateTime.MinValue, as in HPlayoutVO.
        /// </summary>
        private DateTime _validFrom = DateTime.MinValue;
        private DateTime _validTo = DateTime.MinValue;

        private List<HPUserRelationVO> users = new List<HPUserRelationVO>();
        private List<HPOrgUnitRelationVO> orgUnits = new List<HPOrgUnitRelationVO>();
        private List<HPPersonTypeRelationVO> userTypes = new List<HPPersonTypeRelationVO>();

        /// <summary>
        /// Auto-property initializers give Institutions and Persons empty lists, matching the three
        /// backing-field lists above. Assigning null through the setter removes that guarantee.
        /// </summary>
        public List<HPInstitutionRelationVO> Institutions { get; set; } = new List<HPInstitutionRelationVO>();
        public List<HPPersonRelationVO> Persons { get; set; } = new List<HPPersonRelationVO>();

        public HPmessageVO()
        {
        }

        public HPmessageVO(System.Guid pId)
        {
            Id = pId;
        }

        #region Properties

        public String Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public String Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public String Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public String Submitter
        {
            get { return _submitter; }
            set { _submitter = value; }
        }
        public Boolean Published
        {
            get { return _published; }
            set { _published = value; }
        }

        public DateTime ValidFrom
        {
            get { return _validFrom; }
            set { _validFrom = value; }
        }

        public DateTime ValidTo
        {
            get { return _validTo; }
            set { _validTo = value; }
        }

        public Int32 Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public Int32 Delay
        {
            get { return _delay; }
            set { _delay = value; }
        }

        public HPMessageLocationVO Location 
        {
            get { return _location; }
            set { _location = value; }
        }

        public ApplicationTypeVO Application
        {
            get { return _application; }
            set { _application = value; }
        }

        public List<HPUserRelationVO> Users 
        {
            get { return users; }
            set { users = value; }
        }

        public List<HPOrgUnitRelationVO> OrgUnits
        {
            get { return orgUnits; }
            set { orgUnits = value; }
        }

        public List<HPPersonTypeRelationVO> UserTypes
        {
            get { return userTypes; }
            set { userTypes = value; }
        }

        /// <summary>
        /// Plain flag with no backing logic. Nothing in this class sets it, so it stays false until
        /// a caller assigns it.
        /// </summary>
        public Boolean HasResult { get; set; }

        #endregion
    }

    /// <summary>
    /// Key/value pair on top of BaseVO. Both strings start null because their fields have no
    /// initializer.
    /// </summary>
    public class HPSystemMessageVO : BaseVO
    {
        private String _key;
        private String _value;

        #region Properties

        public String Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion
    }

    /// <summary>
    /// Marker attribute with no data: its presence alone is the signal, and AttributeUsage limits
    /// it to properties and fields. In this document it marks names, types, institution, address,
    /// specialization and chain lists, while id numbers, sort and print names are left unmarked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IncludeInVOCompareAttribute : Attribute
    {
        public IncludeInVOCompareAttribute()
        { }
    }
    /// <summary>
    /// Institution type code with its group fixed to Institutions. IsPharmacy classifies a type by
    /// its key alone.
    /// </summary>
    public class InstitutionTypeVO : TypeVO
    {
        #region Properties

        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.Institutions; }
        }

        /// <summary>
        /// Identifikuju subty®py LEN, LEK, LEP, FAR, APT a AO, ktor FIS zobrazuje ako lekrne
        /// </summary>
        public bool IsPharmacy
        {
            // True when TypeKey matches any of six keys compared ordinally and case-sensitively,
            // or the last key compared with OrdinalIgnoreCase. For example, TypeKey "far" gives
            // false because of case, while the last key matches in any casing. The || chain stops
            // at the first match.
            get { return TypeKey.Equals("AO") || TypeKey.Equals("LEN") || TypeKey.Equals("LEK") || TypeKey.Equals("LEP") || TypeKey.Equals("FAR") || TypeKey.Equals("APT") || TypeKey.Equals("apoteka", StringComparison.OrdinalIgnoreCase); }
        }

        #endregion        

        #region Constructor

        public InstitutionTypeVO() 
        { }

        public InstitutionTypeVO(Guid pId) 
        { 
            Id = pId; 
        }
        #endregion
    }

    /// <summary>
    /// InstitutionUnitSpecializationTypeVO
    /// </summary>
    public class InstitutionUnitSpecializationTypeVO : TypeVO
    {
        /// <summary>
        /// Group is fixed to InstitutionUnitSpecializations; the override has no setter.
        /// </summary>
        public override TypeGroup Group 
        {
            get { return TypeGroup.InstitutionUnitSpecializations; }
        }

        public InstitutionUnitSpecializationTypeVO() { }

        public InstitutionUnitSpecializationTypeVO(Guid pId) 
        { 
            Id = pId; 
        }
    }

    /// <summary>
    /// InstitutionUnitTypeVO
    /// </summary>
    public class InstitutionUnitTypeVO : TypeVO
    {
        /// <summary>
        /// Group is fixed to InstitutionUnits; the override has no setter.
        /// </summary>
        public override TypeGroup Group 
        {
            get { return TypeGroup.InstitutionUnits; }
        }

        public InstitutionUnitTypeVO() { }

        public InstitutionUnitTypeVO(Guid pId) 
        { 
            Id = pId; 
        }
    }
    
    /// <summary>
    /// InstitutionUnitVO
    /// </summary>
    public class InstitutionUnitVO : BaseVO
    {
        /// <summary>
        /// Type, Institution and Address start null. The name and the three id strings below start
        /// as empty strings, so a new unit never returns null from those properties.
        /// </summary>
        private InstitutionUnitTypeVO _type;
        private InstitutionVO _institution;
        private AddressVO _address;
        private String _name = "";
        private String _idNo1 = "";
        private String _idNo2 = "";
        private String _idNo3 = "";

        #region Konstruktory

        public InstitutionUnitVO()
            : base()
        { }

        public InstitutionUnitVO(Guid pId)
            : base(pId)
        { }

        #endregion Konstruktory

        #region Fielded properties

        /// <summary>
        /// The getter always returns 14 and the setter discards the assigned value, so the number
        /// stays the same for every instance. InstitutionVO uses 12 the same way.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 14;
            }
            set
            { }
        }		

        /// <summary>
        /// InstUnitName
        /// </summary>
        [IncludeInVOCompare]
        public String InstUnitName
        {
            get { return _name; }
            set { _name = value; }
        }
		
        public String IdNo1
        {
            get { return _idNo1; }
            set { _idNo1 = value; }
        }
        
        public String IdNo2
        {
            get { return _idNo2; }
            set { _idNo2 = value; }
        }
        
        public String IdNo3
        {
            get { return _idNo3; }
            set { _idNo3 = value; }
        }
		
        /// <summary>
        /// Type
        /// </summary>
        [IncludeInVOCompare]
        public InstitutionUnitTypeVO Type
        {
            get { return _type; }
            set { _type = value; }
        }
		
        /// <summary>
        /// Institution
        /// </summary>
        [IncludeInVOCompare]
        public InstitutionVO Institution
        {
            get { return _institution; }
            set { _institution = value; }
        }

        /// <summary>
        /// Address
        /// </summary>
        [IncludeInVOCompare]
        public AddressVO Address
        {
            get { return _address; }
            set { _address = value; }
        }
		
        /// <summary>
        /// SpecializationType
        /// </summary>
        [IncludeInVOCompare]    
        public InstitutionUnitSpecializationTypeVO SpecializationType { get; set; }

        #endregion Fielded properties

        #region Public overridden properties

        /// <summary>
        /// Reads the same field as InstUnitName, so the display name is always the unit name,
        /// including "" on a new object.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return _name;
            }
        }

        #endregion Public overridden properties

        #region Public methods

        /// <summary>
        /// Creates a new unit, copies Id and the string fields, and clones Institution and Address
        /// only when they are non-null, so null stays null. Type and SpecializationType are
        /// assigned by reference, so the copy and the original share those type objects.
        /// </summary>
        public InstitutionUnitVO Clone()
        {
            InstitutionUnitVO institutionUnit = new InstitutionUnitVO();
            institutionUnit.Id = this.Id;
            if (this.Institution != null)
            {
                // InstitutionVO.Clone gives the copy new chain lists, but the InstitutionVO
                // objects inside those lists are the same ones the original holds.
                institutionUnit.Institution = this.Institution.Clone();
            }
            if (this.Address != null)
            {
                institutionUnit.Address = this.Address.Clone();
            }
            institutionUnit.InstUnitName = this.InstUnitName;
            institutionUnit.Type = this.Type;
            institutionUnit.IdNo1 = this.IdNo1;
            institutionUnit.IdNo2 = this.IdNo2;
            institutionUnit.IdNo3 = this.IdNo3;
            institutionUnit.SpecializationType = this.SpecializationType;
            return institutionUnit;
        }

        #endregion Public methods
    }

    /// <summary>
    /// Under [DataContract], DataContractSerializer writes only the members this class marks with
    /// [DataMember]: Address, CompanyName and VDL. [Serializable] applies to formatters that ignore
    /// those attributes.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InstitutionVO : BaseVO
    {
        /// <summary>
        /// Orders institutions by their computed SortName. It implements both the non-generic and
        /// the generic comparer, so it works with ArrayList.Sort as well as
        /// List&lt;InstitutionVO&gt;.Sort.
        /// </summary>
        public class InstitutionSortComparer : IComparer, IComparer<InstitutionVO>
        {
            #region IComparer Members

            public int Compare(object o1, object o2)
            {
                // The as-casts turn an argument that is not an InstitutionVO into null, and the
                // typed overload then orders it as null.
                return Compare(o1 as InstitutionVO, o2 as InstitutionVO);
            }

            #endregion

            #region Comparer<InstitutionVO> Members

            /// <summary>
            /// A null x returns 1 whatever y is, and a null y with non-null x returns -1, so nulls
            /// go after real items. Otherwise string.CompareTo compares SortName using the current
            /// culture. Example: "Alpha Ltd" against "Beta" gives a negative result.
            /// </summary>
            public int Compare(InstitutionVO x, InstitutionVO y)
            {
                if (x == null)
                {
                    return 1;
                }
                else if (y == null)
                {
                    return -1;
                }

                return x.SortName.CompareTo(y.SortName);
            }

            #endregion
        }

        private AddressVO _address;
        private String _name = "";

        /// <summary>
        /// The name parts and id strings start as "", because DisplayName and the auto-name methods
        /// call .Equals("") on them.
        /// </summary>
        private String _compType = "";
        private String _sortName = "";
        private String _printName = "";
        private String _idNo1 = "";
        private String _idNo2 = "";
        private String _idNo3 = "";
        /// <summary>
        /// Nullable so that "no VDL" stays distinct from 0; the Int32 constructor sets it.
        /// </summary>
        private Int32? _VDL = null;

        private InstitutionTypeVO _type;
        private PharmacyChainVO _pharmacyChain = null;

        /// <summary>
        /// The chain lists start null, not empty. IsChainProvider and IsChainMember treat null and
        /// empty the same way, and Clone copies a list only when it is non-null.
        /// </summary>
        private System.Collections.ArrayList _chainProviders = null;
        private System.Collections.ArrayList _chainMembers = null;
        /// <summary>
        /// Read and written only through ChainLoaded; nothing in this class changes it.
        /// </summary>
        private Boolean _chainLoaded = false;

        #region Konstruktory

        public InstitutionVO()
            : base()
        { }

        public InstitutionVO(Guid pId)
            : base(pId)
        { }

        /// <summary>
        /// Sets only IdNo2. Id keeps the value from BaseVO's implicit parameterless construction.
        /// </summary>
        public InstitutionVO(String pIdNo2)
        {
            IdNo2 = pIdNo2;
        }

        /// <summary>
        /// Sets only VDL; every other field keeps its initializer.
        /// </summary>
        public InstitutionVO(Int32 pVDL)
        {
            VDL = pVDL;
        }

        #endregion Konstruktory

        #region Public overridden properties

        /// <summary>
        /// Returns the first non-empty value among the stored print name, company name and stored
        /// sort name, and "" when all three are empty. It reads the fields directly, not the
        /// computed PrintName and SortName getters. Example: _printName "" and _name "Alpha" give
        /// "Alpha".
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (!_printName.Equals("")) // Ak mam PrintName, tak vratim ho
                {
                    return _printName;
                }
                else if (!_name.Equals("")) // Ak mam Name, tak vratim ho
                {
                    return _name;
                }
                else if (!_sortName.Equals("")) // Ak mam SortName, tak vratim ho
                {
                    return _sortName;
                }
                else // Ak nemam nic, tak vratim prázdny reazec
                {
                    return "";
                }
            }
        }

        #endregion Public overridden properties

        #region Fielded properties

        /// <summary>
        /// Address
        /// </summary>
        [IncludeInVOCompare]
        [DataMember]
        public AddressVO Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// CompanyName
        /// </summary>
        [IncludeInVOCompare]
        [DataMember]
        public String CompanyName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// CompanyType
        /// </summary>
        [IncludeInVOCompare]
        public String CompanyType
        {
            get { return _compType; }
            set { _compType = value; }
        }

        /// <summary>
        /// SortName
        /// </summary>
        public String SortName
        {
            // The getter always returns the computed name from getAutoSortName and never returns
            // _sortName. A value set here only matters to DisplayName's third fallback.
            get { return getAutoSortName(); }
            set { _sortName = value; }
        }

        /// <summary>
        /// PrintName
        /// </summary>
        public String PrintName
        {
            // The setter stores a value that DisplayName prefers first, while this getter always
            // returns the computed name from getAutoPrintName.
            get { return getAutoPrintName(); }
            set { _printName = value; }
        }

        public String IdNo1
        {
            get { return _idNo1; }
            set { _idNo1 = value; }
        }

        public String IdNo2
        {
            get { return _idNo2; }
            set { _idNo2 = value; }
        }

        [DataMember]
        public Int32? VDL
        {
            get { return _VDL; }
            set { _VDL = value; }
        }

        public String IdNo3
        {
            get { return _idNo3; }
            set { _idNo3 = value; }
        }

        /// <summary>
        /// Reetazec
        /// </summary>
        public PharmacyChainVO PharmacyChain
        {
            get { return _pharmacyChain; }
            set { _pharmacyChain = value; }
        }

        /// <summary>
        /// Type
        /// </summary>
        [IncludeInVOCompare]
        public InstitutionTypeVO Type
        {
            get { return _type; }
            set { _type = value; }
        }
		
        /// <summary>
        /// SpecializationType
        /// </summary>
        public InstitutionUnitSpecializationTypeVO SpecializationType { get; set; }

        /// <summary>
        /// isChainProvider
        /// </summary>
        public Boolean IsChainProvider
        {
            // An institution counts as a chain provider when it has at least one chain member. The
            // null check is needed because _chainMembers starts null.
            get { return _chainMembers != null && _chainMembers.Count > 0; }
        }

        /// <summary>
        /// isChainMember
        /// </summary>
        public Boolean IsChainMember
        {
            // The mirror of IsChainProvider: true when at least one chain provider is listed.
            get { return _chainProviders != null && _chainProviders.Count>0; }
        }

        /// <summary>
        /// ChainMembers
        /// </summary>
        [IncludeInVOCompare]
        public System.Collections.ArrayList ChainMembers
        {
            get { return _chainMembers; }
            set { _chainMembers = value; }
        }

        /// <summary>
        /// ChainProviders
        /// </summary>
        [IncludeInVOCompare]
        public System.Collections.ArrayList ChainProviders
        {
            get { return _chainProviders; }
            set { _chainProviders = value; }
        }

        #endregion Fielded properties

        /// <summary>
        /// The getter is fixed at 12 and the setter ignores its value.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 12;
            }
            set
            { }
        }

        public Boolean ChainLoaded {
            get { return _chainLoaded; }
            set { _chainLoaded = value; }
        }

        #region Public methods

        /// <summary>
        /// SortName
        /// </summary>
        public String getAutoSortName()
        {
            // Joins the company name and company type with one space only when the type is
            // non-empty, then trims the result. Examples: "Alpha" and "Ltd" give "Alpha Ltd";
            // "Alpha" and "" give "Alpha"; "" and "Ltd" give " Ltd", which trims to "Ltd".
            return (_name + (_compType.Equals("") ? "" : " ") + _compType).Trim();
        }

        /// <summary>
        /// PrintName
        /// </summary>
        public String getAutoPrintName()
        {
            // Uses the same formula as getAutoSortName, so the SortName and PrintName getters
            // always return equal strings.
            return (_name + (_compType.Equals("") ? "" : " ") + _compType).Trim();
        }

        /// <summary>
        /// Klonovanie objektu InstitutionVO.
        /// </summary>
        public InstitutionVO Clone()
        {
            // Builds the copy with the parameterless constructor and then sets Id. Address and
            // PharmacyChain are cloned when non-null. Type and SpecializationType are shared
            // references, and the strings, VDL, Ico, Dic and IBAN are copied as values.
            InstitutionVO institution = new InstitutionVO();
            institution.Id = this.Id;
            if (this.Address != null)
            {
                institution.Address = this.Address.Clone();
            }
            institution.CompanyName = this.CompanyName;
            institution.CompanyType = this.CompanyType;
            // These two lines read the computed getters, so the copy's stored print and sort names
            // hold the computed text. For example, name "Alpha" and type "Ltd" store "Alpha Ltd"
            // in both fields, whatever values the original had stored.
            institution.PrintName = this.PrintName;
            institution.SortName = this.SortName;
            institution.Type = this.Type;
            institution.SpecializationType = this.SpecializationType;
            institution.IdNo1 = this.IdNo1;
            institution.IdNo2 = this.IdNo2;
            institution.IdNo3 = this.IdNo3;
            institution.VDL = this.VDL;
            institution.Ico = this.Ico;
            institution.Dic = this.Dic;
            institution.IBAN = this.IBAN;

            if (this.PharmacyChain != null)
            {
                institution.PharmacyChain = this.PharmacyChain.Clone();
            }

            if (this.ChainMembers != null)
            {
                // A new ArrayList lets the copy's membership change without touching the
                // original's list, but each element is the same InstitutionVO object. The foreach
                // casts every element, so an entry that is not an InstitutionVO throws
                // InvalidCastException.
                institution.ChainMembers = new System.Collections.ArrayList();
                foreach (InstitutionVO member in this.ChainMembers)
                {
                    institution.ChainMembers.Add(member);
                }
            }

            if (this.ChainProviders != null)
            {
                // Same shallow list copy as for ChainMembers.
                institution.ChainProviders = new System.Collections.ArrayList();
                foreach (InstitutionVO provider in this.ChainProviders)
                {
                    institution.ChainProviders.Add(provider);
                }
            }

            return institution;
        }

        #endregion Public methods

        /// <summary>
        /// Plain auto-properties that Clone copies. They carry no [DataMember], so the data
        /// contract leaves them out.
        /// </summary>
        public string Ico { get; set; }
        public string Dic { get; set; }
        public string IBAN { get; set; }
    }
}
