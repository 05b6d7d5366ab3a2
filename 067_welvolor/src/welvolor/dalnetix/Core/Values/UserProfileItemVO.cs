using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// One user profile item of a profile group: its list values and default, how it is shown and
    /// logged, and the items it derives from (parent, predecessor, formula target).
    /// </summary>
    public class UserProfileItemVO : BaseVO
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Key { get; set; }
        public UserProfileGroupVO UPGroup { get; set; }
        public UserProfileItemTypeVO Type { get; set; }
        public string ListValues { get; set; }
        public string DefaultValue { get; set; }
        public bool Encrypted { get; set; }
        public bool LogHistory { get; set; }
        public int Sorder { get; set; }
        public UserProfileItemVO Predacessor { get; set; }
        public bool ShowInDetail { get; set; }
        public bool ShowNote { get; set; }
        public bool ShowHistory { get; set; }
        public bool IsDynamic { get; set; }
        public string DynamicSQL { get; set; }
        public string DependentUserProfiles { get; set; }
        public string DependentProfiles { get; set; }
        public string DependentModules { get; set; }
        public UserProfileItemVO Parent { get; set; }
        public UserProfileItemVO FormulaTarget { get; set; }
        public string Formula { get; set; }

        /// <summary>
        /// Id of the parent item; empty for a top-level item.
        /// </summary>
        public Guid ParentId
        {
            get { return Parent == null ? Guid.Empty : Parent.Id; }
        }

        public UserProfileItemVO() : base() { }
        public UserProfileItemVO(Guid pId) : base(pId) { }
    }
}
