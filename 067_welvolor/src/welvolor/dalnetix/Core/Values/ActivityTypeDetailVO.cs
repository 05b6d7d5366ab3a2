/*
 * Holds the extra settings of one activity type: the type's Guid, ordering, shortcut, group key,
 * contact-report and scheduling flags, icons, percentage-duration choices, and lists of
 * translations, role assignments and translation links. It is a data holder without logic, and
 * every member is a plain get and set.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Represents activity type detail object.
    /// Extends base activity type object and defines additional properties of specific activity type object.
    /// </summary>
    public class ActivityTypeDetailVO : BaseVO
    {
        #region Properties
        /// <summary>
        /// The activity type is kept as its Guid, not as a type object.
        /// </summary>
        public Guid ActivityType { get; set; }

        public bool IsDefault
        {
            get { return _IsDefault; }
            set { _IsDefault = value; }
        }

        public int Sorder
        {
            get { return _Sorder; }
            set { _Sorder = value; }
        }

        public string Shortcut
        {
            get { return _Shortcut; }
            set { _Shortcut = value; }
        }

        public string ActivityGroupKey
        {
            get { return _ActivityGroupKey; }
            set { _ActivityGroupKey = value; }
        }

        public bool CanHaveContactReport
        {
            get { return _CanHaveContactReport; }
            set { _CanHaveContactReport = value; }
        }

        /// <summary>
        /// This is stored independently of CanHaveContactReport; nothing here makes one depend on
        /// the other.
        /// </summary>
        public bool AllowMultipleContactReport
        {
            get { return _AllowMultipleContactReport; }
            set { _AllowMultipleContactReport = value; }
        }

        /// <summary>
        /// The icons exist both as Bitmap and as byte arrays. Nothing here converts between the two
        /// forms, so each form is set and read on its own.
        /// </summary>
        public System.Drawing.Bitmap SmallIcon
        {
            get { return _SmallIcon; }
            set { _SmallIcon = value; }
        }

        public System.Drawing.Bitmap LargeIcon
        {
            get { return _LargeIcon; }
            set { _LargeIcon = value; }
        }

        public byte[] SmallIconBytes
        {
            get;
            set;
        }

        public byte[] LargeIconBytes
        {
            get;
            set;
        }

        public bool IsVisit
        {
            get { return _IsVisit; }
            set { _IsVisit = value; }
        }

        /// <summary>
        /// The three lists start as empty instances, but their setters accept any value, including
        /// null.
        /// </summary>
        public System.Collections.Generic.List<TranslationVO> Translations
        {
            get { return this._Translations; }
            set { _Translations = value; }
        }

        public System.Collections.Generic.List<ActivityTypeRoleVO> RoleAssignments
        {
            get { return this._RoleAssignments; }
            set { this._RoleAssignments = value; }
        }

        public System.Collections.Generic.List<ActivityTypeDetailTranslationVO> TranslationAssignments
        {
            get { return this._TranslationAssignments; }
            set { this._TranslationAssignments = value; }
        }

        public bool IsUsedInStateMachine
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the other lists, this one has no initialiser, so it is null until assigned.
        /// DefaultPercentageDuration is nullable and is not checked against this list.
        /// </summary>
        public System.Collections.Generic.List<decimal> PercentageDurationList
        {
            get;
            set;
        }

        public decimal? DefaultPercentageDuration
        {
            get;
            set;
        }

        public bool ShowPercentageDuration
        {
            get;
            set;
        }

        public bool CanHave_CLM_0205
        {
            get;
            set;
        }

        public bool AllowMultiday
        {
            get;
            set;
        }

        public bool AllowVirtualCall
        {
            get;
            set;
        }

        public bool IsSystemActivity
        {
            get;
            set;
        }

        #endregion Properties

        #region Construcors

        public ActivityTypeDetailVO()
        {
        }

        /// <summary>
        /// This only assigns Id; the lists still come from the field initialisers.
        /// </summary>
        public ActivityTypeDetailVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion Construcors

        #region Member variables
        /// <summary>
        /// Field initialisers run before either constructor body, so both constructors yield empty,
        /// non-null lists.
        /// </summary>
        private System.Collections.Generic.List<TranslationVO> _Translations = new System.Collections.Generic.List<TranslationVO>();
        private System.Collections.Generic.List<ActivityTypeRoleVO> _RoleAssignments = new System.Collections.Generic.List<ActivityTypeRoleVO>();
        private System.Collections.Generic.List<ActivityTypeDetailTranslationVO> _TranslationAssignments = new System.Collections.Generic.List<ActivityTypeDetailTranslationVO>();
        private string _Shortcut;
        private string _ActivityGroupKey;
        private bool _CanHaveContactReport;
        private bool _AllowMultipleContactReport;
        private System.Drawing.Bitmap _SmallIcon;
        private System.Drawing.Bitmap _LargeIcon;
        private int _Sorder;
        /// <summary>
        /// This is stored only; nothing here keeps to a single default per activity type.
        /// </summary>
        private bool _IsDefault;
        private bool _IsVisit;
        #endregion Member variables
    }
}
