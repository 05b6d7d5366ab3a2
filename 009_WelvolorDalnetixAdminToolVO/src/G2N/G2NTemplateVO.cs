/*
 * Describes a G2N template: a type, name, dynamic flag, note, state id and validity window, plus
 * four lazily created child lists of items, boundaries, privileges and chain entries. ID_STATE
 * falls back to a fixed created-state id while no state is set. Clone uses the same id to reset a
 * copy made without identity. Clone copies each child list and points every copied child's
 * TemplateId at the new template.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.G2N
{
    [Serializable]
    [SynchronizationId("Id")]
    [RequestNameProperty("Name")]
    [EntityLocalizableKey("G2N Template")]
    public class G2NTemplateVO : BEVO
    {
        /// <summary>
        /// The state ID_STATE reports while no state is stored, and the state a copy made without
        /// identity starts in.
        /// </summary>
        static Guid stateCreated = new Guid("5CE53F1E-7CFC-42CB-89FC-DB123A45BFAB");
        public G2NTemplateVO()
            : base()
        {
            this.Id = Guid.NewGuid();
        }
        public G2NTemplateVO(Guid pId)
            : base()
        {
            this.Id = pId;
        }

        [Synchronization]
        public Guid TypeId { get; set; }

        [Synchronization]
        public string Name { get; set; }
        [Synchronization]
        public bool IsDynamic { get; set; }
        [Synchronization]
        public string Note { get; set; }
        /// <summary>
        /// Aliases over the base ValidFrom and ValidTo; both names reach the same values.
        /// </summary>
        public DateTime? DateValidFrom { get { return this.ValidFrom; } set { this.ValidFrom = value; } }
        public DateTime? DateValidTo { get { return this.ValidTo; } set { this.ValidTo = value; } }

        #region properti-guid

        private Guid state;
        [Synchronization]
        public Guid ID_STATE
        {
            get
            {
                // Guid.Empty, the default of an unset field, reads as the created state, so
                // ID_STATE never returns Guid.Empty. Assigning Guid.Empty puts the state back to
                // created.
                if (this.state == Guid.Empty) { return stateCreated; }
                return this.state;
            }
            set { this.state = value; }
        }
        #endregion

        #region array properties

        /// <summary>
        /// Each of the four child lists below is created on first read and again after null is
        /// assigned, so reading one never yields null.
        /// </summary>
        private List<G2NTemplateItemVO> TemplateItems;
        [ChildSynchronization]
        public List<G2NTemplateItemVO> Items
        {
            get
            {
                if (this.TemplateItems == null)
                {
                    this.TemplateItems = new List<G2NTemplateItemVO>();
                }

                return this.TemplateItems;
            }
            set { this.TemplateItems = value; }
        }

        private List<G2NTemplateBoundariesVO> BoundaryItems;
        [ChildSynchronization]
        public List<G2NTemplateBoundariesVO> Boundary
        {
            get
            {
                if (this.BoundaryItems == null)
                {
                    this.BoundaryItems = new List<G2NTemplateBoundariesVO>();
                }

                return this.BoundaryItems;
            }
            set { this.BoundaryItems = value; }
        }

        private List<G2NTemplatePrivilegeVO> PrivilegeItems;
        [ChildSynchronization]
        public List<G2NTemplatePrivilegeVO> Privilege
        {
            get
            {
                if (this.PrivilegeItems == null)
                {
                    this.PrivilegeItems = new List<G2NTemplatePrivilegeVO>();
                }

                return this.PrivilegeItems;
            }
            set { this.PrivilegeItems = value; }
        }

        private List<G2NTemplateChainVO> ChainItems;
        [ChildSynchronization]
        public List<G2NTemplateChainVO> Chain
        {
            get
            {
                if (this.ChainItems == null)
                {
                    this.ChainItems = new List<G2NTemplateChainVO>();
                }

                return this.ChainItems;
            }
            set { this.ChainItems = value; }
        }
        #endregion

        public override AtVO Clone(bool pCloneId)
        {
            G2NTemplateVO Item = new G2NTemplateVO();
            if (pCloneId) { Item.Id = this.Id; } // Clone with the same Id

            // A copy without identity starts over in the created state with an empty note; a copy
            // with identity keeps the source state and note.
            if (!pCloneId)
            {
                Item.ID_STATE = G2NTemplateVO.stateCreated;
                Item.Note = string.Empty;
            }
            else
            {
                Item.ID_STATE = this.ID_STATE;
                Item.Note = this.Note;
            }

            // These fields are copied whatever pCloneId is; only the state and note above depend
            // on it.
            Item.TypeId = this.TypeId;
            Item.Name = this.Name;
            Item.IsDynamic = this.IsDynamic;
            Item.ValidFrom = this.ValidFrom;
            Item.ValidTo = this.ValidTo;

            // Reading the source lists here creates empty lists on the source if they were null.
            // Each child is cloned with the same pCloneId, then its TemplateId is overwritten with
            // the clone's Id. That Id is the source Id when pCloneId is true and the constructor's
            // new Guid otherwise.
            foreach (G2NTemplateItemVO vo in this.Items) { G2NTemplateItemVO i = (G2NTemplateItemVO)vo.Clone(pCloneId); i.TemplateId = Item.Id; Item.Items.Add(i); }
            foreach (G2NTemplatePrivilegeVO vo in this.Privilege) { G2NTemplatePrivilegeVO i = (G2NTemplatePrivilegeVO)vo.Clone(pCloneId); i.TemplateId = Item.Id; Item.Privilege.Add(i); }
            foreach (G2NTemplateChainVO vo in this.Chain) { G2NTemplateChainVO i = (G2NTemplateChainVO)vo.Clone(pCloneId); i.TemplateId = Item.Id; Item.Chain.Add(i); }
            foreach (G2NTemplateBoundariesVO vo in this.Boundary) { G2NTemplateBoundariesVO i = (G2NTemplateBoundariesVO)vo.Clone(pCloneId); i.TemplateId = Item.Id; Item.Boundary.Add(i); }

            return Item;
        }

    }

}
