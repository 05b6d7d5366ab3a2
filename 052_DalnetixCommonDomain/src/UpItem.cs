/*
 * Definition of a user-defined property: it belongs to an UpGroup, carries its type, default, list
 * values and display flags, and holds the UpValue records entered for it. It can point to other
 * UpItem definitions through Predecessor, Parent and FormulaTarget. Unlike UpValueBase, its
 * constructor sets no type number.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UpItem : Core.Domain.BaseObject
    {
        public virtual string Name { get; set; }
        public virtual UpGroup Group { get; set; }
        public virtual string Description { get; set; }
        public virtual DramerexType Type { get; set; }
        public virtual string ListValues { get; set; }
        public virtual string DefaultValue { get; set; }
        public virtual bool Encrypted { get; set; }
        public virtual bool LogHistory { get; set; }
        public virtual int Sorder { get; set; }
        public virtual bool ShowInDetail { get; set; }
        public virtual UpItem Predecessor { get; set; }
        public virtual string Key { get; set; }
        public virtual bool ShowNote { get; set; }

        public virtual bool IsDynamic { get; set; }
        public virtual string DynamicSql { get; set; }


        /// <summary>
        /// DependsOnProfiles, like the two properties below it, is held as a single string rather
        /// than a collection.
        /// </summary>
        public virtual string DependsOnProfiles { get; set; }

        /// <summary>
        /// Směrníková kategorie
        /// </summary>
        public virtual string DependsOnDfProfiles { get; set; }

        /// <summary>
        /// Moduly ve kterych se položka zobrazí
        /// </summary>
        public virtual string DependsOnModules { get; set; }

        /// <summary>
        /// Fasetované atributy
        /// </summary>
        public virtual UpItem Parent { get; set; }

        public virtual UpItem FormulaTarget { get; set; }

        public virtual string Formula { get; set; }

        public UpItem()
        {
            
        }

        /// <summary>
        /// No initializer, so Values stays null until assigned; each UpValue points back here
        /// through its Item property.
        /// </summary>
        public virtual IList<UpValue> Values { get; set; }
    }
}
