/*
 * Mapped definition of a configurable contract field: display name, placeholder, type, order,
 * default value, key, mandatory flag, validation and write-through types, and history settings.
 * ValueList holds the field's label/value options, and FieldGroupboxs places the field in group
 * boxes through CoFieldGroupBox link rows.
 */
using System.Collections.Generic;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Contract.Dao.Contract.Domain
{
    public class CoField : BaseObject
    {
        #region common

        public CoField()
        {
            BeTypeNumber = 3108;
        }

        public virtual string DisplayName{ get; set; }

        public virtual string PlaceHolder { get; set; }

        public virtual string Type { get; set; }

        public virtual bool LoadFromPrevious { get; set; }

        public virtual int Sorder { get; set; }

        public virtual string DefaultValue { get; set; }

        public virtual string Key { get; set; }

        public virtual bool IsMandatory { get; set; }

        public virtual DramerexType ValidationType { get; set; }

        public virtual DramerexType WriteThroughType { get; set; }

        public virtual bool LogHistory { get; set; }

        /// <summary>
        /// Both history limits are nullable, so either one can be left unset.
        /// </summary>
        public virtual int? HistoryItemCount { get; set; }

        public virtual int? HistoryInMonths { get; set; }

        public virtual UpItem UpItem { get; set; }

        public virtual IList<CoFieldValueList> ValueList { get; set; }

        public virtual IList<CoFieldGroupBox> FieldGroupboxs { get; set; }

        #endregion
    }
}
