/*
 * Holds a tracking period record with a Title, a PeriodId and two dates, DateWarn and DateClose.
 * Both constructors set the dates to the current local date at midnight via DateTime.Today. The
 * instance Clone override hands off to the static Clone.
 */
using System;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Title")]
	[EntityLocalizableKey("Tracking period")]
  public class TrackingPeriodVO : BEVO
  {
    #region Variables
    #endregion //Variables

    #region Constructors
    /// <summary>
    /// DateTime.Today is read separately for each date. If construction runs across midnight, the
    /// two dates can differ by a day.
    /// </summary>
    public TrackingPeriodVO()
      : base()
    {
      this.Id = Guid.NewGuid();
      this.DateClose = DateTime.Today;
      this.DateWarn = DateTime.Today;
    }
    public TrackingPeriodVO(Guid pId)
    {
      this.Id = pId;
      this.DateClose = DateTime.Today;
      this.DateWarn = DateTime.Today;
    }
    #endregion //Constructors

    #region Properties
    [Synchronization]
    public Guid PeriodId { get; set; }
    [Synchronization]
    public String Title { get; set; }
    [Synchronization]
    public DateTime DateWarn { get; set; }
    [Synchronization]
    public DateTime DateClose { get; set; }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// The constructor's dates on the copy are replaced by the source's, so a source closing on a
    /// past date keeps that date rather than today. The Id is reused only when pCloneId is true.
    /// </summary>
    public static TrackingPeriodVO Clone(TrackingPeriodVO pPeriod, Boolean pCloneId)
    {
      TrackingPeriodVO retVal = new TrackingPeriodVO();
      if (pCloneId)
      {
        retVal.Id = pPeriod.Id;
      }
      retVal.Title = pPeriod.Title;
      retVal.PeriodId = pPeriod.PeriodId;
      retVal.DateClose = pPeriod.DateClose;
      retVal.DateWarn = pPeriod.DateWarn;
      return retVal;
    }

		public override AtVO Clone(bool pCloneId)
		{
			return TrackingPeriodVO.Clone(this, pCloneId);
		}
    #endregion //Methods
  }
}
