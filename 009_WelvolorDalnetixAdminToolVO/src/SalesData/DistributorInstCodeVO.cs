/*
 * Holds one link between a distributor and an institution under a customer code, together with
 * customer address details, approval state and a validity period. The default constructor gives
 * each new instance a fresh random Id, and the Guid constructor keeps a given one. IsOKWithFilter
 * lets a list be narrowed by free-text words. Clone(bool) copies every data property into a new
 * instance and carries the Id over only on request. Properties marked [Synchronization] are the
 * ones tagged for syncing; display-only names such as DistributorName and the institution address
 * fields carry no such tag.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;
using System.ComponentModel;
using System.Linq;

#nullable disable
namespace Welvolor.Dalnetix.AdminTool.VO.SalesData
{
    /// <summary>
    /// Value object for DistributorInstCodeVO.
    /// </summary>
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("CustomerCode")]
    [EntityLocalizableKey("DistributorInstCode")]
    public class DistributorInstCodeVO : BEVO
    {
        #region Constructor, Clone

        /// <summary>
        /// Initializes a new instance of the DistributorInstCodeVO class.
        /// </summary>
        public DistributorInstCodeVO()
        {
            // Each call yields a new random Guid, so two instances built this way never share an
            // Id unless one is assigned later.
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Initializes a new instance of the DistributorInstCodeVO class.
        /// </summary>
        public DistributorInstCodeVO(Guid pId)
        {
            // Used when the identity already exists, for example when rebuilding a stored record,
            // so the given Guid is kept as is.
            Id = pId;
        }

        /// <summary>Distributor Id</summary> 
        [Synchronization]
        public Guid DistributorId { get; set; }

        /// <summary>
        /// Unlike DistributorId above, this name has no [Synchronization] tag; it sits beside the
        /// Id as a readable label.
        /// </summary>
        public string DistributorName { get; set; }

        /// <summary>Inst Id</summary> 
        [Synchronization]
        public Guid InstitutionId { get; set; }

        public string InstitutionName { get; set; }
        public string InstitutionStreet { get; set; }
        public string InstitutionCity { get; set; }
        public string InstitutionParish { get; set; }
        public string InstitutionZIP { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays null rather than becoming zero.
        /// </summary>
        public int? InstitutionVDL { get; set; }
        /// <summary>
        /// A plain auto-property, so it starts as false after either constructor; Clone copies it.
        /// </summary>
        public bool Active { get; set; }


        /// <summary>Customr Code</summary> 
        [Synchronization]
        public string CustomerCode { get; set; }

        /// <summary>Valid From</summary> 
        [Synchronization]
        [Browsable(true)]
        public override DateTime? ValidFrom
        {
            // Only forwards to the base property; the override exists to attach the
            // [Synchronization] and [Browsable(true)] tags to it.
            get { return base.ValidFrom; }
            set { base.ValidFrom = value; }
        }

        /// <summary>Valid To</summary> 
        [Synchronization]
        [Browsable(true)]
        public override DateTime? ValidTo
        {
            // Same pass-through as ValidFrom, forwarding to the base property so the tags can be
            // attached.
            get { return base.ValidTo; }
            set { base.ValidTo = value; }
        }

        /// <summary>Customer Name</summary>
        [Synchronization]
        public string CustomerName { get; set; }

        /// <summary>Customer Street</summary>
        [Synchronization]
        public string CustomerStreet { get; set; }

        /// <summary>Customer City</summary>
        [Synchronization]
        public string CustomerCity { get; set; }

        /// <summary>Customer Zip</summary>
        [Synchronization]
        public string CustomerZip { get; set; }

        /// <summary>Customer ICO</summary>
        [Synchronization]
        public string CustomerIco { get; set; }

        /// <summary>Approved</summary>
        [Synchronization]
        public bool? Approved { get; set; }

        /// <summary>ApprovedBy</summary>
        [Synchronization]
        public string ApprovedBy { get; set; }

        /// <summary>Note</summary>
        [Synchronization]
        public string Note { get; set; }

        /// <summary>
        /// Returns true only when every non-empty word appears, ignoring case, in at least one of
        /// eight fields: DistributorName, InstitutionName, CustomerCode, CustomerName,
        /// CustomerStreet, CustomerZip, CustomerCity and CustomerIco. The institution address
        /// fields, ApprovedBy and Note are not searched. For example, with filter {"pharm", "x"}
        /// and CustomerName "Pharm Ltd", "pharm" matches, but if no field holds "X" the method
        /// returns false.
        /// </summary>
        public bool IsOKWithFilter(string[] filter)
        {
            // An empty array skips the loop and falls through to true, so no filter means every
            // row passes.
            if (filter.Count() > 0)
            {
                foreach (string word in filter)
                {
                    // Empty words are ignored, so a filter such as {"", ""} also passes every row.
                    if (word.Length > 0)
                    {
                        // Both sides are uppercased with the current culture before Contains,
                        // which is how the comparison ignores case.
                        string filterWord = word.ToUpper();
                        // Null fields are skipped rather than treated as a non-match; continue
                        // moves on to the next word as soon as any field matches.
                        if (DistributorName != null)
                            if (DistributorName.ToUpper().Contains(filterWord))
                                continue;
                        if (InstitutionName != null)
                            if (InstitutionName.ToUpper().Contains(filterWord))
                                continue;
                        if (CustomerCode != null)
                            if (CustomerCode.ToUpper().Contains(filterWord))
                                continue;
                        if (CustomerName != null)
                            if (CustomerName.ToUpper().Contains(filterWord))
                                continue;
                        if (CustomerStreet != null)
                            if (CustomerStreet.ToUpper().Contains(filterWord))
                                continue;
                        if (CustomerZip != null)
                            if (CustomerZip.ToUpper().Contains(filterWord))
                                continue;
                        if (CustomerCity != null)
                            if (CustomerCity.ToUpper().Contains(filterWord))
                                continue;
                        if (CustomerIco != null)
                            if (CustomerIco.ToUpper().Contains(filterWord))
                                continue;
                        // Reached only when no searched field contained the word, so one unmatched
                        // word rejects the whole row.
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>AtVO clone</returns>
        public override AtVO Clone(bool cloneIdentifier)
        {
            // The default constructor gives the clone a new Guid, which stays unless
            // cloneIdentifier is true. RegenerateFrom and RegenerateTo are not copied, so they
            // stay null on the clone.
            DistributorInstCodeVO clone = new DistributorInstCodeVO();
            if (cloneIdentifier)
                clone.Id = Id;
            clone.DistributorId = DistributorId;
            clone.DistributorName = DistributorName;
            clone.InstitutionId = InstitutionId;
            clone.InstitutionName = InstitutionName;
            clone.InstitutionStreet = InstitutionStreet;
            clone.InstitutionCity = InstitutionCity;
            clone.InstitutionParish = InstitutionParish;
            clone.InstitutionVDL = InstitutionVDL;
            clone.InstitutionZIP = InstitutionZIP;
            clone.CustomerCode = CustomerCode;
            clone.ValidFrom = ValidFrom;
            clone.ValidTo = ValidTo;
            clone.CustomerName = CustomerName;
            clone.CustomerStreet = CustomerStreet;
            clone.CustomerCity = CustomerCity;
            clone.CustomerZip = CustomerZip;
            clone.CustomerIco = CustomerIco;
            clone.Approved = Approved;
            clone.ApprovedBy = ApprovedBy;
            // Besides the ValidFrom and ValidTo properties, the inherited validFrom and validTo
            // fields are also assigned directly.
            clone.validFrom = validFrom;
            clone.validTo = validTo;
            clone.Note = Note;
            clone.Active = Active;
            return clone;
        }

        /// <summary>
        /// Regenerate from
        /// </summary>
        public DateTime? RegenerateFrom { get; set; }

        /// <summary>
        /// Regenerate to
        /// </summary>
        public DateTime? RegenerateTo { get; set; }

        #endregion
    }
}
