/*
 * Value objects for activity states and their log. ActivityStateLogTypeVO and ActivityStateTypeVO
 * are TypeVO subclasses whose Group is fixed. ActivityStateVO records which state type an activity
 * reached, for which user and when. ActivityStateLogVO records a state as a plain Guid together
 * with a position. Neither record type carries logic beyond a fixed SyncName.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    #region Helper VO classes
    public class ActivityStateLogTypeVO : TypeVO
    {
        /// <summary>
        /// A public string constant for callers; nothing in this class reads it.
        /// </summary>
        public const string ActivityNotified = "ACTIVITY_NOTIFIED";

        public ActivityStateLogTypeVO()
        {
        }
        public ActivityStateLogTypeVO(Guid pId)
        {
            this.Id = pId;
        }
        public override TypeVO.TypeGroup Group
        {
            get { return TypeVO.TypeGroup.ActivityStateLogType; }
        }
    }

    /// <summary>
    /// Represents activity state log object.
    /// </summary>
    public class ActivityStateLogVO : BaseVO
    {
        public ActivityStateLogVO(Guid pId)
            : base(pId)
        {
        }

        public override string SyncName
        {
            get { return "ActivityStateLog"; }
        }
        #region Constructors
        public ActivityStateLogVO()
        {
        }
        #endregion Constructors

        #region Properties
        public UserVO User
        {
            get;
            set;
        }

        public ActivityVO Activity
        {
            get;
            set;
        }

        /// <summary>
        /// State is a plain Guid here, not a type object as in ActivityStateVO, so resolving it to
        /// a state type is left to the caller.
        /// </summary>
        public Guid State
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// Longitude, Latitude and Location are separate properties, and nothing here derives one
        /// from another, so each must be set on its own. Accuracy is the only nullable number among
        /// them.
        /// </summary>
        public decimal Longitude
        {
            get;
            set;
        }

        public decimal Latitude
        {
            get;
            set;
        }

        public NetTopologySuite.Geometries.Geometry Location { get; set; }

        public decimal? Accuracy
        {
            get;
            set;
        }

        #endregion Properties
    }

    public class ActivityStateTypeVO : TypeVO
    {
        public ActivityStateTypeVO()
        {
        }

        public ActivityStateTypeVO(Guid pId)
        {
            this.Id = pId;
        }

        public override TypeVO.TypeGroup Group
        {
            get
            {
                return TypeVO.TypeGroup.ActivityState;
            }
        }
    }

    /// <summary>
    /// Represents activity state object.
    /// </summary>
    public class ActivityStateVO : BaseVO
    {
        public ActivityStateVO(Guid pId)
            : base(pId)
        {
        }

        public override string SyncName
        {
            get { return "ActivityState"; }
        }
        #region Constructors
        public ActivityStateVO()
        {
        }
        #endregion Constructors

        #region Properties

        public UserVO User
        {
            get;
            set;
        }

        public ActivityVO Activity
        {
            get;
            set;
        }

        /// <summary>
        /// This holds the state as an ActivityStateTypeVO, whose Group is ActivityState.
        /// </summary>
        public ActivityStateTypeVO State
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }
        #endregion Properties
    }
    #endregion Helper VO classes
}
