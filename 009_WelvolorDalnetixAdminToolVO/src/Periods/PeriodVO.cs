using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;

namespace Welvolor.Dalnetix.AdminTool.VO.Periods
{
    using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
    /// <summary>
    /// Class to hold information of Periods.
    /// </summary>
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("Period")]
    [Serializable]
    public class PeriodVO : BEVO
    {
        #region Fields

        private int assignmentsCount;
        private TypeVO periodType;

        #endregion

        /// <summary>
        /// Constructor of PeriodVO-class.
        /// </summary>
        public PeriodVO()
        {
            Id = Guid.NewGuid();
        }
        /// <summary>
        /// Constructor of PeriodVO-class.
        /// </summary>
        /// <param name="pID">GUID</param>
        public PeriodVO(Guid pID)
        {
            Id = pID;
        }

        #region Properties

        public int AssignmentsCount
        {
            get
            {
                return assignmentsCount;
            }
            set
            {
                assignmentsCount = value;
            }
        }

        /// <summary>
        /// Gets the type of the period.
        /// </summary>
        /// <value>The type of the period.</value>
        [Synchronization(ComparableProperty = "Id", CompareByProperty = true)]
        public TypeVO PeriodType
        {
            get
            {
                // Never returns null: an unset type is replaced with one whose Id is Guid.Empty.
                if (periodType == null)
                {
                    periodType = new TypeVO();
                    periodType.Id = Guid.Empty;
                }
                return periodType;
            }
            set
            {
                // Setting null stores an empty-Id type and leaves PeriodTypeName unchanged.
                if (value == null)
                {
                    periodType = new TypeVO(Guid.Empty);
                    return;
                }
                periodType = value;
                // PeriodTypeName follows only through this setter; later changes to the type's
                // Name are not copied.
                PeriodTypeName = value.Name;
            }
        }
        public string PeriodTypeName { get; set; }

        /// <summary>
        /// Gets or sets the period name.
        /// </summary>
        /// <value>The period name.</value>
        [Synchronization()]
        public string Name { get; set; }

        [Synchronization()]
        public string Key
        {
            // Computed from Name on every read; there is no setter, so it changes whenever Name
            // does.
            get { return generateKey(Name); }
        }

        /// <summary>
        /// Gets or sets the period date from.
        /// </summary>
        /// <value>The period date from.</value>
        [Synchronization()]
        public DateTime DateFrom { get; set; }

        /// <summary>
        /// Gets or sets the period date to.
        /// </summary>
        /// <value>The period date to.</value>
        [Synchronization()]
        public DateTime DateTo { get; set; }

        #endregion
        #region Methods

        public static PeriodVO GetEmptyItem(string pName)
        {
            // A placeholder entry with Guid.Empty as Id, e.g. for an empty choice in a list.
            return new PeriodVO(Guid.Empty) { Name = pName };
        }

        public bool IsValid(DateTime? from, DateTime? to)
        {
            // True when the given range overlaps DateFrom to DateTo; null bounds are passed on as
            // they are.
            return BEVO.AreDateRangesIntersecting(from, to, DateFrom, DateTo);
        }

        #endregion

        #region Methods

        public override AtVO Clone(bool pCloneId)
        {
            PeriodVO retVal = new PeriodVO();
            if (pCloneId)
            {
                retVal.Id = this.Id;
            }
            retVal.AssignmentsCount = this.AssignmentsCount;
            retVal.Name = this.Name;
            // The type object is shared with the source rather than copied.
            retVal.PeriodType = this.PeriodType;
            retVal.DateFrom = this.DateFrom;
            retVal.DateTo = this.DateTo;
            return retVal;
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion

    }
}
