/*
 * Value object for a catchment entry linking a type, two persons, two institutions, a user, a
 * product group and a percentage, with three free Idno strings.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class CatchmentPharmacyVO : BaseVO
    {
        public override string SyncName => "CatchmentPharmacy";

        /// <summary>
        /// Copies the listed properties into a new instance built with the parameterless
        /// constructor; referenced objects are shared rather than copied, and Id is not among the
        /// copied members.
        /// </summary>
        public CatchmentPharmacyVO Clone()
        {
            return new CatchmentPharmacyVO
            {
                Type = Type,
                Person = Person,
                CooperativePerson = CooperativePerson,
                CooperativeInstitution = CooperativeInstitution,
                Institution = Institution,
                User = User,
                Percentage = Percentage,
                ProductGroup = ProductGroup,
                Idno1 = Idno1,
                Idno2 = Idno2,
                Idno3 = Idno3
            };
        }

        public CatchmentTypeVO Type { get; set; }
        public CatchmentPharmacyVO() { }
        public CatchmentPharmacyVO(Guid id) : base(id) { }
        public PersonVO Person { get; set; }
        public PersonVO CooperativePerson { get; set; }
        public InstitutionVO CooperativeInstitution { get; set; }
        public InstitutionVO Institution { get; set; }
        public UserVO User { get; set; }
        /// <summary>
        /// Percentage is a decimal with no range check here.
        /// </summary>
        public decimal Percentage { get; set; }
        public ProductGroupVO ProductGroup { get; set; }
        public string Idno1 { get; set; }
        public string Idno2 { get; set; }
        public string Idno3 { get; set; }
    }
}
