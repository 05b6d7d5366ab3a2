/*
 * List item with text, value and an optional validity range; equality and hashing use only Value.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class SelectListItemWithValidDto
    {
        public virtual DateTime? ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public bool Selected { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            SelectListItemWithValidDto selectedObj = obj as SelectListItemWithValidDto;

            if (selectedObj != null)
                return selectedObj.Value == this.Value;

            // Objects of any other type fall back to reference equality.
            return base.Equals(obj);
        }

        /// <summary>
        /// Both bounds are inclusive and a null bound is open. E.g. ValidTo of 1 March 00:00
        /// accepts exactly that moment but rejects 1 March 12:00.
        /// </summary>
        public bool IsValid(DateTime date)
        {
            if (ValidFrom != null && !(ValidFrom <= date))
                return false;
            if (ValidTo != null)
                return ValidTo >= date;
            return true;
        }

        /// <summary>
        /// The hash is taken from Value, so two items that are equal by Value hash alike
        /// in sets and dictionaries.
        /// </summary>
        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();

        }
    }
}
