/*
 * Class attribute that stores a Type given to its only constructor and returns it read-only
 * through T.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DuplicateEntityAttribute : System.Attribute
    {
        private Type type;
        public Type T
        {
            get { return type; }
        }

        public DuplicateEntityAttribute(Type type)
        {
            this.type = type;
        }
    }
}
