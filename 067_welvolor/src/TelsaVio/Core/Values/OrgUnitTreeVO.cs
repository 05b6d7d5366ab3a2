/*
 * Links one org unit to its parent and to the root of its tree, each in a separate reference that
 * starts null. Clone copies every link that is set by calling OrgUnitVO.Clone, so the copy does
 * not share those unit objects with the original.
 */
using System;

namespace TelsaVio.Core.Values
{
    /// <summary>
    /// Value object pattern class reference for entity in database table ORGUNITTREE.
    /// Table description of this entity is as follows: *No table description*
    /// </summary>
    public class OrgUnitTreeVO : BaseVO
    {
        private OrgUnitVO child;
        private OrgUnitVO root;
        private OrgUnitVO parent;

        public OrgUnitTreeVO() { }

        public OrgUnitTreeVO(Guid pId)
        {
            this.Id = pId;
        }

        public OrgUnitVO Child
        {
            get { return this.child; }
            set { this.child = value; }
        }
        public OrgUnitVO Root
        {
            get { return this.root; }
            set { this.root = value; }
        }
        public OrgUnitVO Parent
        {
            get { return this.parent; }
            set { this.parent = value; }
        }

        #region METHODS

        public OrgUnitTreeVO Clone()
        {
            // The copy is built with the parameterless constructor, and links that are null on the
            // original stay null on the copy.
            OrgUnitTreeVO Clone = new OrgUnitTreeVO();
            if (this.Child != null)
            {
                Clone.Child = this.Child.Clone();
            }
            if (this.Root != null)
            {
                Clone.Root = this.Root.Clone();
            }
            if (this.Parent != null)
            {
                Clone.Parent = this.Parent.Clone();
            }
            return Clone;
        }

        #endregion METHODS
    }
}
