/*
 * Attribute for classes or properties that holds a key string fixed at construction; the
 * parameterless constructor leaves Key null.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class EntityLocalizableKeyAttribute : Attribute
    {
        private string key;

        public EntityLocalizableKeyAttribute(string key)
        {
            this.key = key;
        }

        public EntityLocalizableKeyAttribute()
        { }

        public string Key
        {
            get { return key; }
        }
    }
}
