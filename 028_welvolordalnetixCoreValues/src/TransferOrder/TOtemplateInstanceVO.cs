/*
 * Holds one transfer order instance made from a template: header data such as number, date and
 * note, institution and bill-to copies, distributors, warehouse, state history, discounts and
 * loyalty point totals. Clone copies a fixed set of these from the instance in CloneFrom, and
 * IsClonned tells whether such a source exists. ComboDisplayValue derives display text from
 * TONumber and Date. The rest are plain stored values with no checks.
 */
using TelsaVio.Core.Values;
using System.Collections.Generic;
using dalnetix.Core.Values.Warehouse;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Values.TransferOrder
{
    public class TOtemplateInstanceVO : BaseVO
    {
        #region Attributes

        /// <summary>
        /// Starts empty, so States is not null until a caller assigns null through the setter.
        /// </summary>
        private List<TOtemplateInstanceStateVO> _states = new List<TOtemplateInstanceStateVO>();
        
        #endregion Attributes

        #region Abstract implementations

        public override string SyncName { get { return "TOtemplateInstance"; } }
        
        #endregion Abstract implementations

        #region Proprieties

        public string Note { get { return _Note; } set { _Note = value ; }  }
        private string _Note;

        public TOtemplateVO TOtemplate { get { return _TOtemplate; } set { _TOtemplate = value; } }
        private TOtemplateVO _TOtemplate;

        public InstitutionVO Institution { get { return _Institution; } set { _Institution = value; } }
        private InstitutionVO _Institution;

        /// <summary>
        /// Holds a single current state type, kept apart from the entries in States; nothing here
        /// keeps the two in step.
        /// </summary>
        public TOtemplateInstanceStateTypeVO State { get { return _State; } set { _State = value; } }
        private TOtemplateInstanceStateTypeVO _State;

        public DistributorVO Distributor { get { return _Distributor; } set { _Distributor = value; } }
        private DistributorVO _Distributor;

        public UserVO Owner { get { return _Owner; } set { _Owner = value; } }
        private UserVO _Owner;

        /// <summary>
        /// Stays DateTime.MinValue until set, and that value also feeds ComboDisplayValue.
        /// </summary>
        public DateTime Date { get { return _Date; } set { _Date = value; } }
        private DateTime _Date;

        public WarehouseTransactionVO WHTransaction { get { return _WHTransaction; } set { _WHTransaction = value; } }
        private WarehouseTransactionVO _WHTransaction;

        public WarehouseVO Warehouse { get { return _Warehouse; } set { _Warehouse = value; } }
        private WarehouseVO _Warehouse;

        public String TONumber { get; set; }

        /// <summary>
        /// These Institution strings are stored apart from the Institution reference, so setting
        /// Institution does not fill them in.
        /// </summary>
        public String InstitutionName { get; set; }

        public String InstitutionStreet { get; set; }

        public String InstitutionICO { get; set; }

        public String InstitutionIBAN { get; set; }

        public TOtemplateInstanceVO ParentInstance { get; set; }

        public TOTemplateInstanceMotivationTypeVO MotivationType { get; set; }

        public bool Collect { get; set; }

        public TOTemplateInstancePaymentTypeVO PaymentType { get; set; }
        
        public String PaymentDueDate { get; set; }

        public int SequenceNumber { get; set; }
        
        public List<TOtemplateInstanceStateVO> States { get { return _states; }  set { _states = value; }  }

        /// <summary>
        /// With TONumber "A12" the text is "A12 : " followed by Date in the current culture's short
        /// date form; a null TONumber leaves just " : " and the date.
        /// </summary>
        public string ComboDisplayValue
        {
            get { return TONumber + " : " + Date.ToShortDateString(); }
        }

        /// <summary>
        /// Source object for Clone; setting it alone changes nothing until Clone is called.
        /// </summary>
        public TOtemplateInstanceVO CloneFrom { get; set; }

        /// <summary>
        /// Copies only when CloneFrom is set and otherwise returns with nothing changed.
        /// Reference-typed values such as TOtemplate, ParentInstance and MotivationType are
        /// assigned, so both instances share the same objects. Id, States, State, Owner, TONumber,
        /// WHTransaction, the BillTo members, point totals, discount totals, Exported and several
        /// other members are not copied and keep their current values.
        /// </summary>
        public void Clone()
        {
            if (!IsClonned)
                return;
            Collect = CloneFrom.Collect;
            Date = CloneFrom.Date;
            Distributor = CloneFrom.Distributor;
            Institution = CloneFrom.Institution;
            InstitutionIBAN = CloneFrom.InstitutionIBAN;
            InstitutionICO = CloneFrom.InstitutionICO;
            InstitutionName = CloneFrom.InstitutionName;
            InstitutionStreet = CloneFrom.InstitutionStreet;
            MotivationType = CloneFrom.MotivationType;
            Note = CloneFrom.Note;
            ParentInstance = CloneFrom.ParentInstance;
            TOtemplate = CloneFrom.TOtemplate;
            Warehouse = CloneFrom.Warehouse;
            PaymentDueDate = CloneFrom.PaymentDueDate;
            PaymentType = CloneFrom.PaymentType;
            SequenceNumber = CloneFrom.SequenceNumber;
            DistributorCode = CloneFrom.DistributorCode;
            SecondDistributor = CloneFrom.SecondDistributor;
            InstitutionDistributorCode = CloneFrom.InstitutionDistributorCode;
            InstitutionSecondDistributorCode = CloneFrom.InstitutionSecondDistributorCode;
            DistributorTONumber = CloneFrom.DistributorTONumber;
            ExportedDate = CloneFrom.ExportedDate;
            Priority = CloneFrom.Priority;
            Pharmacist = CloneFrom.Pharmacist;
            ExternalID = CloneFrom.ExternalID;
            Note2 = CloneFrom.Note2;
            DistributorsEmail = CloneFrom.DistributorsEmail;
            Promoted = CloneFrom.Promoted;
            PromotionalPackageId = CloneFrom.PromotionalPackageId;
            Priority = CloneFrom.Priority;
            Imported_DistributorCode = CloneFrom.Imported_DistributorCode;
            Imported_PharmacySoftware = CloneFrom.Imported_PharmacySoftware;
            Deffered = CloneFrom.Deffered;
            Channel = CloneFrom.Channel;
            SequenceLength = CloneFrom.SequenceLength;
            ExporterFile1 = CloneFrom.ExporterFile1;
            ExporterFile2 = CloneFrom.ExporterFile2;
            Incident = CloneFrom.Incident;
            NegativePlatform = CloneFrom.NegativePlatform;
            Platform = CloneFrom.Platform;

        }

        /// <summary>
        /// True exactly when CloneFrom is non-null; Clone checks it before reading any CloneFrom
        /// member.
        /// </summary>
        public bool IsClonned { get { return CloneFrom != null; } }

        public bool StockChecked { get; set; }

        public String BillToInstitutionName { get; set; }

        public String BillToInstitutionStreet { get; set; }

        public String BillToInstitutionICO { get; set; }

        public String BillToInstitutionIBAN { get; set; }

        public DateTime DateOfShipping { get; set; }

        /// <summary>
        /// The BillTo strings above are stored apart from this reference, so changing
        /// BillToInstitution does not update them.
        /// </summary>
        public InstitutionVO BillToInstitution { get; set; }

        public String ExternalID { get; set; }

        public String DistributorCode { get; set; }
        public String Promoted { get; set; }
        public bool Exported { get; set; }

        public DistributorVO SecondDistributor { get; set; }

        public String InstitutionDistributorCode { get; set; }

        public String InstitutionSecondDistributorCode { get; set; }

        public String DistributorsEmail { get; set; }

        /// <summary>
        /// These nullable totals keep null apart from 0; none of them is computed in this class.
        /// </summary>
        public decimal? Profitability { get; set; }

        public decimal? TotalValue { get; set; }

        public decimal? MaximalDiscount { get; set; }

        public decimal? AppliedDiscount { get; set; }

        public decimal? AppliedDiscount2 { get; set; }

        public string Pharmacist { get; set; }

        public bool NegativePlatform { get; set; }

        public string DistributorTONumber { get; set; }

        public DateTime? ExportedDate { get; set; }

        public string Note2 { get; set; }

        public int? PromotionalPackageId { get; set; }

        public string Priority { get; set; }
        
        public string Imported_DistributorCode { get; set; }

        public string Imported_PharmacySoftware { get; set; }

        public bool Deffered { get; set; }

        /// <summary>
        /// DeliveryStatus, like Platform below, is typed as the base TypeVO, so an instance of any
        /// TypeVO subclass fits; no group check is made here.
        /// </summary>
        public TypeVO DeliveryStatus { get; set; }

        public TOTemplateInstanceChannelTypeVO Channel { get; set; }

        public String PharmacistEmail { get; set; }

        public TypeVO Platform { get; set; }

        /// <summary>
        /// Point totals start at 0 and their dates at DateTime.MinValue; nothing here ties the
        /// totals together.
        /// </summary>
        public decimal PointsCalculated { get; set; }

        public decimal PointsConfirmed { get; set; }

        public decimal PointsNotAvailable { get; set; }

        public decimal PointsExpired { get; set; }

        public decimal PointsRedeemed { get; set; }

        public DateTime PointsNotAvailableDate { get; set; }

        public DateTime PointsExpiredDate { get; set; }

        /// <summary>
        /// A nullable byte, so a set length ranges from 0 to 255.
        /// </summary>
        public byte? SequenceLength { get; set; }

        public string ExporterFile1 { get; set; }

        public string ExporterFile2 { get; set; }

        public DateTime FtpFailureDate { get; set; }
        public string Incident { get; set; }
        #endregion Proprieties

        #region Constructors

        public TOtemplateInstanceVO() { }
        /// <summary>
        /// Sets Id directly; every other member keeps its default, and States starts empty.
        /// </summary>
        public TOtemplateInstanceVO(Guid pId) { Id = pId; }

        #endregion Constructors
    }
}
