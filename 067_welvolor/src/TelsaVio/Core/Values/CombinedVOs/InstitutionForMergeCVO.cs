/*
 * A flat value object that carries one institution's display data as plain strings: name, type
 * name, an identifier, address parts, a region name, two work phones and employees. It holds no
 * references to other value objects and adds no logic to BaseVO. The Guid constructor only assigns
 * Id, and every other value keeps its default.
 */
using System;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values.CombinedVOs
{
    public class InstitutionForMergeCVO : BaseVO
    {
        #region Constructors

        public InstitutionForMergeCVO()
        {
        }

        /// <summary>
        /// Only Id is set here; the string properties keep their empty defaults until they are
        /// assigned.
        /// </summary>
        public InstitutionForMergeCVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        public string IdNo1
        {
            get { return _idNo1; }
            set { _idNo1 = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string City
        {
            get { return _city; }
            set { _city = value; }
        }

        public string Zip
        {
            get { return _zip; }
            set { _zip = value; }
        }

        public string GeoUnitName
        {
            get { return _geoUnitName; }
            set { _geoUnitName = value; }
        }

        public string WorkPhone1
        {
            get { return _workPhone1; }
            set { _workPhone1 = value; }
        }

        public string WorkPhone2
        {
            get { return _workPhone2; }
            set { _workPhone2 = value; }
        }

        /// <summary>
        /// Employees is held as text like every other property here, and nothing in this class
        /// parses or counts it.
        /// </summary>
        public string Employees
        {
            get { return _employees; }
            set { _employees = value; }
        }
        #endregion

        #region Member variables

        /// <summary>
        /// All ten strings start as empty rather than null, so a fresh object reads back ""
        /// everywhere unless a caller assigns null.
        /// </summary>
        private string _name = "";
        private string _typeName = "";
        private string _idNo1 = "";
        private string _address = "";
        private string _city = "";
        private string _zip = "";
        private string _geoUnitName = "";
        private string _workPhone1 = "";
        private string _workPhone2 = "";
        private string _employees = "";

        #endregion
    }
}
