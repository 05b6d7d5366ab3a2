using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Common
{
    /// <summary>
    /// Institution as the admin tool lists and references it: name, VDL number and the main
    /// address.
    /// </summary>
    [Serializable]
    public class ATInstitutionVO : BEVO
    {
        public ATInstitutionVO()
        {
            Id = Guid.NewGuid();
        }

        public ATInstitutionVO(Guid pId)
        {
            Id = pId;
        }

        public string Name { get; set; }

        public int? VDL { get; set; }

        public bool Active { get; set; }

        public Guid AddressId { get; set; }

        public string City { get; set; }

        public string Street { get; set; }

        public string Parish { get; set; }

        /// <summary>
        /// Name and city, e.g. "Nemocnice Motol, Praha"; just the name when the city is unknown.
        /// </summary>
        public string FullName
        {
            get { return string.IsNullOrEmpty(City) ? Name : Name + ", " + City; }
        }

        public override AtVO Clone(bool pCloneId)
        {
            ATInstitutionVO clone = pCloneId ? new ATInstitutionVO(Id) : new ATInstitutionVO();
            clone.Name = Name;
            clone.VDL = VDL;
            clone.Active = Active;
            clone.AddressId = AddressId;
            clone.City = City;
            clone.Street = Street;
            clone.Parish = Parish;
            return clone;
        }
    }
}
