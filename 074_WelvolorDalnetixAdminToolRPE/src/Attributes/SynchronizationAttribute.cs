/*
 * Attribute for properties and fields with a name fixed at construction and four settable options:
 * a localizable key, a compare-by-property flag, the property to compare on and a display-name
 * property.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SynchronizationAttribute : Attribute
    {
        private string name;

        private string localizableKey;
        private bool compareByProperty;
        private string comparableProperty;
        private string displayNameProperty;

        /// <summary>
        /// Leaves Name null; the four options can still be given as named arguments where the
        /// attribute is applied.
        /// </summary>
        public SynchronizationAttribute() { }

        public SynchronizationAttribute(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Read-only; it can only be set through the constructor that takes a name.
        /// </summary>
        public string Name => name;

        public string LocalizableKey
        {
            get => localizableKey;
            set => localizableKey = value;
        }

        public bool CompareByProperty
        {
            get => compareByProperty;
            set => compareByProperty = value;
        }

        public string ComparableProperty
        {
            get => comparableProperty;
            set => comparableProperty = value;
        }

        public string DisplayNameProperty
        {
            get => displayNameProperty;
            set => displayNameProperty = value;
        }

    }
}
