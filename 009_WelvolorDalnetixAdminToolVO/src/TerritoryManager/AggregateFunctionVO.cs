/*
 * Holds a key and display name pair for an aggregate function. Clone builds a new instance from
 * the same two strings, so the copy can be given a new Key or Name without touching the source.
 */
using System;


namespace Welvolor.Dalnetix.AdminTool.VO.TerritoryManager
{
    public class AggregateFunctionVO
    {
        #region Properties
        public String Key { get; set; }
        public String Name { get; set; }
        #endregion // Properties

        #region Construction
        public AggregateFunctionVO()
            : base()
        { 
        }
        public AggregateFunctionVO(String pKey, String pName)
            : base()
        {
            this.Key = pKey;
            this.Name = pName;
        }
        #endregion // Construction

        #region Methods
        public AggregateFunctionVO Clone()
        {
            return new AggregateFunctionVO(this.Key, this.Name);
        }
        #endregion // Methods
    }
}
