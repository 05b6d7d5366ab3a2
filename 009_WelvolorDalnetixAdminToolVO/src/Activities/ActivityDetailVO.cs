/*
 * Describes the configurable details of an activity type: flags, icons, a group key, role and
 * translation assignments, and a semicolon-separated list of duration percentages. The two
 * assignment lists and Percentages are built lazily on first read, so their getters never return
 * null. Percentages is parsed from PercentageDurationList once and cached, so later changes to the
 * string are not picked up until the cache is replaced through the setter. Clone rebuilds the
 * child assignments against a target activity id and against the clone's own Id.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Welvolor.Dalnetix.AdminTool.VO.UserProfiles;

namespace Welvolor.Dalnetix.AdminTool.VO.Activities
{
    using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
    [SynchronizationId("Id")]
    [Serializable]
    public class ActivityDetailVO : BEVO
    {
        #region fields

        /// <summary>
        /// Backing field for RoleAssignments; it stays null until the getter first runs or a value
        /// is set.
        /// </summary>
        private List<ActivityRoleAssignmentVO> roleAssignments;

        private List<ActivityTranslationAssignmentVO> translationAssignments;

        /// <summary>
        /// Cache for Percentages; null means the string has not been parsed yet.
        /// </summary>
        private List<decimal> percentages;
        #endregion

        #region constructor
        public ActivityDetailVO()
        {
            this.Id = Guid.NewGuid();
        }

        public ActivityDetailVO(Guid pId)
        {
            this.Id = pId;
        }
        #endregion

        #region public properties

        [Synchronization]
        public Guid ActivityId { get; set; }

        public TypeVO ActivityType { get; set; }

        [Synchronization]
        public string Shortcut { get; set; }

        [Synchronization]
        public string ActivityGroupKey { get; set; }

        [Synchronization]
        public bool CanHaveCR { get; set; }

        [Synchronization]
        public bool CanHaveCLM { get; set; }

        [Synchronization]
        public bool AllowMultipleCR { get; set; }

        [Synchronization]
        public bool AllowMultiday { get; set; }

        [Synchronization]
        public bool AllowVirtualCall { get; set; }

        [Synchronization]
        public bool IsSystemActivity { get; set; }

        [Synchronization]
        public byte[] SmallIcon { get; set; }

        [Synchronization]
        public byte[] LargeIcon { get; set; }

        /// <summary>
        /// True for every group key except the name of GroupKeys.Other. A null or empty key also
        /// counts as a visit, because it too differs from "Other".
        /// </summary>
        [Synchronization]
        public bool IsVisit => this.ActivityGroupKey != GroupKeys.Other.ToString();

        [ChildSynchronization]
        public List<ActivityRoleAssignmentVO> RoleAssignments
        {
            get
            {
                // Assigning null through the setter is allowed; the next read replaces it with a
                // fresh empty list.
                if (this.roleAssignments == null)
                {
                    this.roleAssignments = new List<ActivityRoleAssignmentVO>();
                }

                return this.roleAssignments;
            }

            set => this.roleAssignments = value;
        }

        public List<ActivityTranslationAssignmentVO> TranslationAssignments
        {
            get
            {
                if (this.translationAssignments == null)
                {
                    this.translationAssignments = new List<ActivityTranslationAssignmentVO>();
                }

                return this.translationAssignments;
            }
            set => this.translationAssignments = value;
        }

        [Synchronization]
        public bool UsedInStateMachine { get; set; }

        [Synchronization]
        public string PercentageDurationList { get; set; }

        [Synchronization]
        public decimal? PercentageDurationDefault { get; set; }

        [Synchronization]
        public bool ShowPercentageDuration { get; set; }

        [XmlIgnore]
        public List<decimal> Percentages
        {
            get
            {
                // Parsing happens only while the cache is empty, so a list assigned through the
                // setter is returned as it is.
                if (this.percentages == null)
                {
                    this.percentages = [];
                    if (!string.IsNullOrEmpty(this.PercentageDurationList))
                    {
                        // For example, "10;25.5;50" yields 10, 25.5 and 50. Because of the
                        // invariant culture, the decimal separator is a dot whatever the current
                        // culture is.
                        var percentageParts = this.PercentageDurationList.Split(';');
                        if (percentageParts.Length > 0)
                        {
                            foreach (var p in percentageParts)
                            {
                                // A part that does not parse throws, and so does the empty part
                                // left by a trailing ';'. The cache keeps the values added before
                                // that part, so the next read returns the partial list without
                                // throwing.
                                if (!decimal.TryParse(p, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out var result))
                                {
                                    throw new InvalidOperationException($"can't parse decimal : {p}");
                                }

                                this.percentages.Add(result);
                            }
                        }
                    }
                }
                return this.percentages;
            }

            set => this.percentages = value;
        }
        public List<UPValueVO> profileValues { get; set; }
        #endregion

        #region methods

        /// <summary>
        /// Keeps the current ActivityId, so pCloneId only decides whether the Id is copied.
        /// </summary>
        public override AtVO Clone(bool pCloneId)
        {
            // Call the overloaded method with the default ActivityId
            return this.Clone(pCloneId, this.ActivityId);
        }
        /// <summary>
        /// Without pCloneId the copy keeps the new Guid from its constructor. The icon arrays and
        /// profileValues are assigned by reference, so the copy shares them with this instance.
        /// </summary>
        public ActivityDetailVO Clone(bool pCloneId, Guid pActivityId)
        {
            var c = new ActivityDetailVO();

            if (pCloneId)
            {
                c.Id = this.Id;
            }

            // activity id may not be cloned
            c.ActivityId = pActivityId;
            c.Shortcut = this.Shortcut;
            c.ActivityGroupKey = this.ActivityGroupKey;
            c.CanHaveCR = this.CanHaveCR;
            c.CanHaveCLM = this.CanHaveCLM;
            c.AllowMultipleCR = this.AllowMultipleCR;
            c.SmallIcon = this.SmallIcon;
            c.LargeIcon = this.LargeIcon;

            // Each role assignment is pointed at pActivityId. Its Clone leaves CloneDefault at
            // false, so every copied assignment has Default cleared.
            foreach (var i in this.RoleAssignments)
            {
                // do not clone default value
                c.RoleAssignments.Add(i.Clone(pCloneId, pActivityId));
            }

            foreach (var i in this.TranslationAssignments)
            {
                // Translation assignments are linked to the clone's Id, which equals this Id only
                // when pCloneId is true.
                c.TranslationAssignments.Add(i.Clone(pCloneId, c.Id));
            }

            c.UsedInStateMachine = this.UsedInStateMachine;

            // Only the string is copied; the copy parses its own Percentages from it on first
            // read.
            c.PercentageDurationList = this.PercentageDurationList;

            c.PercentageDurationDefault = this.PercentageDurationDefault;

            c.ShowPercentageDuration = this.ShowPercentageDuration;

            c.AllowMultiday = this.AllowMultiday;

            c.AllowVirtualCall = this.AllowVirtualCall;

            c.IsSystemActivity = this.IsSystemActivity;

            c.profileValues = this.profileValues;

            return c;
        }
        #endregion
    }

}
