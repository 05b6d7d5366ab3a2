/*
 * Value object holding only a Name string in a plain backing field; the Guid constructor sets Id
 * directly instead of passing it to the base.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class OccupancyVO : BaseVO
    {
        private string _Name;
        /// <summary>
        /// Obsazenost
        /// </summary>
        public string Name
        {
            get { return _Name;}
            set { _Name = value;}
        }

        #region Constructor

        public OccupancyVO()
            : base()
        {
        }

        public OccupancyVO(Guid pId)
        {
            Id = pId;
        }

        #endregion
    }
}
