/*
 * Plain record of one change-history entry: batch, name, type, change date and changing user. It
 * has no base class, so base() here calls the object constructor.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO
{
    [Serializable]
    public class RequestHistoryVO
    {
        //Constructors

        public RequestHistoryVO()
            : base()
        {
        }

        /// <summary>
        /// Sets only Id; every other property keeps its default.
        /// </summary>
        public RequestHistoryVO(Int32? pId)
            : base()
        {
            this.Id = pId;
        }

        //Properties

        public Int32? Id { get; set; }

        public Int32 BatchId { get; set; }

        public String Name { get; set; }

        public String Type { get; set; }

        public DateTime ChangeDate { get; set; }

        public String ChangeUser { get; set; }
    }
}
