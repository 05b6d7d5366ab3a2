/*
 * Represents a contract group box with a key, a name and the field values shown in it.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoGroupboxVO : BaseVO
    {
        /// <summary>
        /// Starts as an empty list, so CoFields is non-null unless a caller assigns null.
        /// </summary>
        private List<CoFieldValueVO> _coFields = new List<CoFieldValueVO>();

        public String Key { get; set; }

        public String Name { get; set; }

        public List<CoFieldValueVO> CoFields
        {
            get { return _coFields; }
            set { _coFields = value; }
        }

        public CoGroupboxVO()
        {
        }

        public CoGroupboxVO(Guid pId)
        {
            Id = pId;
        }
    }
}
