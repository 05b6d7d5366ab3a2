/*
 * Represents a person's workplace at an institution, with optional unit, address, up to five
 * positions, three specializations, id numbers, contact hours, sort order, a Primary value and
 * working status. Members marked IncludeInVOCompare are the ones flagged for value-object
 * comparison; Position2 to Position5, the id numbers, SortOrder and WorkingStatus are not marked.
 * With the DataContract attribute, DataContractSerializer writes only the DataMember members,
 * which in this class are Institution, Address and Primary. Clone copies the members declared here
 * and gives the copy its own Address, Institution and InstitutionUnit objects, sharing every other
 * reference.
 */
#region using directives

using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Xml.Schema;

using welvolor.dalnetix.Core.Values;

#endregion

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Logical relation between Person and Institution object
    /// </summary>
    [DataContract]
    public class WorkplaceVO : BaseVO
    {
        private PersonVO _person;
        private InstitutionVO _institution;
        private InstitutionUnitVO _instUnit;
        private AddressVO _address;
        private PositionVO _position;
        private int _sortOrder;
        private SpecializationVO _spec1;
        private SpecializationVO _spec2;
        private SpecializationVO _spec3;
        /// <summary>
        /// The id numbers and contact hours start as empty strings rather than null.
        /// </summary>
        private string _idNo1 = "";
        private string _idNo2 = "";
        private string _idNo3 = "";
        private string _contactHours = "";

        public WorkplaceVO() { }

        /// <summary>
        /// Builds an instance with only its Id set; every other member keeps its default.
        /// </summary>
        public WorkplaceVO(Guid pId)
        {
            this.Id = pId;
        }

        [IncludeInVOCompare]
        public PersonVO Person
        {
            get { return _person; }
            set { _person = value; }
        }

        [IncludeInVOCompare]
        [DataMember]
        public InstitutionVO Institution
        {
            get { return _institution; }
            set { _institution = value; }
        }

        [IncludeInVOCompare]
        public InstitutionUnitVO InstitutionUnit
        {
            get { return _instUnit; }
            set { _instUnit = value; }
        }

        [IncludeInVOCompare]
        [DataMember]
        public AddressVO Address
        {
            get { return _address; }
            set
            {
                _address = value;
            }
        }

        [IncludeInVOCompare]
        public PositionVO Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public string IdNo1
        {
            get { return _idNo1; }
            set { _idNo1 = value; }
        }

        public string IdNo2
        {
            get { return _idNo2; }
            set { _idNo2 = value; }
        }

        public string IdNo3
        {
            get { return _idNo3; }
            set { _idNo3 = value; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        [IncludeInVOCompare]
        [DataMember]
        public int Primary { get; set; }

        [IncludeInVOCompare]
        public SpecializationVO Specialization1
        {
            get { return _spec1; }
            set { _spec1 = value; }
        }

        [IncludeInVOCompare]
        public SpecializationVO Specialization2
        {
            get { return _spec2; }
            set { _spec2 = value; }
        }

        [IncludeInVOCompare]
        public SpecializationVO Specialization3
        {
            get { return _spec3; }
            set { _spec3 = value; }
        }

        [IncludeInVOCompare]
        public string ContactHours
        {
            get { return _contactHours; }
            set { _contactHours = value; }
        }
        


        /// <summary>
        /// Fixed at 17 for every workplace, and the setter discards assigned values, so the number
        /// cannot be changed through this property.
        /// </summary>
        public override int BeTypeNumber
        {
            get { return 17; }
            set {  }
        }

        public PositionVO Position2 { get; set; }
        public PositionVO Position3 { get; set; }
        public PositionVO Position4 { get; set; }
        public PositionVO Position5 { get; set; }

        public WorkingStatusTypeVO WorkingStatus { get; set; }

        #region ICloneable Members

        /// <summary>
        /// Copies Id and the members declared in this class. Any other base-class state is not set
        /// on the copy.
        /// </summary>
        public WorkplaceVO Clone()
        {
            WorkplaceVO workplaceVO = new WorkplaceVO();
            workplaceVO.Id = this.Id;
            if (this.Address != null)
            {
                // Address, Institution and InstitutionUnit each get a new object from their own
                // Clone, so replacing fields on the copy's Address does not touch the original's.
                workplaceVO.Address = this.Address.Clone();
            }
            if (this.Institution != null)
            {
                workplaceVO.Institution = this.Institution.Clone();
            }
            if (this.InstitutionUnit != null)
            {
                workplaceVO.InstitutionUnit = this.InstitutionUnit.Clone();
            }
            if (this.Person != null)
            {
                // Person and Position are shared, so changing a field on the copy's Person also
                // changes it on the original.
                workplaceVO.Person = this.Person;
            }
            if (this.Position != null)
            {
                workplaceVO.Position = this.Position;
            }
            workplaceVO.SortOrder = this.SortOrder;
            // Specializations, the extra positions and WorkingStatus are shared references in the
            // same way, and Primary, SortOrder and the strings are copied by value.
            workplaceVO.Specialization1 = this.Specialization1;
            workplaceVO.Specialization2 = this.Specialization2;
            workplaceVO.Specialization3 = this.Specialization3;
            workplaceVO.IdNo1 = this.IdNo1;
            workplaceVO.IdNo2 = this.IdNo2;
            workplaceVO.IdNo3 = this.IdNo3;
            workplaceVO.Primary = this.Primary;
            workplaceVO.ContactHours = this.ContactHours;
            workplaceVO.Position2 = this.Position2;
            workplaceVO.Position3 = this.Position3;
            workplaceVO.Position4 = this.Position4;
            workplaceVO.Position5 = this.Position5;
            workplaceVO.WorkingStatus = this.WorkingStatus;

            return workplaceVO;
        }

        #endregion
    }
}
