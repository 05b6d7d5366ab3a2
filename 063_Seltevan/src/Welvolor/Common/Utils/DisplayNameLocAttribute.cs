/*
 * Display-name attribute that resolves its text when it is read. With a resource type, the text
 * comes from a public static property on that type named by the stored key. Without one, it comes
 * through SharedStringsHelper.Text, falling back to the key itself if that throws.
 */
using System.Reflection;

namespace welvolor.Common.Utils
{
    using System.ComponentModel;
    using System;

    using Seltevan.Common.Utils;

    public class DisplayNameLocAttribute : DisplayNameAttribute
    {
        private PropertyInfo _nameProperty;
        private Type _resourceType;
        public DisplayNameLocAttribute(string displayNameKey)
            : base(displayNameKey)
        {

        }
        public DisplayNameLocAttribute(Type res, string name)
            : base(name)
        {
            this.NameResourceType = res;
        }

        public Type NameResourceType
        {
            get
            {
                return _resourceType;
            }
            set
            {
                _resourceType = value;
                // The type must not be null here. If it has no public static property with that
                // name, _nameProperty stays null and DisplayName returns the key unchanged.
                _nameProperty = _resourceType.GetProperty(base.DisplayName, BindingFlags.Static | BindingFlags.Public);
            }
        }

        public override string DisplayName
        {
            get
            {
                if (_resourceType == null)
                {
                    try
                    {
                        return SharedStringsHelper.Text(base.DisplayName, base.DisplayName);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                return _nameProperty == null ? base.DisplayName : (string)_nameProperty.GetValue(_nameProperty.DeclaringType, null);
            }
        }
        public string DisplayNameValue
        {
            get
            {
                // Returns the raw string passed to the constructor, bypassing the lookup done in
                // DisplayName.
                return base.DisplayNameValue;
            }
        }
    }
}
