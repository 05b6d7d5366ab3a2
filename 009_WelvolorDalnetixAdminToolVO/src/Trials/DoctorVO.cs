using Welvolor.Dalnetix.AdminTool.VO.Common;
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Trials
{
    /// <summary>
    /// Doctor data for display, holding a person's name, login, contact and address fields.
    /// </summary>
    public class DoctorVO : BEVO
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Login name
        /// </summary>
        public string Login { get; set; }

        public string Email { get; set; }

        public Guid SpecId { get; set; }

        public Guid NominatorPersonId { get; set; }

        /// <summary>
        /// Title1
        /// </summary>
        public string Title1 { get; set; }

        /// <summary>
        /// Title2
        /// </summary>
        public string Title2 { get; set; }

        /// <summary>
        /// First name
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Last name
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Person type name (nonmandatory)
        /// </summary>
        public string PersonTypeName { get; set; }

        /// <summary>
        /// Street
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; }

        public string District { get; set; }

        /// <summary>
        /// Zip code
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// Phone number
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DoctorVO()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Constructor with ID parameter
        /// </summary>
        /// <param name="pId">Identifier</param>
        public DoctorVO(Guid pId)
        {
            // This constructor does not chain to the default one, so only the given Id is set.
            this.Id = pId;
        }

        /// <summary>
        /// Doctor objects cannot be cloned; any caller of this override gets an exception.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // NotSupportedException is thrown on every call, whatever pCloneId is.
            throw new NotSupportedException();
        }
    }
}
