/*
 * Describes a cost center group for the report generator by Id, Name and a GrpType category. The
 * XmlType attribute gives it the XML type name GeneratorCostCenterGroupVO instead of its class
 * name.
 */
using System;
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.ReportGenerator
{
    [XmlType("GeneratorCostCenterGroupVO")]
    public class CostCenterGroupVO
    {
        #region Instance Variables
        private Guid id;
        private string name;
        private GrpType type;

        #endregion


        #region Supporting Types

        /// <summary>
        /// Members without explicit values continue the count, so Cost is 2 and Component is 3, and
        /// any stored numeric value depends on this order.
        /// </summary>
        public enum GrpType
        {
            Personal = 0,
            Product = 1,
            Cost,
            Component
        }

        #endregion

        public CostCenterGroupVO()
        { 
        }

        #region Properties

        public Guid Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public GrpType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        #endregion
    }
}
