/*
 * Property attribute holding a profile field key, a label key and label text. The parameterless
 * constructor leaves ProfileKey null until it is set by name.
 */
using System;

namespace Dalnetix.Consulting.Business
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ProfileValueAttribute : Attribute
    {
        public ProfileValueAttribute()
        {

        }

        public ProfileValueAttribute(string profileKey)
        {
            ProfileKey = profileKey;
        }

        public string ProfileKey { get; set; }

        public string LabelKey { get; set; }

        public string Label { get; set; }

    }
}
