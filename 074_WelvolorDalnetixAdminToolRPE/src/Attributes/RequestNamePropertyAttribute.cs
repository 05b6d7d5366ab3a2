/*
 * Class attribute that stores the name string passed to its only constructor and returns it
 * through Name.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.RPE.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class RequestNamePropertyAttribute : Attribute
    {
        private string name;

        public RequestNamePropertyAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
