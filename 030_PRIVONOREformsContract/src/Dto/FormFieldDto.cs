/*
 * Describes a form field, a choice-list item, and a field together with its stored value.
 * FormFieldValueDto extends FormFieldDto with typed value slots, audit stamps, messages and an
 * edit flag. It compares equal by value id, field id and group id. Cloning is shallow through
 * MemberwiseClone, which keeps the runtime type, so a cloned FormFieldValueDto is still a
 * FormFieldValueDto that shares its lists.
 */
using PRIVONOR.Core.Support;
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Dto
{
    public class FormFieldDto : ObjectWithIdDto, ICloneable<FormFieldDto>
    {
        /// <summary>
        /// These are public string constants. Nothing in this class reads them or checks Type
        /// against them.
        /// </summary>
        public const string StringKey = "string";
        public const string DateKey = "date";
        public const string DoubleKey = "double";
        public const string IntegerKey = "integer";
        public const string ValueListKey = "valuelist";
        public const string MultiValueKey = "multivalue";
        public const string ComboWorkplacesKey = "combo_workplaces";
        public const string PersonFromDatabaseKey = "person_from_database";
        public const string InstitutionFromDatabaseKey = "institution_from_database";
        public const string GetMoreAttachmentKey = "getmore-att";
        public const string TargetsFromDatabaseKey = "targets_from_database";
        public const string DateTimeDatabaseKey = "datetime";

        public virtual string DisplayName { get; set; }

        public virtual string PlaceHolder { get; set; }

        public virtual string Type { get; set; }

        public virtual bool LoadFromPrevious { get; set; }

        public virtual int Sorder { get; set; }

        public virtual string DefaultValue { get; set; }

        public virtual string Key { get; set; }

        public virtual bool IsMandatory { get; set; }

        public virtual Guid? ValidationTypeId { get; set; }

        public virtual string ValidationTypeKey { get; set; }

        public virtual Guid? WriteThroughTypeId { get; set; }

        public virtual bool LogHistory { get; set; }

        public virtual int? HistoryItemCount { get; set; }

        public virtual int? HistoryInMonths { get; set; }

        public virtual string GroupKey { get; set; }

        public virtual Guid GroupId { get; set; }

        public virtual int GroupOrder { get; set; }

        /// <summary>
        /// Null by default, because FormFieldDto has no constructor.
        /// </summary>
        public virtual IList<FormValueListItemDto> ValueList { get; set; }

        /// <summary>
        /// Makes a shallow copy: ValueList is the same list in the clone and the original, so
        /// editing items in one shows in the other. Called on a FormFieldValueDto, it returns a
        /// FormFieldValueDto that also shares Messages, SelectedValues and TargetsValue.
        /// </summary>
        public FormFieldDto TypedClone()
        {
            return MemberwiseClone() as FormFieldDto;
        }
    }

    public class FormValueListItemDto
    {
        public FormValueListItemDto()
        {
        }

        /// <summary>
        /// sel defaults to false, so items built with two arguments start unselected.
        /// </summary>
        public FormValueListItemDto(string label, string val, bool sel = false)
        {
            Label = label;
            Value = val;
            Selected = sel;
        }

        public virtual string Label { get; set; }

        public virtual string Value { get; set; }

        public virtual bool Selected { get; set; }
    }

    public class FormFieldValueDto : FormFieldDto
    {
        public FormFieldValueDto()
        {
            // Messages starts empty so messages can be added at once; the other lists stay null.
            Messages = new List<string>();
        }

        /// <summary>
        /// Equality needs a FormFieldValueDto, so a plain FormFieldDto or null gives false.
        /// Example: two values with the same Id and GroupId but different ValueId are not equal.
        /// Value contents are never compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            FormFieldValueDto other = obj as FormFieldValueDto;
            if (other == null)
                return false;

            return ValueId.Equals(other.ValueId) && Id.Equals(other.Id) && GroupId.Equals(other.GroupId);
        }

        public virtual string Value { get; set; }

        public virtual decimal? NumericValue { get; set; }

        public virtual DateTime? DateValue { get; set; }

        public virtual IList<string> SelectedValues { get; set; }

        public virtual IList<TargetFromDatabaseInfoDto> TargetsValue { get; set; }

        public virtual string Label { get; set; }

        public virtual Guid ValueId { get; set; }

        public virtual DateTime? ValueAdddate { get; set; }

        public virtual string ValueAdduser { get; set; }

        public virtual DateTime? ValueChangedate { get; set; }

        public virtual string ValueChangeuser { get; set; }

        public IList<string> Messages { get; set; }

        public bool IsEditable { get; set; }
    }
}
