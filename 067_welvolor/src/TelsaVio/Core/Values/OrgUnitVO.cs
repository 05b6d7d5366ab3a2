/*
 * Describes an organizational unit: its name, three id strings, a type from the nested byte enum
 * and a list of child units. Two IComparer classes sort units by display name or by IdNo2. Clone
 * produces a new unit whose child list is a shallow copy of the original's, and Equals against a
 * PeriodVO compares only Id.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using welvolor.dalnetix.Core.Values;

namespace TelsaVio.Core.Values
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Value object pattern class reference for entity in database table ORGUNIT.
    /// Table description of this entity is as follows: Organizational units.
    /// </summary>
    [Serializable]
    [DataContract]
    public class OrgUnitVO : BaseVO, IEquatable<PeriodVO> 
    {
        /// <summary>
        /// Casts both arguments directly, so an argument that is not an OrgUnitVO throws
        /// InvalidCastException. It orders units by name with culture-sensitive string.CompareTo.
        /// </summary>
        public class DisplayNameSortComparer : IComparer
        {
            #region IComparer Members
            public int Compare(object o1, object o2)
            {
                OrgUnitVO x1 = (OrgUnitVO)o1;
                OrgUnitVO x2 = (OrgUnitVO)o2;

                return x1.DisplayName.CompareTo(x2.DisplayName);
            }
            #endregion
        }

        /// <summary>
        /// Casts the same way and orders units by IdNo2 as text, not as numbers: "A10" sorts before
        /// "A2" because '1' comes before '2'.
        /// </summary>
        public class IdNo2SortComparer : IComparer
        {
            #region IComparer Members
            public int Compare(object o1, object o2)
            {
                OrgUnitVO x1 = (OrgUnitVO)o1;
                OrgUnitVO x2 = (OrgUnitVO)o2;

                return x1.IdNo2.CompareTo(x2.IdNo2);
            }
            #endregion
        }
        #region Public overridden properties

        /// <summary>
        /// Returns the same field as OrgUnitName, so a new unit displays as "".
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return this._name;
            }
        }
        #endregion Public overridden properties

        #region Properties

        /// <summary>
        /// OrgUnitName
        /// </summary>
        [IncludeInVOCompare]
        [DataMember]
        public String OrgUnitName
        {
            get { return this._name; }
            set { this._name = value; }
        }
        public String IdNo1
        {
            get { return this._idNo1; }
            set { this._idNo1 = value; }
        }
        public String IdNo2
        {
            get { return this._idNo2; }
            set { this._idNo2 = value; }
        }
        public String IdNo3
        {
            get { return this._idNo3; }
            set { this._idNo3 = value; }
        }

        /// <summary>
        /// Type
        /// </summary>
        public OrgUnitType Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        /// <summary>
        /// ChildOrgUnits
        /// </summary>
        public ArrayList ChildOrgUnits
        {
            get { return this._childOrgUnits; }
            set { this._childOrgUnits = value; }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the OrgUnitVO class.
        /// </summary>
        public OrgUnitVO()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OrgUnitVO class with a unique identifier of the object.
        /// </summary>
        /// <param name="pId">
        /// Unique object identifier.
        /// </param>
        public OrgUnitVO(Guid pId)
        {
            this.Id = pId;
        }

        /// <summary>
        /// Creates the copy with the same Id and passes it to the inherited Clone(target) overload
        /// before copying this class's own fields.
        /// </summary>
        public OrgUnitVO Clone()
        {
            OrgUnitVO orgUnit = new OrgUnitVO(this.Id);
            this.Clone(orgUnit);
            orgUnit.OrgUnitName = this.OrgUnitName;
            orgUnit.IdNo1 = this.IdNo1;
            orgUnit.IdNo2 = this.IdNo2;
            orgUnit.IdNo3 = this.IdNo3;

            if (this.ChildOrgUnits != null)
            {
                // ArrayList.Clone is shallow: the copy gets its own list, but it holds the same
                // child OrgUnitVO objects, so a change to a child is seen through both units.
                orgUnit.ChildOrgUnits = (ArrayList)this.ChildOrgUnits.Clone();
            }

            orgUnit.Type = this.Type;
            return orgUnit;
        }

        #region Internal data

        private OrgUnitType _type;
        private String _name = "";
        private String _idNo1 = "";
        private String _idNo2 = "";
        private String _idNo3 = "";
        /// <summary>
        /// The child list starts empty, so Clone's null check only matters after ChildOrgUnits has
        /// been set to null.
        /// </summary>
        private ArrayList _childOrgUnits = new ArrayList();

        #endregion Internal data

        #region Enum

        /// <summary>
        /// Organizational unit types.
        /// </summary>
        public enum OrgUnitType : byte
        {
            /// <summary>
            /// Not specified
            /// </summary>
            NotSpecified = 0,

            /// <summary>
            /// Representative office
            /// </summary>
            Organization = 1,

            /// <summary>
            /// Main target
            /// </summary>
            MainTarget = 2,

            /// <summary>
            /// Line
            /// </summary>
            Line = 3,

            /// <summary>
            /// Area
            /// </summary>
            Area = 4,

            /// <summary>
            /// Celá organizaèná štruktúra
            /// </summary>
            All = 5,
            /// <summary>
            /// Each member after BugetaryPayer takes the next value: Company 7, State 8, Region 9,
            /// and so on up to OTHER_4 at 15. Inserting a member in the middle shifts every value
            /// after it.
            /// </summary>
            BugetaryPayer = 6,
            Company,
            State,
            Region,
            Team,
            DEPARTMENT,
            orgUnitWarehouse,
            BusinessUnit,
            OTHER_3,
            OTHER_4
        }

        #endregion Enum

        /// <summary>
        /// Compares only Id, so an OrgUnitVO and a PeriodVO that carry the same Guid are equal.
        /// </summary>
        public bool Equals(PeriodVO other)
        {
            return this.Id == other.Id;
        }

        /// <summary>
        /// The getter is fixed at 100 and the setter ignores the assigned value.
        /// </summary>
        public override int BeTypeNumber
        {
            get
            {
                return 100;
            }
            set
            {
            }
        }
    }
}
