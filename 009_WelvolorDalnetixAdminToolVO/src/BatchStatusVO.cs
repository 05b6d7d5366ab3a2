/*
 * Value object for a batch status, built on _BatchStatusVO, that shows its Name as text and
 * compares by Id. It also nests the Status enum of numbered batch stages, which XML serialization
 * names BatchStatus.
 */
#region Using Directives
using System.Xml.Serialization;
using System;
#endregion

namespace Welvolor.Dalnetix.AdminTool.VO
{
    // <summary>
    // ValueObject are—as the name says—objects designed to hold data.
    // </summary>
    [Serializable]
    public class BatchStatusVO : _BatchStatusVO
    {
        #region Public Constructors
        // <summary>
        // Normal constructor
        // </summary>
        public BatchStatusVO() : base() { }

        // <summary>
        // Constructor with generated args as parameter
        // </summary>
        public BatchStatusVO(int? Id)
            : base(Id)
        { }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Two statuses are equal when their Id values match. Null, or an object that is not a
        /// BatchStatusVO, never equals this one.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is BatchStatusVO other && other.Id == this.Id;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// XmlType renames the enum to BatchStatus in XML. The values run from 0 to 16; the
        /// validation and application stages for test and for live each come as a start, OK and
        /// fail triple.
        /// </summary>
        [XmlType("BatchStatus")]
        public enum Status
        {
            NEW = 0,
            LOCKED = 1,
            UNLOCKED = 2,
            VALIDATION_TEST = 3,
            VALIDATION_TEST_OK = 4,
            VALIDATION_TEST_FAIL = 5,
            APPLICATION_TEST = 6,
            APPLICATION_TEST_OK = 7,
            APPLICATION_TEST_FAIL = 8,
            VALIDATION_LIVE = 9,
            VALIDATION_LIVE_OK = 10,
            VALIDATION_LIVE_FAIL = 11,
            APPLICATION_LIVE = 12,
            APPLICATION_LIVE_OK = 13,
            APPLICATION_LIVE_FAIL = 14,
            ARCHIVED = 15,
            BATCH_CONFIRMED = 16,
        }

    }
}
