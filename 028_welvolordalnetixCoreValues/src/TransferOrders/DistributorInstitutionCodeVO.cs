using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    /// <summary>
    /// The DistributorInstitutionCodeVO class represents the Distributor Institution Code.
    /// </summary>
    public class DistributorInstitutionCodeVO : BaseVO
    {
        /// <summary>
        /// Fixed type number for this value object; the setter ignores assignments so the number
        /// never changes.
        /// </summary>
        public override int BeTypeNumber { get { return 5011; } set { } }

        /// <summary>
        /// Fixed sync name for this type; overrides the base value.
        /// </summary>
        public override string SyncName
        {
            get { return "DistributorInstitutionCode"; }
        }

        public DistributorInstitutionCodeVO() : base() { }

        /// <summary>
        /// Sets Id directly after the base default constructor has run, so the given identifier
        /// replaces any default.
        /// </summary>
        public DistributorInstitutionCodeVO(Guid pId) { Id = pId; }

        /// <summary>
        /// Gets or sets the DistributorVO
        /// </summary>
        /// <returns>The DistributorVO</returns>
        public DistributorVO Distributor { get; set; }

        /// <summary>
        /// Gets or sets the InstitutionVO
        /// </summary>
        /// <returns>The InstitutionVO</returns>
        public InstitutionVO Institution { get; set; }

        /// <summary>
        /// Gets or sets the CustomerCode
        /// </summary>
        /// <returns>The CustomerCode</returns>
        public string CustomerCode { get; set; }

        /// <summary>
        /// Gets or sets the CustomerName
        /// </summary>
        /// <returns>The CustomerName</returns>
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the CustomerStreet
        /// </summary>
        /// <returns>The CustomerStreet</returns>
        public string CustomerStreet { get; set; }

        /// <summary>
        /// Gets or sets the CustomerCity
        /// </summary>
        /// <returns>The CustomerCity</returns>
        public string CustomerCity { get; set; }

        /// <summary>
        /// Gets or sets the CustomerZip
        /// </summary>
        /// <returns>The CustomerZip</returns>
        public string CustomerZip { get; set; }

        /// <summary>
        /// Gets or sets the CustomerIco
        /// </summary>
        /// <returns>The CustomerIco</returns>
        public string CustomerIco { get; set; }

        /// <summary>
        /// Gets or sets the Approved
        /// </summary>
        /// <returns>The Approved</returns>
        public Nullable<bool> Approved { get; set; }

        /// <summary>
        /// Gets or sets the ApprovedBy
        /// </summary>
        /// <returns>The ApprovedBy</returns>
        public string ApprovedBy { get; set; }

        /// <summary>
        /// Gets or sets the IdNo1
        /// </summary>
        /// <returns>The IdNo1</returns>
        public string IdNo1 { get; set; }

        /// <summary>
        /// Gets or sets the Note
        /// </summary>
        /// <returns>The Note</returns>
        public string Note { get; set; }

        /// <summary>
        /// Gets or sets the Chain
        /// </summary>
        /// <returns>The Chain</returns>
        public string Chain { get; set; }

        /// <summary>
        /// Not copied by Clone, so a clone has no change-validation user.
        /// </summary>
        public UserVO ChangeUserValidation { get; set; }

        /// <summary>
        /// Copies the code with the same Id. Distributor and Institution are rebuilt holding only
        /// Id and name, so their other fields are not carried over. Throws NullReferenceException
        /// if either is null.
        /// </summary>
        public DistributorInstitutionCodeVO Clone()
        {
            return (new DistributorInstitutionCodeVO(this.Id)
            {
                 Distributor = new DistributorVO()  {Id = Distributor.Id, Name = Distributor.Name},
                 Institution = new InstitutionVO() {Id = Institution.Id, CompanyName = Institution.CompanyName},
                 CustomerCode = CustomerCode,
                 CustomerName = CustomerName,
                 CustomerStreet = CustomerStreet,
                 CustomerCity = CustomerCity,
                 CustomerZip = CustomerZip,
                 CustomerIco = CustomerIco,
                 Approved = Approved,
                 ApprovedBy = ApprovedBy,
                 IdNo1 = IdNo1,
                 Note = Note,
                 Chain = Chain,
                 ValidFrom = ValidFrom,
                 ValidTo = ValidTo
            });
        }
    } // end of DistributorInstitutionCodeVO
}
