/*
 * Class attribute that stores a name string given to its only constructor and returns it read-only
 * through Name.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SynchronizationIdAttribute : Attribute
    {
        private string name;

        public SynchronizationIdAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
