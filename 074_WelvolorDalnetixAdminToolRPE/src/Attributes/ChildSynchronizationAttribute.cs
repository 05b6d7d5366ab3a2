/*
 * Property attribute carrying an optional name string, set only through the constructor; the
 * parameterless form leaves Name null.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ChildSynchronizationAttribute : Attribute
    {
        private string name;

        public ChildSynchronizationAttribute() { }

        public ChildSynchronizationAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
